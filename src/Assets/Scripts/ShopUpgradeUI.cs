/*
 * Shows one shop frame per tab and disables the chosen tab's button so it can't be picked again.
 * Both close and OnDisable hide every frame and the shared Shop_new object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopUpgradeUI : MonoBehaviour
{
    public List<GameObject> Frames;
	public List<Button> tabs;
	
    public void Reset()
    {
        // At tutorial step 0 the tutor UI is set to 2 and then 1 before the first tab opens.
        if(AF.User.user.tutorial == 0) {
			AF.MC.SetTutorUI(2);
			AF.MC.SetTutorUI(1);
		}
		SetTab(0);
    }
	
    public void SetTab(int i)
    {
        foreach(GameObject g in Frames) {
            g.SetActive(false);
        }
		foreach(Button b in tabs) {
			b.interactable = true;
		}
        Frames[i].SetActive(true);
		tabs[i].interactable = false;
        // At tutorial steps 0, 2 and 3 the second tab stays locked, even while it is the one
        // shown.
        if(AF.User.user.tutorial == 0 || AF.User.user.tutorial == 2 || AF.User.user.tutorial == 3) {
			tabs[1].interactable = false;
		}
    }
	
	public void close() {
		foreach(GameObject g in Frames) {
            g.SetActive(false);
        }
		AF.UI_s.Shop_new.SetActive(false);
        gameObject.SetActive(false);
	}
	
	private void OnDisable() {
		foreach(GameObject g in Frames) {
            g.SetActive(false);
        }
		AF.UI_s.Shop_new.SetActive(false);
	}
}
