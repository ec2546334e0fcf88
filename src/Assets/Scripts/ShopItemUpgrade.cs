/*
 * Shows the upgrade choices for the shop item selected in the craft UI and carries out the one the
 * player picks. Reset reads the item's stored level, shows one or two upgrade rows and fills each
 * with the gear's sprite, texts, material needs and money cost. It also gives each row's button
 * its gear ID. Upgrade checks and deducts materials and money, raises the stored level, rebuilds
 * the shop item and closes both panels. Upgrade reads CUC, so Reset must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemUpgrade : MonoBehaviour
{
    public List<GameObject> Upgrades;
    public List<Text> Texts;
    public List<SpriteRenderer> Sprites;
    public List<Image> Images;
    public List<Button> Buttons;
    /// <summary>
    /// Set in Reset and read by Upgrade, which uses it to find the item being upgraded.
    /// </summary>
    private CraftUIControl CUC;

    public void Reset()
    {
        CUC = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>();
        // The stored level is a string; after subtracting one, only 0 or 1 shows any rows, and any
        // other value returns with every row hidden.
        int upLevel = int.Parse(AF.User.user.ShopItem[CUC.ItemID][CUC.ItemCode]) - 1;
        foreach (GameObject line in Upgrades)
        {
            line.SetActive(false);
        }
        if (upLevel == 0)
        {
            Upgrades[0].SetActive(true);
        }
        else if (upLevel == 1)
        {
            // At level 1 rows 1 and 2 are both offered.
            Upgrades[1].SetActive(true);
            Upgrades[2].SetActive(true);
        }
        else
        {
            return;
        }
        for (int i = 0; i < 3; i++)
        {
            if (Upgrades[i].activeSelf)
            {
                // Example: ItemCode 2 and row 1 give 1101 + 8 + 1 + 1 = 1111.
                int upGearID = 1101 + CUC.ItemCode * 4 + i + 1;
                Sprites[i].sprite = AF.item.GearList[upGearID];
                // Texts holds six entries per row: name, description, three material lines and the
                // cost.
                Texts[i * 6].text = AF.Sys.Gear()[upGearID][1 + AF.LanguageSetting];
                Texts[i * 6 + 1].text = AF.Sys.Gear()[upGearID][5 + AF.LanguageSetting];
                for (int j = 0; j < 3; j++)
                {
                    // Gear columns 17 to 22 hold three material ID and count pairs.
                    int matID = int.Parse(AF.Sys.Gear()[upGearID][17 + j * 2]);
                    int count = int.Parse(AF.Sys.Gear()[upGearID][18 + j * 2]);
                    int have = AF.User.user.Material[matID];
                    // Images holds four entries per row: three materials, then money.
                    Images[i * 4 + j].sprite = AF.item.GearList[matID];
                    Texts[i * 6 + 2 + j].text = AF.Sys.Gear()[matID][1 + AF.LanguageSetting] + " " + have.ToString() + "/" + count.ToString();
                    if(have >= count)
                    {
                        Texts[i * 6 + 2 + j].color = Color.white;
                    }
                    else
                    {
                        Texts[i * 6 + 2 + j].color = Color.gray;
                    }
                }
                Images[i * 4 + 3].sprite = AF.item.spriteMoney;
                Texts[i * 6 + 5].text = AF.Sys.Gear()[upGearID][14];
                // Column 14 is the money cost; the text turns gray when the player cannot afford
                // it.
                if (AF.MC.getmoney() < int.Parse(AF.Sys.Gear()[upGearID][14]))
                {
                    Texts[i * 6 + 5].color = Color.gray;
                }
                else
                {
                    Texts[i * 6 + 5].color = Color.white;
                }
                Buttons[i].GetComponent<ShopItemUpgrade_button>().GearID = upGearID;
            }
        }
    }

    public void Upgrade(int gearID, int itemlevel)
    {
        // All materials and money are checked before anything is deducted, so a failed upgrade
        // takes nothing.
        for (int i = 0; i < 3; i++)
        {
            int matID = int.Parse(AF.Sys.Gear()[gearID][17 + i * 2]);
            int count = int.Parse(AF.Sys.Gear()[gearID][18 + i * 2]);
            if (AF.User.user.Material[matID] < count)
            {
                return;
            }
        }
        int costMoney;
        costMoney = int.Parse(AF.Sys.Gear()[gearID][14]);
        if(AF.MC.getmoney() < costMoney)
        {
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            int matID = int.Parse(AF.Sys.Gear()[gearID][17 + i * 2]);
            int count = int.Parse(AF.Sys.Gear()[gearID][18 + i * 2]);
            AF.User.user.Material[matID] -= count;
        }
        AF.MC.setmoney(AF.MC.getmoney() - costMoney);

        // Saves the new level one above the passed level, again as a string.
        AF.User.user.ShopItem[CUC.ItemID][CUC.ItemCode] = (itemlevel + 1).ToString();
        AF.UI_s.ShopItemGenerator.GetComponent<ShopItemGenerator>().CreateItem(CUC.ItemCode, CUC.ItemID, true);
        AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().close();
        AF.MC.ResetCraftTables();
        Close();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
