/*
 * Fills a gear detail panel from the shared AF tables and sends its two buttons to actions that
 * depend on DS.Mode. CreatNewDisplay has to run first, because it sets StorageID, ButtonID and
 * gearID, and ButtonClicked, SecondButtonClicked and ShowSkillInfo read those later. Mode 8 shows
 * a material entry indexed straight into AF.User.user.Material and lets the player put it into
 * columns 11 and 12 of the current craft item's ShopItem row. Mode 0 sells, and modes 1 to 7 and 9
 * equip or sell gear for the staff open in Stuff_detail. Close shuts every opened chest and hides
 * both the storage and the result panels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CraftResult : MonoBehaviour
{
    /// <summary>
    /// Gear table row of the shown item, read from column 0 of its storage entry; only the
    /// non-material branch sets it, so in mode 8 it keeps its earlier value.
    /// </summary>
    public int gearID;
    /// <summary>
    /// Skill row read from gear column 13; it also indexes StuffSkill and the Skills sprite list.
    /// </summary>
    int skillID;

    public DisplayStorage DS;
    public SpriteRenderer Display;
    public Text titleText;
    public Text hand;
    public Text GearName;
    public Text GearATK;
    public Text GearMATK;
    public Text Grow;

    public Text Skill;
    public Image SkillSprite;

    public Text Detail;
    public Text Price;
    public Text Crafter;
    public Text Button;
    public Text Button1;

    /// <summary>
    /// Index handed to CreatNewDisplay: a Storage row in most modes, but a Material and gear index
    /// in mode 8.
    /// </summary>
    public int StorageID;
    /// <summary>
    /// Position of the list button that opened the panel; SellActionWeapon rebuilds the list from
    /// one position earlier.
    /// </summary>
    public int ButtonID;

    public Text SkillExp;

    /// <summary>
    /// GearID is a storage index in every mode except 8, where it is used directly as a material
    /// index, gear row and sprite index.
    /// </summary>
    public void CreatNewDisplay(int GearID, int Buttonid)
    {
        ButtonID = Buttonid;
        gameObject.transform.position = new Vector3(165f, -12f, 0f);
        titleText.transform.parent.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(250f, 34f);
        titleText.transform.parent.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(240f, 160f);
        if (DS.Mode == 8)
        {
            StorageID = GearID;
            Display.GetComponent<SpriteOutline>().enabled = false;
            titleText.text = AF.MC.GetString(40);
            Display.sprite = AF.item.GearList[GearID];
            hand.text = AF.MC.GetString(40);
            GearName.text = AF.Sys.Gear()[GearID][1 + AF.LanguageSetting];
            GearATK.text = AF.Sys.Gear()[GearID][5 + AF.LanguageSetting];
            GearMATK.gameObject.SetActive(false);
            Grow.transform.parent.gameObject.SetActive(false);
            Skill.transform.parent.gameObject.SetActive(false);
            Detail.gameObject.SetActive(false);
            Price.text = AF.MC.GetString(43) + " " + AF.User.user.Material[GearID];
            Crafter.gameObject.SetActive(false);
            Button.text = AF.MC.GetString(42);
            // A single full-width button is the default; it is halved to 67.5 only when the second
            // button is turned on below.
            Button.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(135, 30);
            Button1.transform.parent.gameObject.SetActive(false);
            // When CraftList row 10 column 12 is 1, a second button for assigning this material
            // appears, and its label changes when the craft item's column 12 already holds this
            // StorageID.
            if (int.Parse(AF.User.user.CraftList[10][12]) == 1)
            {
                Button.text = AF.MC.GetString(60);
                Button.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(67.5f, 30);
                Button1.transform.parent.gameObject.SetActive(true);
                Button1.text = AF.MC.GetString(309);

                // ShopItem values are strings, so "0" means empty, and the label changes only when
                // the saved entry parses to this material's index.
                if (AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12] != 0.ToString()
                    && int.Parse(AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12]) == StorageID)
                {
                    Button1.text = AF.MC.GetString(310);
                }
            }
        }
        else
        {
            GearMATK.gameObject.SetActive(true);
            Grow.transform.parent.gameObject.SetActive(true);
            Skill.transform.parent.gameObject.SetActive(true);
            Detail.gameObject.SetActive(true);
            Crafter.gameObject.SetActive(true);
            titleText.text = AF.MC.GetString(59); //擁有的裝備
            StorageID = GearID;
            // Storage rows keep the gear table ID in column 0 and the sale price in column 9.
            gearID = int.Parse(AF.User.user.Storage[GearID][0]);
            Display.sprite = AF.item.GearList[gearID];
            // IDs at or above the shield code get a blank hand label; below it, gear column 16
            // chooses the label, and any value other than 1 or 2 leaves the earlier text in place.
            if (gearID >= AF.GearCode[(int)AF.GearType.Shield])
            {
                hand.text = " ";
            }
            else
                switch (int.Parse(AF.Sys.Gear()[gearID][16]))
                {
                    case 1:
                        hand.text = AF.MC.GetString(3);
                        break;
                    case 2:
                        hand.text = AF.MC.GetString(4);
                        break;
                }
            GearClass newGear = new GearClass();
            // newGear is filled from the storage row, and the name, attack, magic and crafter
            // lines below all read from it.
            AF.UI_s.PutStorageToGear(GearID, ref newGear);
            GearName.text = AF.fomula.GearNameGenerater(newGear); //名子
            // This check runs before the shield check, so the accessory-to-item-start range and
            // IDs 801 to 849 take the first format even though they may also be above the shield
            // code; there ATKmin offsets the label string, so ATKmin 2 gives string 316.
            if (gearID >= AF.GearCode[(int)AF.GearType.Accessory] && gearID < AF.GearCode[(int)AF.GearType.ItemStart]
                || gearID >= 801 && gearID < 850)     //槍
                GearATK.text =  AF.MC.GetString(314 + newGear.ATKmin) + " + " +  newGear.ATKmax;
            else if (gearID >= AF.GearCode[(int)AF.GearType.Shield])   //弓箭
                GearATK.text =  AF.MC.GetString(323) + " " + newGear.ATKmin + "-" + newGear.ATKmax;
            else
                GearATK.text =  AF.MC.GetString(324) + " " + newGear.ATKmin + "-" + newGear.ATKmax; //ATK

            // A magic of 0 blanks the MATK line and turns the sprite outline off; any other value
            // turns the outline on in the matching colour.
            if (newGear.magic == 0)
            {
                GearMATK.text = " ";
                Display.GetComponent<SpriteOutline>().enabled = false;
            }
            else
            {
                if (gearID >= AF.GearCode[(int)AF.GearType.Accessory] && gearID < AF.GearCode[(int)AF.GearType.ItemStart]
                    || gearID >= 801 && gearID < 850)     //槍
                    switch (newGear.mATK_min)
                    {
                        case 0:
                            GearMATK.text = AF.MC.GetString(newGear.magic + 4) + " " + AF.MC.GetString(324) + " " + newGear.mATK_max;
                            break;
                        case 1:
                            GearMATK.text = AF.MC.GetString(newGear.magic + 4) + " " + AF.MC.GetString(324) + " " + newGear.mATK_max + "%";
                            break;
                        case 2:
                            GearMATK.text = AF.MC.GetString(newGear.magic + 4) + " " + AF.MC.GetString(323) + " " + newGear.mATK_max;
                            break;
                        case 3:
                            GearMATK.text = AF.MC.GetString(newGear.magic + 4) + " " + AF.MC.GetString(323) + " " + newGear.mATK_max + "%";
                            break;
                        default:
                            break;
                    }
                else if (gearID >= AF.GearCode[(int)AF.GearType.Shield])   //弓箭
                    GearMATK.text = AF.MC.GetString(newGear.magic + 4) + " " + AF.MC.GetString(323) + " " + newGear.mATK_min + "-" + newGear.mATK_max;
                else
                    GearMATK.text = AF.MC.GetString(newGear.magic + 4) + " " + AF.MC.GetString(324) + " " + newGear.mATK_min + "-" + newGear.mATK_max; //MATK
                // magic is 1-based into MagicColor, so magic 3 reads entry 2; each colour
                // component is divided by 255, so a stored 255 becomes 1.
                GearMATK.color = AF.MagicColor[newGear.magic - 1] / 255;
                Display.GetComponent<SpriteOutline>().enabled = true;
                Display.GetComponent<SpriteOutline>().color = AF.MagicColor[newGear.magic - 1] / 255;
            }
            // Gear column 12 offsets the first label from string 314, and column 11 is appended as
            // it stands.
            Grow.text =  AF.MC.GetString(314 + int.Parse(AF.Sys.Gear()[gearID][12])) + " " + AF.MC.GetString(11) + " " +  AF.MC.GetString(371) + AF.Sys.Gear()[gearID][11]; //Grow
            skillID = int.Parse(AF.Sys.Gear()[gearID][13]); //SkillID
            int skillname = 0;
            // Label 12+i comes from the range SkillCode[i] up to SkillCode[i+1] that holds
            // skillID, and a later match overwrites an earlier one; SkillCode[4] is read, so the
            // array needs at least five entries.
            for (int i = 0; i < 4; i++)
            {
                if (skillID >= AF.SkillCode[i] && skillID < AF.SkillCode[i + 1])
                {
                    skillname = 12 + i;
                }
            }
            // A skill outside all four ranges falls back to string 346.
            if (skillname == 0)
                skillname = 346;
            Skill.text = AF.MC.GetString(skillname) + "\n" + AF.Sys.Skill()[skillID][AF.LanguageSetting]; //部位
            SkillSprite.sprite = AF.item.Skills[skillID];
            Detail.text = AF.Sys.Gear()[gearID][5 + AF.LanguageSetting]; //說明
            Price.text =  AF.MC.GetString(16) + int.Parse(AF.User.user.Storage[GearID][9]); //售價
            // newGear.crafter indexes the Stuff list, and column 0 of that row is shown.
            Crafter.text =  AF.MC.GetString(17) + " " + AF.User.user.Stuff[newGear.crafter][0]; //鍛造師

            // Mode 0 shows two half-width buttons and hides the skill experience line.
            if (DS.Mode == 0)//販賣所裡的那些DS
            {
                Button.text = AF.MC.GetString(1); //Button
                Button.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(67.5f, 30);
                Button1.transform.parent.gameObject.SetActive(true);
                Button1.text =  AF.MC.GetString(297); //SecondButton
                SkillExp.gameObject.SetActive(false);
            }
            else if (DS.Mode > 0 && DS.Mode <= 7 || DS.Mode == 9)
            {
                Button.text = AF.MC.GetString(60);
                Button.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(67.5f, 30);
                Button1.transform.parent.gameObject.SetActive(true);
                Button1.text = AF.MC.GetString(1);
                SkillExp.gameObject.SetActive(true);

                int id = AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().staffID;
                int exp = 0;
                // A missing StuffSkill row is created with 58 zero entries, for staff indexes 0 to
                // 57, and exp stays 0 for this display.
                if (AF.User.user.StuffSkill[skillID] != null)
                    exp = int.Parse(AF.User.user.StuffSkill[skillID][id]);
                else
                {
                    List<string> newSkill = new List<string>();
                    for (int i = 0; i <= 57; i++)
                        newSkill.Add(0.ToString());
                    AF.User.user.StuffSkill[skillID] = newSkill;
                }
				// Experience 999 shows string 28 in yellow; any other value shows exp against
				// skill column 8.
				if(exp == 999)
				{
				   SkillExp.text = AF.MC.GetString(28);
				   SkillExp.color = Color.yellow;
				}
				else{
					SkillExp.text = "经验值 " + exp + " / " + AF.Sys.Skill()[skillID][8];
					SkillExp.color = Color.white;
				}
            }
        }
    }
    /// <summary>
    /// skillID is read again from gearID, so the popup follows the last gear shown outside mode 8.
    /// </summary>
    public void ShowSkillInfo()
    {
        skillID = int.Parse(AF.Sys.Gear()[gearID][13]); //SkillID
        AF.MC.ShowOverallUI(AF.Sys.Skill()[skillID][AF.LanguageSetting], AF.Sys.Skill()[skillID][AF.LanguageSetting + 4], AF.MC.GetString(18));
    }
    public void ButtonClicked()
    {
        // In mode 0 the click does nothing until tutorial step 11.
        if(AF.User.user.tutorial < 11 && DS.Mode == 0)
        {
            return;  
        }
        // If the storage list has already been closed, the click only closes this panel.
        if (!AF.UI_s.Storage.activeSelf)
        {
            Close();
            return;
        }
        if (DS.Mode == 0)
            SellAction(StorageID); //販賣所的dS
        else if (DS.Mode > 0 && DS.Mode <= 7 || DS.Mode == 9)
        {
            // Equips StorageID into DS.GearPosition for the open staff, then refreshes the staff
            // panel before closing.
            AF.UI_s.EquipGear(AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().staffID, StorageID, DS.GearPosition);
            AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().Reset();
            Close();
        }
        else
        {
            // Takes one unit of this material, gives back one unit of any material already
            // recorded in the craft item's column 11, then records this one there; with zero stock
            // nothing changes and the panel stays open.
            if (AF.User.user.Material[StorageID] > 0)
            {
                AF.User.user.Material[StorageID]--;
                if (AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11] != 0.ToString())
                    AF.User.user.Material[int.Parse(AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11])]++;
                AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11] = StorageID.ToString();
                AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().Reset();
                Close();
            }
        }
    }

    public void SecondButtonClicked()
    {
        // The second button does nothing in any mode until tutorial step 11.
        if (AF.User.user.tutorial < 11)
            return;
        // Sells every storage entry whose gear ID matches this entry's gear ID.
        if (DS.Mode == 0)
            SellAll(int.Parse(AF.User.user.Storage[StorageID][0])); //販賣所的dS
        else if (DS.Mode == 8)
        {
            // Column 12 toggles: choosing the material already stored clears it to "0" and hides
            // the Auto marker on every list button, and choosing any other material stores it.
            if (AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12] != 0.ToString())
            {
                if (int.Parse(AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12]) == StorageID)
                {
                    AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12] = 0.ToString();
                    foreach (GameObject button in AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().Buttons)
                        button.GetComponent<DisplayingGearButton>().Auto.gameObject.SetActive(false);
                }
                else
                {
                    // Column 12 is written even with zero stock, but the column 11 swap, the reset
                    // and the close need at least one unit.
                    AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12] = StorageID.ToString();
                    if (AF.User.user.Material[StorageID] > 0)
                    {
                        AF.User.user.Material[StorageID]--;
                        if (AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11] != 0.ToString())
                            AF.User.user.Material[int.Parse(AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11])] += 1;
                        AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11] = StorageID.ToString();
                        AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().Reset();
                        Close();
                    }
                }
            }
            else
            {
                AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12] = StorageID.ToString();
                if (AF.User.user.Material[StorageID] > 0)
                {
                    AF.User.user.Material[StorageID]--;
                    if (AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11] != 0.ToString())
                        AF.User.user.Material[int.Parse(AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11])] += 1;
                    AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11] = StorageID.ToString();
                    AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().Reset();
                    Close();
                }
            }
        }
        else if (DS.Mode > 0 && DS.Mode <= 7 || DS.Mode == 9)
        {
     		if(AF.User.user.tutorial == 7)
				return;
            SellActionWeapon(StorageID);
        }
    }

    /// <summary>
    /// The price is read before DeleteGearInStorage removes the row, and the list is rebuilt from
    /// the previous index, clamped at 0, so selling row 3 rebuilds from 2 and selling row 0 or 1
    /// rebuilds from 0.
    /// </summary>
    void SellAction(int ID)
    {
        int price = int.Parse(AF.User.user.Storage[ID][9]);
        AF.UI_s.DeleteGearInStorage(ID);
        AF.MC.NPC.ShowNewNPC(price);
        if (AF.User.user.Storage.Count == 0)
        {
            Close();
            return;
        }
        int newid = ID - 1;
        if (newid <= 0)
            newid = 0;
        AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().ResetStorage(newid);
    }

    /// <summary>
    /// Rebuilds from ButtonID - 1 and, while the result panel stays open, shows the first list
    /// button's gear with ButtonID 0.
    /// </summary>
    void SellActionWeapon(int ID)
    {
        int price = int.Parse(AF.User.user.Storage[ID][9]);
        AF.UI_s.DeleteGearInStorage(ID);
        AF.MC.NPC.ShowNewNPC(price);
        if (AF.User.user.Storage.Count == 0)
        {
            Close();
            return;
        }
        AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().ResetStorage(ButtonID-1);
        if (AF.UI_s.Gear_result.activeSelf) //else no weapon is left and ResetStorage closed it
            CreatNewDisplay(DS.Buttons[0].GetComponent<DisplayingGearButton>().GearID, 0);

    }
    /// <summary>
    /// Matching indices are collected first and then deleted from the highest down, so a removal
    /// that shifts later rows cannot move a row still waiting to be deleted; matches at 2, 5 and 7
    /// go in the order 7, 5, 2.
    /// </summary>
    void SellAll(int ID)
    {
        int total = 0;
        List<int> st = new List<int>();
        for (int i = 0; i < AF.User.user.Storage.Count; i++)
        {
            if (int.Parse(AF.User.user.Storage[i][0]) == ID)
                st.Add(i);
        }
        for (int i = st.Count - 1; i >= 0; i--)
        {
            total += int.Parse(AF.User.user.Storage[st[i]][9]);
            AF.UI_s.DeleteGearInStorage(st[i]);
        }
        // All prices are paid as one NPC total rather than one payment per item.
        AF.MC.NPC.ShowNewNPC(total);
        AF.UI_s.NewSpaceMadeInStorage();
        AF.MC.CheckChestIsFull();
        if (AF.User.user.Storage.Count == 0)
        {
            Close();
            return;
        }
        AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().ResetStorage(0);
    }

    /// <summary>
    /// Every object tagged Chest must carry a ChestOnclick, because each is asked whether it is
    /// open; the sibling Background is then set to transparent white before both panels are hidden.
    /// </summary>
    public void Close()
    {
        GameObject[] Chests = GameObject.FindGameObjectsWithTag("Chest");
        foreach (GameObject chest in Chests)
        {
            if (chest.GetComponent<ChestOnclick>().Opend)
                chest.GetComponent<ChestOnclick>().Close();
        }
        transform.parent.Find("Background").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        AF.UI_s.Storage.SetActive(false);
        AF.UI_s.Gear_result.SetActive(false);
    }
}
