/*
 * Forwards a click to the shop item's CraftControl when ID is 19 or less and to the chest's
 * ChestOnclick above that; a null target makes the click do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemButton : MonoBehaviour
{
    public CraftControl CC;
    public ChestOnclick CoC;
    public int ID;

    public void click()
    {
        if(ID <= 19)
        {
            //shop item
            if(CC != null)
            {
                CC.Click();
            }
        }
        else
        {
            //chest
            if (CoC != null)
            {
                CoC.Click();
            }
        }
    }

}
