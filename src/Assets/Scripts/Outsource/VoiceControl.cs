/*
 * Forwards a click to VoiceClicked on the assigned nc, which must be set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VoiceControl : MonoBehaviour
{
	public NPCClass nc;

	public void Click()
	{
		nc.VoiceClicked();
	}
}
