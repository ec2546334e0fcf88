/*
 * Moves the panel's scrollbar to value 1 each time the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop_decoration : MonoBehaviour
{
    public GameObject Scrollbar;
	
	private void OnEnable() {
		Scrollbar.GetComponent<Scrollbar>().value = 1;
	}
}
