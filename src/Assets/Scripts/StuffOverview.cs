/*
 * Switches DisplayStuffs to list i and disables that list's button. close hides Stuff_new and this
 * panel, first moving the tutor UI to 23 at tutorial step 9.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StuffOverview : MonoBehaviour
{
    public DisplayStuffs DS;
    public int CurrentDisplay;
    public List<Button> btns;

    public void Reset(int i) {
        CurrentDisplay = i;
        foreach(Button btn in btns) {
            btn.interactable = true;
        }
        btns[i].interactable = false;
        DS.Display(i);
    }

    public void close() {
        AF.UI_s.Stuff_new.SetActive(false);
		if(AF.User.user.tutorial == 9) {
			AF.MC.SetTutorUI(23);
		}
        gameObject.SetActive(false);
    }
}
