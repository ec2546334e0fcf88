using System.Collections.Generic;
using UnityEngine;

// The pause menu's confirm dialog: action 0 = back to the title (Purse.Quit), 1 = leave the game (Purse.Exit).
public class QuitAsk : MonoBehaviour
{
    public Purse purse;
    public List<GameObject> Questions;//the question shown for each action
    private int action;

    public void Reset(int i)
    {
        action = i;
        for (int q = 0; q < Questions.Count; q++)
        {
            Questions[q].SetActive(q == i);
        }
    }

    public void Yes()
    {
        if (action == 0)
        {
            purse.Quit();
        }
        else
        {
            purse.Exit();
        }
    }

    public void No()
    {
        gameObject.SetActive(false);
    }
}
