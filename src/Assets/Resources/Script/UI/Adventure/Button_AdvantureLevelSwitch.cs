/*
 * Steps the adventure choice for the gear shown in the craft UI by valueChange, clamps it to 0
 * through the number of filled adventure slots, stores it and refreshes the detail view.
 */
using UnityEngine;

public class Button_AdvantureLevelSwitch : MonoBehaviour
{
    public int valueChange;
    public void click()
    {
        int i = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().DisplayingGearID;
        int a = AF.User.user.advchoice[i];
        // n counts non-null entries in slots i*4+1 to i*4+3 plus slot i+32; with two filled, the
        // choice stays within 0 to 2.
        int n = 0;
        for (int x = 1; x < 4; x++)
        {
            if (AF.User.user.Advanture[i * 4 + x] != null)
                n++;
        }
        if (AF.User.user.Advanture[i + 32] != null)
        {
            n++;
        }
        a += valueChange;
        if (a > n)
        {
            a = n;
        }
        if (a < 0)
        {
            a = 0;
        }
        AF.User.user.advchoice[i] = a;
        AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().Button_AdvantureDetail(i);
    }
}
