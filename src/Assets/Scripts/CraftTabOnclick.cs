/*
 * Passes this tab's Order and GearCode to the craft UI's ResetGearTab.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftTabOnclick : MonoBehaviour
{
    public int GearCode;
    public int Order;

    public void Onclick()
    {
        AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ResetGearTab(Order, GearCode);
    }

}
