/*
 * Runs a crafting station panel. Reset reads ItemCode and picks one of two layouts. The craft
 * layout fills the shop item header, the queue, the gear-code tabs and the staff panel. The
 * adventure layout fills the adventure list and the assist item. Each station's queue is a string
 * column in AF.User.user.CraftList at index ItemCode * 4 + ItemID: rows 0–8 are drawn as queue
 * slots, "0" marks an empty slot, and row 10 holds the auto-craft choice. Display methods swap
 * three sub-frames, and SetAllSubFramDisable must run before one is switched on. The queue editors
 * charge or refund money and materials, then redraw through the same display methods.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every table lookup uses ItemCode, compared against AF.CraftItemType, together with ItemID. Most
/// public fields are scene references, and several lists need a minimum length because of fixed
/// indexes used below.
/// </summary>
public class CraftUIControl : MonoBehaviour
{
    public CraftControl CC;
    public Text text_title;
    public Text GearName;
    public Text UpgradeButton;
    //CraftStuff
    public List<GameObject> CraftingFrame;
    public List<SpriteRenderer> CraftingGear;
    public SpriteRenderer Shop_item;
    public SpriteRenderer CraftStuff;
    public Image Bar;
    public Text StuffName;
    /// <summary>
    /// Needs five entries, because DisplayStaff writes indexes 0–4.
    /// </summary>
    public List<Text> Attribute;
    public Text Cost;
    public Text StuffDetail;
    //GearDetail
    public SpriteRenderer GearSprite;
    public Image SkillImage;
    /// <summary>
    /// DisplayGear writes indexes 0–6. It hides the parents of entries 2 and 3 (the element and
    /// skill rows) for support and item gear.
    /// </summary>
    public List<Text> GearInfo;
    /// <summary>
    /// Material, MaterialNeed and MaterialDis are parallel, three rows each, and are indexed
    /// together in DisplayMaterial.
    /// </summary>
    public List<Text> Material;
    public List<Text> MaterialNeed;
    public List<SpriteRenderer> MaterialDis;
    /// <summary>
    /// Station type. Its numeric value is compared against AF.CraftItemType members, so the order
    /// of that enum matters in DisplayStaff.
    /// </summary>
    public int ItemCode;
    /// <summary>
    /// With ItemCode it forms the column ItemCode * 4 + ItemID in CraftList. It is also the row
    /// used in ShopItem.
    /// </summary>
    public int ItemID;
    /// <summary>
    /// Cached by DisplayGear and recomputed by ShowSkillInfo before use.
    /// </summary>
    private int skillID;
    //
    public List<GameObject> CraftTab;
    public List<SpriteRenderer> CraftTab_sprite;
    public DisplayAvailableGear AvailableGearDisplay;
    public Image Raise;
    public Text StuffExplain;
    /// <summary>
    /// DisplayingGearID changes meaning with context. It is a gear id for normal stations, a
    /// Storage index for magic, and an adventure code after Button_AdvantureDetail. A value of -1
    /// means nothing is selected.
    /// </summary>
    public int DisplayingGearCode, DisplayingGearID;
    public GameObject CraftButton,
                    AutoButton,
                    element;
    /// <summary>
    /// Gear ids of the materials in the three material rows, in row order, so that
    /// DisplayMaterialResource can map a tapped row back to a gear. Rows with no material keep 0.
    /// </summary>
    public int[] materialDisplayingID = new int[3];
    //Advanture
    public GameObject CraftUIthings, AdvantureUIthings;
    /// <summary>
    /// Button_AdvantureDetail uses Advanture_enemy indexes 0–6 and Advanture_material indexes 0–13.
    /// RenewAdvantureItem uses Advanture_display index 8.
    /// </summary>
    public List<Image> Advanture_display, Advanture_enemy, Advanture_material;
    public GameObject NewAvailebleAdvanture;
    public List<Text> Advanture_text;
    /// <summary>
    /// Indexes 0–5 are used. Index 5 is switched on for every staff, and the others depend on the
    /// station type.
    /// </summary>
    public List<GameObject> Signs;
    public List<GameObject> AdvantureAssistItems;
    public GameObject waitingBar;
    public GameObject AdvButton0;
    public GameObject AdvButton1;

    // Update is called once per frame
    void Update()
    {
        // Copies CC.craft_rate every frame. Image.fillAmount clamps to 0–1, so a rate at or above
        // 1 shows a full bar.
        Bar.fillAmount = CC.craft_rate;
    }
    /// <summary>
    /// Rebuilds the whole panel for the current ItemCode and ItemID, so callers set those fields
    /// first. Methods that change user data, such as ButtonAdvantureAssistItemTakeOff, call it to
    /// redraw.
    /// </summary>
    public void Reset()
    {
        // Clears the selection so that nothing is treated as displayed until the player picks a
        // gear or an adventure.
        DisplayingGearID = -1;
        if (ItemCode == (int)AF.CraftItemType.advanture)
        {
            waitingBar.SetActive(false);
            CraftUIthings.SetActive(false);
            AdvantureUIthings.SetActive(true);
            // All three sub-frames are switched off first, so only the staff frame is visible
            // afterwards.
            SetAllSubFramDisable();
            AF.UI_s.Craft_stuff.SetActive(true);
            //
            DisplayShopItem();
            DisplayStaff();
            //check auto button
            if (AF.MC.AdvantureAuto)
            {
                // With auto adventure on, button 0 shrinks to 65 wide so that button 1 fits beside
                // it. Otherwise button 0 takes the full width of 134.
                AdvButton0.GetComponent<RectTransform>().sizeDelta = new Vector2(65, 30);
                AdvButton1.SetActive(true);
            }
            else
            {
                AdvButton0.GetComponent<RectTransform>().sizeDelta = new Vector2(134, 30);
                AdvButton1.SetActive(false);
            }
            //Advanture
            DisplayAvailableAdvanture();
        }
        else
        {
            waitingBar.SetActive(true);
            CraftUIthings.SetActive(true);
            AdvantureUIthings.SetActive(false);
            SetAllSubFramDisable();
            AF.UI_s.Craft_stuff.SetActive(true);
            //
            DisplayShopItem();
            DisplayCraftingGears();
            DisplayAvailableTabs();
            DisplayStaff();
        }
        //tutor
        if (AF.User.user.tutorial == 3)
        {
            AF.MC.SetTutorUI(7);
            AF.MC.SetTutorUI(6);
            return;
        }
        if (AF.User.user.tutorial == 9)
        {
            AF.MC.SetTutorUI(24);
            AF.MC.ShowTutorial(25, 31);
        }
    }
    //Display
    void DisplayShopItem()
    {
        // The stored shop level starts at 1, so level runs from 0. Example: ItemCode 2 with stored
        // "3" gives level 2 and shopGearID 1101 + 2 + 8 = 1111.
        int level = int.Parse(AF.User.user.ShopItem[ItemID][ItemCode]) - 1;
        int shopGearID = 1101 + level + ItemCode * 4;
        // Gear() rows keep the name in column 1 + AF.LanguageSetting, one column per language. The
        // same pattern is used throughout.
        text_title.text = AF.Sys.Gear()[shopGearID][1 + AF.LanguageSetting];
        Shop_item.sprite = AF.item.GearList[shopGearID];
        UpgradeButton.text = AF.MC.GetString(19);
        // Level 2 is treated as the top level. The button shows string 26 and is disabled, so at
        // most two upgrades can be bought.
        if (level > 1)
        {
            UpgradeButton.text = AF.MC.GetString(26);
            UpgradeButton.transform.parent.GetComponent<Button>().interactable = false;
        }
        else
        {
            UpgradeButton.transform.parent.GetComponent<Button>().interactable = true;
        }
    }
    public void ShowShopItemUpgradeUI()
    {
        // The object is activated before Reset is called on its component, so the component runs
        // on an active object.
        AF.UI_s.ShopItemUpgrade.SetActive(true);
        AF.UI_s.ShopItemUpgrade.GetComponent<ShopItemUpgrade>().Reset();
    }
    /// <summary>
    /// Redraws the queue from CraftList rows 0–8. Every frame is cleared first, then frame 0 is
    /// shown with placeholder name string 23, so an empty queue still shows one empty slot.
    /// </summary>
    public void DisplayCraftingGears()
    {
        foreach (GameObject ts in CraftingFrame) { ts.SetActive(false); }
        foreach (SpriteRenderer s in CraftingGear) { s.sprite = null; }
        CraftingFrame[0].SetActive(true);
        GearName.text = AF.MC.GetString(23);
        for (int i = 0; i <= 8; i++)
        {
            // Magic entries are Temp indexes, not gear ids. This branch does not stop at an empty
            // row, so it skips gaps.
            if (ItemCode == (int)AF.CraftItemType.magic)
            {
                int Magiccode = 0;
                int TempID = 0;
                if (int.Parse(AF.User.user.CraftList[i][ItemCode * 4 + ItemID]) != 0)
                {
                    // Once the first job has reached full progress, its data is read from the Temp
                    // row (ItemCode - 1) * 4 + ItemID, column 5, instead of from the queue entry.
                    if (i == 0 && CC.craft_rate >= 1)
                    {
                        TempID = (ItemCode - 1) * 4 + ItemID;
                        Magiccode = int.Parse(AF.User.user.Temp[TempID][5]) - 1;
                    }
                    else
                    {
                        TempID = int.Parse(AF.User.user.CraftList[i][ItemCode * 4 + ItemID]);
                        Magiccode = int.Parse(AF.User.user.Temp[TempID][10]);
                        // Maps the source gear id to an outline color index. Example: Temp column
                        // 10 = 1009 gives (1009 - 1001) % 6 = 2.
                        Magiccode = (Magiccode - 1001) % 6;
                    }
                    GearClass g = new GearClass();
                    // Builds a GearClass from the Temp row so that the sprite and name come from
                    // the gear id in that row.
                    AF.UI_s.PutTempInGear(ref g, TempID);
                    //Gear
                    if (i == 0)
                    {
                        GearName.text = AF.fomula.GearNameGenerater(g);
                    }
                    CraftingFrame[i].SetActive(true);
                    CraftingGear[i].sprite = AF.item.GearList[g.gearID];
                    //Outline
                    CraftingGear[i].GetComponent<SpriteOutline>().enabled = true;
                    // Divided by 255f, so the AF.MagicColor entries are on a 0–255 scale while the
                    // outline color takes 0–1.
                    CraftingGear[i].GetComponent<SpriteOutline>().color = AF.MagicColor[Magiccode] / 255f;
                    // Frame 0 gets no click target. Only waiting slots 1–8 carry an id for
                    // CraftingGearOnclick.
                    if (i != 0)
                    {
                        CraftingFrame[i].GetComponent<CraftingGearOnclick>().GearID = TempID;
                    }
                }
            }
            else
            {
                int gearID = 0;
                if (i == 0)
                {
                    CraftingFrame[0].SetActive(true);
                    GearName.text = AF.MC.GetString(23);
                }
                // Non-magic queues are read as packed from row 0. The first "0" ends the loop, and
                // TakeThingsFromCraftList keeps this by shifting rows up.
                if (AF.User.user.CraftList[i][ItemCode * 4 + ItemID] != 0.ToString())
                {
                    gearID = int.Parse(AF.User.user.CraftList[i][ItemCode * 4 + ItemID]);
                    if (i == 0)
                    {
                        GearName.text = AF.Sys.Gear()[gearID][1 + AF.LanguageSetting];
                    }
                }
                else
                {
                    break;
                }
                CraftingFrame[i].SetActive(true);
                CraftingGear[i].sprite = AF.item.GearList[gearID];
                // Outlines are only used for magic items, so they are switched off here in case a
                // frame was last drawn in magic mode.
                CraftingGear[i].GetComponent<SpriteOutline>().enabled = false;
                if (i != 0)
                {
                    CraftingFrame[i].GetComponent<CraftingGearOnclick>().GearID = gearID;
                }
            }

        }
    }
    /// <summary>
    /// Builds the gear-code tabs for this station from CraftGearCodeAvailable rows 1–11, where "1"
    /// in column ItemCode means available. Example: if codes 2 and 5 are available, tab 0 gets code
    /// 2 and sprite GearCode[1], tab 1 gets code 5, and code 2 is selected.
    /// </summary>
    void DisplayAvailableTabs()
    {
        int p = 0;
        int InitialGearCode = 0;
        foreach (GameObject ts in CraftTab) { ts.SetActive(false); }
        for (int i = 1; i < 12; i++)
        {
            // Null rows are skipped, so a code with no row counts as unavailable.
            if (AF.User.user.CraftGearCodeAvailable[i] != null)
            {
                if (AF.User.user.CraftGearCodeAvailable[i][ItemCode] == 1.ToString())
                {
                    CraftTab[p].SetActive(true);
                    CraftTab_sprite[p].sprite = AF.item.GearCode[i - 1];
                    CraftTab[p].GetComponent<CraftTabOnclick>().GearCode = i;
                    if (InitialGearCode == 0)
                    {
                        InitialGearCode = i;
                    }
                    p++;
                }
            }
        }
        // Always selects tab 0. If no code is available, InitialGearCode stays 0 and Display is
        // called with 0.
        ResetGearTab(0, InitialGearCode);
    }
    /// <summary>
    /// Fills the staff frame. With no staff it shows placeholder strings and disables the detail
    /// button. Otherwise it shows the staff's five attributes and highlights the one that matters
    /// for this station.
    /// </summary>
    void DisplayStaff()
    {
        List<string> stuff;
        if (CC.staff == null)
        {
            SetAllSubFramDisable();
            AF.UI_s.Craft_stuff.SetActive(true);
            CraftStuff.sprite = null;
            StuffName.text = AF.MC.GetString(65);
            foreach (Text t in Attribute)
            {
                t.gameObject.SetActive(false);
            }
            Raise.enabled = false;
            Cost.text = " ";
            StuffExplain.text = AF.MC.GetString(66);
            StuffDetail.text = AF.MC.GetString(22);
            StuffDetail.GetComponentInParent<Button>().interactable = false;
        }
        else
        {
            SetAllSubFramDisable();
            AF.UI_s.Craft_stuff.SetActive(true);
            CraftStuff.sprite = AF.item.Character[CC.StaffID];
            stuff = AF.User.user.Stuff[CC.StaffID];
            StuffName.text = stuff[0];
            for (int j = 0; j <= 4; j++)
            {
                Attribute[j].gameObject.SetActive(true);
                // Stuff rows store the five attribute values at columns 3, 5, 7, 9 and 11. The
                // labels are strings 315–319.
                Attribute[j].text = AF.MC.GetString(315 + j) + " " + int.Parse(stuff[3 + j * 2]);
                // Relies on the enum order: station types strictly between furnace and advanture
                // highlight attribute ItemCode - 1. Their explain text uses string 314 + ItemCode,
                // which is that attribute's own label (for example ItemCode 2 gives attribute 1
                // and label 316).
                if (ItemCode > (int)AF.CraftItemType.furnace && ItemCode < (int)AF.CraftItemType.advanture)
                {
                    if (j == ItemCode - 1)
                    {
                        Attribute[j].color = Color.green;
                    }
                    else
                    {
                        Attribute[j].color = Color.white;
                    }
                    Raise.enabled = true;
                    Raise.sprite = AF.item.Raise[ItemCode - 1];
                    StuffExplain.text = AF.MC.GetString(314 + ItemCode) + AF.MC.GetString(24) + "\n" + AF.MC.GetString(25) + AF.MC.GetString(314 + ItemCode);
                }
                else if (ItemCode == (int)AF.CraftItemType.furnace)
                {
                    // Furnace highlights attribute 3, whose label is string 318. This matches the
                    // 318 used in the explain text.
                    if (j == 3)
                    {
                        Attribute[j].color = Color.green;
                    }
                    else
                    {
                        Attribute[j].color = Color.white;
                    }
                    Raise.enabled = true;
                    Raise.sprite = AF.item.Raise[3];
                    StuffExplain.text = AF.MC.GetString(318) + AF.MC.GetString(24) + "\n" + AF.MC.GetString(25) + AF.MC.GetString(318);
                }
                else
                {
                    Attribute[j].color = Color.white;
                    Raise.enabled = false;
                    StuffExplain.text = " ";
                }
            }
            // Staff cost is computed with gear 0, so it is the same for any gear.
            Cost.text = AF.MC.GetString(21) + " " + AF.fomula.CostCalculate(CC.StaffID, 0);
            Cost.color = Color.yellow;
            StuffDetail.GetComponentInParent<Button>().interactable = true;
            StuffDetail.text = AF.MC.GetString(22);
            //Item
            foreach (GameObject g in Signs) { g.SetActive(false); }
            // All signs are switched off first, then the ones for this station are switched on.
            // Advanture switches on signs 0–4.
            switch (ItemCode)
            {
                case (int)AF.CraftItemType.furnace:
                    Signs[3].SetActive(true);
                    break;
                case (int)AF.CraftItemType.forge:
                    Signs[0].SetActive(true);
                    break;
                case (int)AF.CraftItemType.handwork:
                    Signs[1].SetActive(true);
                    break;
                case (int)AF.CraftItemType.magic:
                    Signs[2].SetActive(true);
                    break;
                case (int)AF.CraftItemType.advanture:
                    Signs[0].SetActive(true);
                    Signs[1].SetActive(true);
                    Signs[3].SetActive(true);
                    Signs[2].SetActive(true);
                    Signs[4].SetActive(true);
                    break;
                default:
                    break;
            }
            // Sign 5 is switched on for every staff, whatever the station.
            Signs[5].SetActive(true);
        }

    }
    /// <summary>
    /// Shows the detail frame for one gear. For magic stations gearID is a Storage index. Otherwise
    /// it is a gear id, and the id range chooses between the support/item layout and the
    /// weapon/armor/accessory layout. Negative ids mean nothing is selected and change nothing.
    /// </summary>
    public void DisplayGear(int gearID)
    {
        if (gearID < 0)
        {
            return;
        }
        SetAllSubFramDisable();
        AF.UI_s.Craft_gear.SetActive(true);
        CraftButton.GetComponentInChildren<Text>().text = AF.MC.GetString(45);
        // The auto button needs the unlock flag "1" at CraftList[10][12] and is never shown for
        // magic. When it is shown, the craft button halves from 140 to 70 wide.
        if (AF.User.user.CraftList[10][12] == 1.ToString() && ItemCode != (int)AF.CraftItemType.magic)
        {
            AutoButton.SetActive(true);
            // Starts at -999 so that an empty ("0") auto slot never matches a real non-negative
            // gear id.
            int auto = -999;
            if (AF.User.user.CraftList[10][ItemCode * 4 + ItemID] != 0.ToString())
            {
                auto = int.Parse(AF.User.user.CraftList[10][ItemCode * 4 + ItemID]);
            }
            if (auto == gearID)
            {
                AutoButton.GetComponentInChildren<Text>().text = AF.MC.GetString(310);
            }
            else
            {
                AutoButton.GetComponentInChildren<Text>().text = AF.MC.GetString(309);
            }
            CraftButton.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 30);
        }
        else
        {
            AutoButton.SetActive(false);
            CraftButton.GetComponent<RectTransform>().sizeDelta = new Vector2(140, 30);
        }
        //Middle tap
        if (ItemCode == (int)AF.CraftItemType.magic)
        {
            //Magic Gear
            DisplayingGearID = gearID;
            // Storage rows hold the gear id in column 0, a Title row index in column 1, the stat
            // values in columns 3 and 4, and in column 8 a Stuff row index whose name appears
            // below.
            int m_gearID = int.Parse(AF.User.user.Storage[gearID][0]);
            GearSprite.sprite = AF.item.GearList[m_gearID];
            //gear element
            GearInfo[2].transform.parent.gameObject.SetActive(true);
            //skill
            GearInfo[3].transform.parent.gameObject.SetActive(true);
            //displaygear
            GearInfo[0].text = AF.Sys.Title()[int.Parse(AF.User.user.Storage[gearID][1])][AF.LanguageSetting] + AF.Sys.Gear()[m_gearID][1 + AF.LanguageSetting];
            // Accessories, and ids 801–849, show an attribute bonus (attribute label + value)
            // instead of a stat range.
            if ((m_gearID >= AF.GearCode[(int)AF.GearType.Accessory]) && (m_gearID < AF.GearCode[(int)AF.GearType.ItemStart]) || (m_gearID >= 801 && m_gearID < 850))
            {
                GearInfo[1].text = AF.MC.GetString(int.Parse(AF.User.user.Storage[gearID][3]) + 314) + " + " + AF.User.user.Storage[gearID][4] + "\n" + AF.MC.GetString(91);
            }
            else
            {
                // Ids at or above the shield code use label 323, and lower ids use label 324. The
                // second line takes its number from Gear() column 10.
                if (m_gearID >= AF.GearCode[(int)AF.GearType.Shield])
                {
                    GearInfo[1].text = AF.MC.GetString(323) + " " + AF.User.user.Storage[gearID][3] + " - " + AF.User.user.Storage[gearID][4] + "\n" + AF.MC.GetString(343) + " " + AF.Sys.Gear()[int.Parse(AF.User.user.Storage[gearID][0])][10];
                }
                else
                {
                    GearInfo[1].text = AF.MC.GetString(324) + " " + AF.User.user.Storage[gearID][3] + " - " + AF.User.user.Storage[gearID][4] + "\n" + AF.MC.GetString(342) + " " + AF.Sys.Gear()[int.Parse(AF.User.user.Storage[gearID][0])][10];
                }
            }
            // Element line: attribute label 314 + column 12, then the column 11 value.
            GearInfo[2].text = AF.MC.GetString(int.Parse(AF.Sys.Gear()[m_gearID][12]) + 314) + " " + AF.MC.GetString(11)
                + " " + AF.MC.GetString(371) + int.Parse(AF.Sys.Gear()[m_gearID][11]).ToString();
            //skill
            skillID = int.Parse(AF.Sys.Gear()[m_gearID][13]);
            int level = 0;
            // Picks the skill category heading. Ids of 501 and above use string 346, and lower ids
            // are banded by AF.SkillCode[1..3] into strings 13–15, with 12 for the lowest band.
            if (skillID >= 501)
            {
                level = 346;
            }
            else if (skillID >= AF.SkillCode[3])
            {
                level = 15;
            }
            else if (skillID >= AF.SkillCode[2])
            {
                level = 14;
            }
            else if (skillID >= AF.SkillCode[1])
            {
                level = 13;
            }
            else
            {
                level = 12;
            }
            GearInfo[3].text = AF.MC.GetString(level) + "\n" + AF.Sys.Skill()[skillID][AF.LanguageSetting];
            //m_material
            GearInfo[4].text = AF.MC.GetString(21) + " " + AF.fomula.CostCalculate(CC.StaffID, 0).ToString();
            if (m_gearID >= AF.GearCode[(int)AF.GearType.Shield])
            {
                GearInfo[5].text = " ";
            }
            else
            {
                // For gear below the shield code, Gear() column 16 picks string 2 + value.
                GearInfo[5].text = AF.MC.GetString(2 + int.Parse(AF.Sys.Gear()[m_gearID][16]));
            }
            GearInfo[6].text = AF.MC.GetString(17) + " " + AF.User.user.Stuff[int.Parse(AF.User.user.Storage[gearID][8])][0];
            //materialTap_magioc
            element.SetActive(true);
            // GearID is set before DisplayElementAndMaterial, so the element panel draws for this
            // gear. The panel's current ElementCode is passed back in.
            element.GetComponent<Element>().GearID = m_gearID;
            element.GetComponent<Element>().DisplayElementAndMaterial(element.GetComponent<Element>().ElementCode);
            SkillImage.sprite = AF.item.Skills[skillID];
        }
        else if (gearID < AF.GearCode[(int)AF.GearType.staff] || (gearID >= AF.GearCode[(int)AF.GearType.ItemStart] && gearID < AF.GearCode[12]))
        {
            //Support+ItemShop+Enchant
            DisplayingGearID = gearID;
            GearSprite.sprite = AF.item.GearList[gearID];
            GearInfo[0].text = AF.Sys.Gear()[gearID][1 + AF.LanguageSetting];
            GearInfo[1].text = AF.Sys.Gear()[gearID][5 + AF.LanguageSetting];
            GearInfo[2].transform.parent.gameObject.SetActive(false);
            GearInfo[3].transform.parent.gameObject.SetActive(false);
            GearInfo[4].text = AF.MC.GetString(21) + " " + AF.fomula.CostCalculate(CC.StaffID, gearID);
            GearInfo[5].text = " ";
            // Shows how many of this gear the player holds, read from the Material table.
            GearInfo[6].text = AF.User.user.Material[gearID].ToString();
            DisplayMaterial(gearID);
            element.SetActive(false);
        }
        else
        {
            //WEAPON+ARMOR+Acce
            DisplayingGearID = gearID;
            GearSprite.sprite = AF.item.GearList[gearID];
            //gear element
            GearInfo[2].transform.parent.gameObject.SetActive(true);
            //skill
            GearInfo[3].transform.parent.gameObject.SetActive(true);
            //displaygear
            GearInfo[0].text = AF.Sys.Gear()[gearID][1 + AF.LanguageSetting];
            // Same accessory range test as the magic branch, but on the gear id itself.
            if ((gearID >= AF.GearCode[(int)AF.GearType.Accessory] && gearID < AF.GearCode[(int)AF.GearType.ItemStart]) || (gearID >= 801 && gearID < 850))
            {
                GearInfo[1].text = AF.MC.GetString(91);
            }
            else
            {
                if (gearID >= AF.GearCode[(int)AF.GearType.Shield])
                {
                    GearInfo[1].text = AF.MC.GetString(323) + " " + AF.Sys.Gear()[gearID][9];
                }
                else
                {
                    GearInfo[1].text = AF.MC.GetString(324) + " " + AF.Sys.Gear()[gearID][9];
                }
            }
            GearInfo[2].text = AF.MC.GetString(314 + int.Parse(AF.Sys.Gear()[gearID][12])) + " " + AF.MC.GetString(11)
                + " " + AF.MC.GetString(371) + int.Parse(AF.Sys.Gear()[gearID][11]).ToString();
            //skill image
            skillID = int.Parse(AF.Sys.Gear()[gearID][13]);
            SkillImage.sprite = AF.item.Skills[skillID];
            //skill description
            int level = 0;
            if (skillID >= 501)
            {
                level = 346;
            }
            else if (skillID >= AF.SkillCode[3])
            {
                level = 15;
            }
            else if (skillID >= AF.SkillCode[2])
            {
                level = 14;
            }
            else if (skillID >= AF.SkillCode[1])
            {
                level = 13;
            }
            else
            {
                level = 12;
            }
            GearInfo[3].text = AF.MC.GetString(level) + "\n" + AF.Sys.Skill()[skillID][AF.LanguageSetting];
            //material
            GearInfo[4].text = AF.MC.GetString(21) + " " + AF.fomula.CostCalculate(CC.StaffID, gearID).ToString();
            if (gearID >= AF.GearCode[(int)AF.GearType.Shield])
            {
                GearInfo[5].text = " ";
            }
            else
            {
                GearInfo[5].text = AF.MC.GetString(2 + int.Parse(AF.Sys.Gear()[gearID][16]));
            }
            // Adds Gear() column 14 after string 16.
            GearInfo[6].text = AF.MC.GetString(16) + AF.Sys.Gear()[gearID][14];
            DisplayMaterial(gearID);
            //materialTap_magioc
            element.SetActive(false);

        }
    }
    /// <summary>
    /// Fills the three material rows from Gear() columns 17/18, 19/20 and 21/22 (id, then count
    /// needed). Blank id columns are skipped, so the found ids move up to the first rows. Rows
    /// after the last id are hidden and their texts nulled.
    /// </summary>
    public void DisplayMaterial(int gearID)
    {
        // A fresh array, so hidden rows keep 0 and never hold ids from an earlier gear.
        materialDisplayingID = new int[3];
        //gearCode
        List<string> detail = AF.Sys.Gear()[gearID];
        //material
        List<int> id = new List<int>();
        for (int i = 17; i < 23; i += 2)
        {
            if (!string.IsNullOrEmpty(detail[i]))
            {
                id.Add(int.Parse(detail[i]));
            }
        }
        for (int i = 0; i < 3; i++)
        {
            if (i >= id.Count)
            {
                MaterialDis[i].transform.parent.gameObject.SetActive(false);
                Material[i].text = null;
                MaterialNeed[i].text = null;
            }
            else
            {
                materialDisplayingID[i] = id[i];
                MaterialDis[i].transform.parent.gameObject.SetActive(true);
                Material[i].text = AF.Sys.Gear()[id[i]][1 + AF.LanguageSetting];
                MaterialNeed[i].text = AF.User.user.Material[id[i]] + "/" + detail[18 + i * 2];
                //check
                if (AF.User.user.Material[id[i]] < int.Parse(detail[18 + i * 2]))
                {
                    Material[i].color = Color.gray;
                    MaterialNeed[i].color = Color.gray;
                }
                else
                {
                    Material[i].color = Color.white;
                    MaterialNeed[i].color = Color.white;
                }
                //picture
                MaterialDis[i].sprite = AF.item.GearList[id[i]];
            }
        }
    }
    /// <summary>
    /// Selects a gear-code tab. All tabs are enabled, then tab `mode` is disabled so that it reads
    /// as the current one, and the list for GearCode is drawn. The code is stored in
    /// DisplayingGearCode for the no-argument overload.
    /// </summary>
    public void ResetGearTab(int mode, int GearCode)
    {
        DisplayingGearCode = GearCode;
        for (int i = 0; i <= 8; i++)
        {
            // The empty catch skips any index in 0–8 that has no tab or no Button, so a short
            // CraftTab list does not stop the loop.
            try
            {
                CraftTab[i].GetComponent<Button>().interactable = true;
            }
            catch { }
        }
        CraftTab[mode].GetComponent<Button>().interactable = false;
        AvailableGearDisplay.Display(GearCode);
    }
    public void ResetGearTab()//show the tab on display again
    {
        AvailableGearDisplay.Display(DisplayingGearCode);
    }
    /// <summary>
    /// Each sub-frame switch in this class calls this first and then enables one frame, so only one
    /// is active at a time.
    /// </summary>
    public void SetAllSubFramDisable()
    {
        AF.UI_s.Craft_stuff.SetActive(false);
        AF.UI_s.Craft_gear.SetActive(false);
        AF.UI_s.Craft_Advanture.SetActive(false);

    }
    /// <summary>
    /// Adds the selected gear to this station's queue at row craftnumber, but only if that slot is
    /// "0"; otherwise it does nothing. Money is checked first. Materials are then checked and
    /// removed, and money is deducted only after the material check passes.
    /// </summary>
    public void PutThingIntoCraftList()
    {

        // Tutorial step 3 moves to step 4 and closes the panel. Execution still continues and may
        // queue the item.
        if (AF.User.user.tutorial == 3)
        {
            AF.MC.ShowTutorial(7, 8);
            AF.User.user.tutorial = 4;
            gameObject.SetActive(false);
        }
        if (CC.staff == null)
        {
            AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(66), AF.MC.GetString(18));
            return;
        }
        int num = AF.User.user.craftnumber;
        if (AF.User.user.CraftList[num][ItemCode * 4 + ItemID] == 0.ToString())
        {
            int price = 0;
            if (ItemCode == (int)AF.CraftItemType.magic)
            {
                price = AF.fomula.CostCalculate(CC.StaffID, 0);
            }
            else
            {
                price = AF.fomula.CostCalculate(CC.StaffID, DisplayingGearID);
            }
            if (AF.MC.getmoney() < price)
            {
                AF.MC.ShowOverallUI(AF.MC.GetString(45), AF.MC.GetString(174), AF.MC.GetString(18));
                return;
            }
            // Non-magic gear is checked against its own recipe. Magic is checked against the id
            // from the Element component and queued with that id as the second argument.
            if (ItemCode != (int)AF.CraftItemType.magic)
            {
                if (AF.MC.CheckCraftAvialableAndReduceTheMaterial(DisplayingGearID))
                {
                    AF.MC.setmoney(AF.MC.getmoney() - price);
                    AvailableGearDisplay.ResetButtonsColor();
                    CC.PutNewThingsIntoCraft(DisplayingGearID, 0);
                    DisplayGear(DisplayingGearID);
                    DisplayCraftingGears();
                }
            }
            else
            {
                int MainID = element.GetComponent<Element>().ElementID;
                if (AF.MC.CheckCraftAvialableAndReduceTheMaterial(MainID))
                {
                    AF.MC.setmoney(AF.MC.getmoney() - price);
                    CC.PutNewThingsIntoCraft(DisplayingGearID, element.GetComponent<Element>().ElementID);
                    DisplayStaff();
                    DisplayAvailableTabs();
                    DisplayCraftingGears();
                    // After a magic job is queued the selection is cleared. The staff, tabs and
                    // queue are redrawn instead of the gear detail.
                    DisplayingGearID = -1;
                }
            }
        }
    }
    /// <summary>
    /// Removes queue row MyID and refunds the recipe materials for gearID. For magic, gearID is a
    /// Temp index.
    /// </summary>
    public void TakeThingsFromCraftList(int gearID, int MyID)
    {
        //magic: the enchanted gear goes back to the chest, so with no room there it stays in the queue
        if (ItemCode == (int)AF.CraftItemType.magic && AF.User.user.Storage.Count >= AF.User.user.storage)
        {
            return;
        }
        // Finds the last non-empty row between 9 and 0. If none is found, last stays 0.
        int last = 0;
        for (int i = 9; i >= 0; i--)
        {
            if (AF.User.user.CraftList[i][ItemCode * 4 + ItemID] != 0.ToString())
            {
                last = i;
                break;
            }
        }
        if (MyID == last)
        {
            AF.User.user.CraftList[MyID][ItemCode * 4 + ItemID] = 0.ToString();
        }
        else
        {
            // Shifts the later rows up to keep the queue packed. Example: rows 0–3 filled and MyID
            // 1 gives 1←2, 2←3, then row 3 = "0".
            for (int i = MyID; i < last; i++)
            {
                AF.User.user.CraftList[i][ItemCode * 4 + ItemID] = AF.User.user.CraftList[i + 1][ItemCode * 4 + ItemID];
            }
            AF.User.user.CraftList[last][ItemCode * 4 + ItemID] = 0.ToString();
        }
        DisplayCraftingGears();
        //check gear storage limit
        if (ItemCode == (int)AF.CraftItemType.magic)
        {
            //magic
            for (int i = 0; i <= 1; i++)
            {
                // Magic refunds two id/count pairs, from Gear() columns 17/18 and 19/20 of the
                // gear in Temp column 10. The empty catch skips pairs that are blank or cannot be
                // parsed.
                try
                {
                    int mcode = int.Parse(AF.Sys.Gear()[int.Parse(AF.User.user.Temp[gearID][10])][17 + i * 2]);
                    int number = int.Parse(AF.Sys.Gear()[int.Parse(AF.User.user.Temp[gearID][10])][18 + i * 2]);
                    AF.User.user.Material[mcode] += number;
                }
                catch { }
            }
            // Hands the Temp entry to PutTempInStorageMagic after the refund. The tabs are
            // redrawn, which also resets the selected tab.
            AF.UI_s.PutTempInStorageMagic(gearID);
            DisplayAvailableTabs();
        }
        else
        {
            // Non-magic refunds up to three pairs from the gear's own row, then redraws the detail
            // so the stock counts update.
            for (int i = 0; i <= 2; i++)
            {
                try
                {
                    int mcode = int.Parse(AF.Sys.Gear()[gearID][17 + i * 2]);
                    int number = int.Parse(AF.Sys.Gear()[gearID][18 + i * 2]);
                    AF.User.user.Material[mcode] += number;
                }
                catch { }
            }
            DisplayGear(DisplayingGearID);
        }
    }
    public void close()
    {
        gameObject.SetActive(false);
    }
    public void ShowSkillInfo()
    {

        if (ItemCode == (int)AF.CraftItemType.magic)
        {
            // Recomputes the skill id in the same way as DisplayGear for each mode. The popup
            // takes the title from column AF.LanguageSetting and the body from that column + 4.
            skillID = int.Parse(AF.Sys.Gear()[int.Parse(AF.User.user.Storage[DisplayingGearID][0])][13]);
        }
        else
        {
            skillID = int.Parse(AF.Sys.Gear()[DisplayingGearID][13]);
        }
        AF.MC.ShowOverallUI(AF.Sys.Skill()[skillID][AF.LanguageSetting], AF.Sys.Skill()[skillID][AF.LanguageSetting + 4], AF.MC.GetString(18));
    }
    public void Button_StuffDetail()
    {
        AF.UI_s.Stuff_detail.SetActive(true);
        // staffID is set before Reset so that the detail panel reads the right staff.
        AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().staffID = CC.StaffID;
        AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().Reset();
    }
    /// <summary>
    /// Opens the adventure detail for AdvCode and stores that code in DisplayingGearID for
    /// GotoAdvanture. The player's chosen difficulty (advchoice, 0–4) picks the row through AdvID.
    /// </summary>
    public void Button_AdvantureDetail(int AdvCode)
    {
        // A null row at the first difficulty (AdvCode * 4) means the adventure is locked, so a
        // message is shown instead.
        if (AF.User.user.Advanture[AdvCode * 4] == null)
        {
            AF.MC.ShowOverallUI(AF.MC.GetString(354), AF.MC.GetString(372), AF.MC.GetString(18));
            return;
        }
        SetAllSubFramDisable();
        DisplayingGearID = AdvCode;
        AF.UI_s.Craft_Advanture.SetActive(true);
        Advanture_text[2].text = AF.Sys.Adv()[AdvCode * 4][AF.LanguageSetting];//AdvName
        int AdvLevel = AF.User.user.advchoice[AdvCode];
        bool newAdvAvi = false;
        //display enemy number
        Advanture_enemy[6].transform.parent.gameObject.SetActive(true);
        //background
        if (AdvLevel < 4)
        {
            // Marks a new difficulty when a higher row exists whose column 0 is still "0". The row
            // 32 + AdvCode is only checked at level 3. Example: AdvCode 2 at level 1 checks rows
            // 10 and 11.
            for (int i = AdvLevel + 1; i < 4; i++)
            {
                if (AF.User.user.Advanture[AdvCode * 4 + i] != null)
                {
                    if (AF.User.user.Advanture[AdvCode * 4 + i][0] == 0.ToString())
                    {
                        newAdvAvi = true;
                    }
                }
            }
            if (AF.User.user.Advanture[32 + AdvCode] != null && AdvLevel == 3)
            {
                if (AF.User.user.Advanture[32 + AdvCode][0] == 0.ToString())
                {
                    newAdvAvi = true;
                }
            }
        }
        //new one
        if (newAdvAvi == true)
        {
            NewAvailebleAdvanture.SetActive(true);
        }
        else
        {
            NewAvailebleAdvanture.SetActive(false);
        }
        //texttitle
        if (AdvLevel < 4)
        {
            // Levels 0–3 use strings 35–38, and level 4 uses string 350.
            Advanture_text[3].text = AF.MC.GetString(35 + AdvLevel);
        }
        else
        {
            Advanture_text[3].text = AF.MC.GetString(350);
        }

        for (int i = 0; i < 7; i++)
        {
            if (i < 5)
            {
                // Enemy slots 0–4 are revealed by user columns 15–19 and take their codes from
                // Adv() columns 4–8. Unrevealed slots show the unknown sprite and ID -1.
                if (int.Parse(AF.User.user.Advanture[AdvID(AdvCode, AdvLevel)][15 + i]) > 0)
                {
                    int EnemyCode = int.Parse(AF.Sys.Adv()[AdvID(AdvCode, AdvLevel)][4 + i]);
                    //picture
                    if (EnemyCode > 200)
                    {
                        Advanture_enemy[i].sprite = AF.item.Enemys[EnemyCode - 200];
                    }
                    else if (EnemyCode > 100 && EnemyCode != 178)
                    {
                        Advanture_enemy[i].sprite = AF.item.Enemys[EnemyCode - 100];
                    }
                    else if (EnemyCode == 178)
                    {
                        Advanture_enemy[i].sprite = AF.item.Enemys[79];
                    }
                    else
                    {
                        Advanture_enemy[i].sprite = AF.item.Enemys[EnemyCode];
                    }
                    Advanture_enemy[i].transform.parent.GetComponent<ID>().MyID = EnemyCode;
                }
                else
                {
                    Advanture_enemy[i].sprite = AF.item.sprite_unknow;
                    Advanture_enemy[i].transform.parent.GetComponent<ID>().MyID = -1;
                }
            }
            else
            {
                // Slots 5 and 6 take user columns 20–21 and Adv() columns 23–24.
                if (int.Parse(AF.User.user.Advanture[AdvID(AdvCode, AdvLevel)][(20 + i - 5)]) > 0)
                {
                    int EnemyCode = int.Parse(AF.Sys.Adv()[AdvID(AdvCode, AdvLevel)][(23 + (i - 5))]);
                    //picture
                    if (EnemyCode > 200)
                    {
                        Advanture_enemy[i].sprite = AF.item.Enemys[EnemyCode - 200];
                    }
                    else if (EnemyCode > 100 && EnemyCode != 178)
                    {
                        Advanture_enemy[i].sprite = AF.item.Enemys[EnemyCode - 100];
                    }
                    else if (EnemyCode == 178)
                    {
                        Advanture_enemy[i].sprite = AF.item.Enemys[79];
                    }
                    else
                    {
                        Advanture_enemy[i].sprite = AF.item.Enemys[EnemyCode];
                    }
                    Advanture_enemy[i].transform.parent.GetComponent<ID>().MyID = EnemyCode;
                }
                else
                {
                    Advanture_enemy[i].sprite = AF.item.sprite_unknow;
                    Advanture_enemy[i].transform.parent.GetComponent<ID>().MyID = -1;
                }
            }

        }
        // Fourteen material slots are revealed by user columns 1–14, with ids from Adv() columns
        // 9–22.
        for (int i = 0; i < 14; i++)
        {
            //material          
            if (int.Parse(AF.User.user.Advanture[AdvID(AdvCode, AdvLevel)][1 + i]) > 0)
            {
                int mcode = int.Parse(AF.Sys.Adv()[AdvID(AdvCode, AdvLevel)][9 + i]);
                Advanture_material[i].sprite = AF.item.GearList[mcode];
                Advanture_material[i].transform.parent.GetComponent<ID>().MyID = mcode;
            }
            else
            {
                Advanture_material[i].sprite = AF.item.sprite_unknow;
                Advanture_material[i].transform.parent.GetComponent<ID>().MyID = -1;
            }
        }
        Advanture_text[4].text = AF.MC.GetString(39);
        // The start button is disabled while CC.crafting is set.
        if (CC.crafting)
        {
            Advanture_text[4].transform.parent.GetComponent<Button>().interactable = false;
        }
        else
        {
            Advanture_text[4].transform.parent.GetComponent<Button>().interactable = true;
        }
        //display enemy Number
        if (AdvLevel == 4)
        {
            Advanture_enemy[6].transform.parent.gameObject.SetActive(false);
        }
    }
    public void DisplayAvailableAdvanture()
    {
        UpdataAdvantureState();
    }
    /// <summary>
    /// Maps code and level to an Adv row. Levels 0–3 use AdvCode * 4 + level, and level 4 uses row
    /// 32 + AdvCode. Example: code 3 at level 2 gives 14, and at level 4 gives 35.
    /// </summary>
    int AdvID(int AdvCode, int AdvLevel)
    {
        int advID = 0;
        if (AdvLevel < 4)
        {
            advID = AdvCode * 4 + AdvLevel;
        }
        else
        {
            advID = AdvCode + 32;
        }
        return advID;
    }
    //Advdetail
    public void UpdataAdvantureState()
    {
        Advanture_text[0].text = AF.MC.GetString(31);
        Advanture_text[4].transform.parent.gameObject.GetComponent<Button>().interactable = true;
        RenewAdvantureItem();
    }
    /// <summary>
    /// ShopItem column 11 holds the equipped assist item and column 12 the one to refill with. When
    /// slot 11 is empty and stock exists, this takes one item from Material and equips it, so
    /// drawing the panel can change user data.
    /// </summary>
    public void RenewAdvantureItem()
    {
        if (AF.User.user.ShopItem[ItemID][11] != 0.ToString())
        {
            Advanture_display[8].sprite = AF.item.GearList[int.Parse(AF.User.user.ShopItem[ItemID][11])];
            Advanture_text[5].text = AF.Sys.Gear()[int.Parse(AF.User.user.ShopItem[ItemID][11])][1 + AF.LanguageSetting];
        }
        else
        {
            if (AF.User.user.ShopItem[ItemID][12] != 0.ToString())
            {
                int gearCode = int.Parse(AF.User.user.ShopItem[ItemID][12]);
                if (AF.User.user.Material[gearCode] > 0)
                {
                    AF.User.user.Material[gearCode]--;
                    AF.User.user.ShopItem[ItemID][11] = gearCode.ToString();
                    Advanture_display[8].sprite = AF.item.GearList[int.Parse(AF.User.user.ShopItem[ItemID][11])];
                    Advanture_text[5].text = AF.Sys.Gear()[int.Parse(AF.User.user.ShopItem[ItemID][11])][1 + AF.LanguageSetting];
                }
                else
                {
                    Advanture_display[8].sprite = AF.item.sprite_unknow;
                    Advanture_text[5].text = AF.MC.GetString(40);
                }
            }
            else
            {
                Advanture_display[8].sprite = AF.item.sprite_unknow;
                Advanture_text[5].text = AF.MC.GetString(40);
            }
        }
    }
    public void ButtonAdvantureAssistItem()
    {
        AF.UI_s.Gear_result.SetActive(true);
        AF.UI_s.Storage.SetActive(true);
        // Mode is set before Display(0), so the storage list opens in mode 8 at page 0.
        AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().Mode = 8;
        AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().Display(0);
    }
    /// <summary>
    /// Returns the equipped assist item to Material. If it matches the refill choice in column 12,
    /// that choice is cleared too, so the Reset that follows does not equip it again.
    /// </summary>
    public void ButtonAdvantureAssistItemTakeOff()
    {
        if (AF.User.user.ShopItem[ItemID][11] != 0.ToString())
        {
            int gearcode = int.Parse(AF.User.user.ShopItem[ItemID][11]);
            AF.User.user.Material[gearcode]++;
            AF.User.user.ShopItem[ItemID][11] = 0.ToString();
            if (AF.User.user.ShopItem[ItemID][12] != 0.ToString())
            {
                if (int.Parse(AF.User.user.ShopItem[ItemID][12]) == gearcode)
                {
                    AF.User.user.ShopItem[ItemID][12] = 0.ToString();
                }
            }
            Reset();
        }
    }
    /// <summary>
    /// Starts the adventure stored in DisplayingGearID at the chosen difficulty. Each check returns
    /// before money is taken: staff present, tutorial gate, cost, then the Lite limit. On success
    /// the cost is deducted, the adventure is set and the panel closes.
    /// </summary>
    public void GotoAdvanture()
    {
        if (CC.staff == null)
        {
            AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(66), AF.MC.GetString(18));
            return;
        }
        // Before tutorial step 9, starting is blocked until the TutorUI's ManualClose is true.
        if (AF.User.user.tutorial < 9)
        {
            if (AF.UI_s.Tutor_UI.GetComponent<TutorUI>().ManualClose == false)
            {
                return;
            }
        }
        //check cash
        int p = AF.fomula.CostCalculate(CC.StaffID, 0);
        if (AF.MC.getmoney() < p)
        {
            AF.MC.ShowOverallUI(AF.MC.GetString(45), AF.MC.GetString(174), AF.MC.GetString(18));
            return;
        }
        int AdvCode = DisplayingGearID;
        int AdvLevel = AF.User.user.advchoice[AdvCode];
        if (PlatFormPointer.pf.isLite())
        {
            // On Lite builds only codes 0–4 at level 0 are allowed. Anything else opens the full
            // version page and charges nothing.
            if (AdvCode >= 5 || AdvLevel > 0)
            {
                PlatFormPointer.pf.GotoFullVerionPage();
                return;
            }
        }
        AF.MC.setmoney(AF.MC.getmoney() - p);
        CC.SetAdvanture(AdvID(AdvCode, AdvLevel));
        close();
    }
    public void GotoAdvantureAuto()
    {
        if (CC.staff == null)
        {
            AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(66), AF.MC.GetString(18));
            return;
        }
        if (AF.User.user.tutorial < 9)
        {
            if (AF.UI_s.Tutor_UI.GetComponent<TutorUI>().ManualClose == false)
            {
                return;
            }
        }
        //check cost
        int p = AF.fomula.CostCalculate(CC.StaffID, 0);
        if (AF.MC.getmoney() < p)
        {
            AF.MC.ShowOverallUI(AF.MC.GetString(45), AF.MC.GetString(174), AF.MC.GetString(18));
            return;
        }
        int AdvCode = DisplayingGearID;
        int AdvLevel = AF.User.user.advchoice[AdvCode];
        if (PlatFormPointer.pf.isLite())
        {
            if (AdvCode >= 5 || AdvLevel > 0)
            {
                PlatFormPointer.pf.GotoFullVerionPage();
                return;
            }
        }
        AF.MC.setmoney(AF.MC.getmoney() - p);
        // Unlike GotoAdvanture, this records the adventure row in UI_advanture's AutoCode slot for
        // this ItemID before starting.
        AF.UI_s.Adv_UI.GetComponent<UI_advanture>().AutoCode[ItemID] = AdvID(AdvCode, AdvLevel);
        CC.SetAdvanture(AdvID(AdvCode, AdvLevel));
        close();

    }
    //Ribbon
    public void ShowSignTutor(int i)
    {
        int gearID = DisplayingGearID;
        if (i == 5)
        {
            if (gearID < AF.GearCode[(int)AF.GearType.staff] || (gearID >= AF.GearCode[(int)AF.GearType.ItemStart] && gearID < AF.GearCode[12]))
            {
                AF.MC.ShowOverallUI(AF.MC.GetString(225), AF.MC.GetString(219 + i), AF.MC.GetString(74));
            }
        }
        AF.MC.ShowOverallUI(AF.MC.GetString(225), AF.MC.GetString(219 + i), AF.MC.GetString(74));
    }
    /// <summary>
    /// Toggles the displayed gear as this station's auto-craft choice in CraftList row 10. It does
    /// nothing while the unlock flag at [10][12] is "0".
    /// </summary>
    public void SetAuto()
    {
        if (AF.User.user.CraftList[10][12] == 0.ToString())
        {
            return;
        }
        if (CC.Auto == DisplayingGearID)
        {
            AF.User.user.CraftList[10][ItemCode * 4 + ItemID] = 0.ToString();
            CC.CheckAuto();
            AvailableGearDisplay.Display(DisplayingGearCode);
            DisplayGear(DisplayingGearID);
        }
        else
        {
            AF.User.user.CraftList[10][ItemCode * 4 + ItemID] = DisplayingGearID.ToString();
            CC.CheckAuto();
            // When a new auto choice is set and row 0 of the queue is empty, one is queued at once
            // through PutThingIntoCraftList, which runs that method's money and material checks.
            if (AF.User.user.CraftList[0][ItemCode * 4 + ItemID] == 0.ToString())
            {
                PutThingIntoCraftList();
            }
            AvailableGearDisplay.Display(DisplayingGearCode);
            DisplayGear(DisplayingGearID);
        }
    }
    /// <summary>
    /// Builds a popup of where material row ID (0–2) can be obtained. It lists adventure rows, then
    /// enemies, then a shop line with its craft status. If nothing matches, result stays null and
    /// is passed unchanged.
    /// </summary>
    public void DisplayMaterialResource(int ID)
    {
        int gearcode = materialDisplayingID[ID];

        List<int> AdvCode = new List<int>();
        // Collects the distinct Adv rows whose columns 9–22 contain this gear id, then sorts them.
        for (int i = 0; i <= 13; i++)
        {
            List<int> temp = AF.Sys.readID(AF.Sys.Adv(), 9 + i, gearcode.ToString());
            if (temp != null)
            {
                foreach (int j in temp)
                {
                    if (!AdvCode.Contains(j))
                    {
                        AdvCode.Add(j);
                    }
                }
            }
        }
        AdvCode.Sort();
        string result = null;
        foreach (int i in AdvCode)
        {
            // Only rows below 32 are listed here, with their difficulty taken as row % 4. Example:
            // row 13 gives 1 and string 36.
            if (i < 32)
            {
                if (result != null)
                {
                    result += "\n";
                }
                int level = i % 4;
                string adv = null;
                if (i >= 32)
                {
                    adv = AF.MC.GetString(350);
                }
                else
                {
                    if (level <= 1)
                    {
                        adv = AF.MC.GetString(35 + level);
                    }
                    else
                    {
                        adv = AF.MC.GetString(35 + level);
                    }
                }
                result += AF.Sys.Adv()[i][AF.LanguageSetting] + " " + adv;
            }
        }
        AdvCode = new List<int>();
        // Enemies that carry the gear in columns 9–11 are collected the same way.
        for (int i = 0; i <= 2; i++)
        {
            List<int> temp = AF.Sys.readID(AF.Sys.Enemy(), 9 + i, gearcode.ToString());
            if (temp != null)
            {
                foreach (int j in temp)
                {
                    if (!AdvCode.Contains(j))
                    {
                        AdvCode.Add(j);
                    }
                }
            }
        }
        AdvCode.Sort();
        foreach (int i in AdvCode)
        {
            if (result != null)
            {
                result += "\n";
            }
            int level = 0;
            // The id range sets the label. Below 100 gives strings 35/36, 100–199 gives 37/38, and
            // 200 and above gives 350.
            if (i >= 200)
            {
                level = 2;
            }
            else if (i >= 100)
            {
                level = 1;
            }
            string enemy = null;
            if (level == 0)
            {
                enemy = AF.MC.GetString(35) + "/" + AF.MC.GetString(36);
            }
            else if (level == 1)
            {
                enemy = AF.MC.GetString(37) + "/" + AF.MC.GetString(38);
            }
            else
            {
                enemy = AF.MC.GetString(350);
            }
            result += AF.Sys.Enemy()[i][AF.LanguageSetting] + " " + enemy;
        }
        // A non-blank Gear() column 0 adds a shop line. Codes 0/1/2 show gears 1101/1105/1109, the
        // level-0 shop items for ItemCode 0, 1 and 2 under DisplayShopItem's formula. Other codes
        // add only a line break and the status.
        if (!string.IsNullOrEmpty(AF.Sys.Gear()[gearcode][0]))
        {
            int TitleCode = int.Parse(AF.Sys.Gear()[gearcode][0]);
            if (result != null)
            {
                result += "\n";
            }
            switch (TitleCode)
            {
                case 0:
                    result += AF.Sys.Gear()[1101][1 + AF.LanguageSetting];
                    break;
                case 1:
                    result += AF.Sys.Gear()[1105][1 + AF.LanguageSetting];
                    break;
                case 2:
                    result += AF.Sys.Gear()[1109][1 + AF.LanguageSetting];
                    break;
            }
            // Appends the craft status as rich-text color: string 356 in brown when CraftAvailable
            // is false, string 355 in green otherwise.
            if (!AF.User.user.CraftAvailable[gearcode])
            {
                result += " <color=#a52a2aff>" + AF.MC.GetString(356) + "</color>";
            }
            else
            {
                result += " <color=#008000ff>" + AF.MC.GetString(355) + "</color>";
            }
        }
        AF.MC.ShowOverallUI(AF.MC.GetString(354), result, AF.MC.GetString(18));
    }
}
