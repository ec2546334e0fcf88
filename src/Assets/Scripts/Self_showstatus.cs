/*
 * Writes the names of the combatant's active statuses into a text label.
 */
using UnityEngine;
using UnityEngine.UI;

// The status effects over a combatant's head.
public class Self_showstatus : MonoBehaviour
{
    public Text StatusText;
    private StaffClass SC;

    /// <summary>
    /// Act must come before Renew, which reads the held StaffClass.
    /// </summary>
    public void Act(StaffClass sc)
    {
        SC = sc;
        Renew();
    }

    public void Renew()
    {
        string s = "";
        for (int i = 0; i < SC.Status.Length; i++)
        {
            if (SC.Status[i] > 0)
            {
                // Each active status adds its name in the current language, then a space.
                s += AF.Sys.Status()[i][AF.LanguageSetting] + " ";
            }
        }
        StatusText.text = s;
    }
}
