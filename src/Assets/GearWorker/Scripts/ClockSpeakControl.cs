/*
 * Periodically makes the attached character speak a random line, waiting 15 to 99 seconds between
 * checks and choosing the string ids by the current time scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClockSpeakControl : MonoBehaviour
{
	private void Start()
	{
		StartCoroutine(Idle());
	}

	IEnumerator Idle()
	{
		yield return new WaitForSeconds(Random.Range(15, 100));

		if (!AF.EC.Onevent && PlayerPrefs.GetInt("stafftalk") == 1)
		{
			string msg = null;
			float speed = Time.timeScale;

			// The cast truncates, so 1.5 counts as 1 and takes this branch, while 0.5 becomes 0
			// and takes the other.
			if ((int)speed == 1)
			{
				msg = AF.MC.GetString(Random.Range(334, 338));
			}
			else
			{
				msg = AF.MC.GetString(Random.Range(336, 340));
			}

			GetComponent<CharacterSpeak>().Speak(msg, 0.5f);
			yield return new WaitForSeconds(1);
		}
		StartCoroutine(Idle());
	}
}
