/*
 * Plays AudioControl's click or tab sound at this object's position when its Button is pressed,
 * chosen by ID.
 */
using UnityEngine;

public class ClickOnButton : MonoBehaviour
{
    public int ID;
    void OnEnable()
    {
        try
        {

            // Removing the listener first keeps a re-enabled object from playing the sound twice
            // per click; without a Button, the exception is ignored.
            transform.GetComponent<UnityEngine.UI.Button>().onClick.RemoveListener(ButtonClicked);
            transform.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ButtonClicked);
        }
        catch
        { }

    }

    public void ButtonClicked()
    {
        if(ID == 0)
        {
            AF.AC.ButtonClick(this.transform.position);
        }
        if (ID == 1)
        {
            AF.AC.TabSwitch(this.transform.position);
        }
    }
}
