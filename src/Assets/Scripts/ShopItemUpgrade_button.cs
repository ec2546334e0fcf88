/*
 * When clicked, sends GearID and level to the shared ShopItemUpgrade's Upgrade.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemUpgrade_button : MonoBehaviour
{
	public int GearID;
    public int level;
    public void click()
	{
        AF.UI_s.ShopItemUpgrade.GetComponent<ShopItemUpgrade>().Upgrade(GearID,level);
    }
}
