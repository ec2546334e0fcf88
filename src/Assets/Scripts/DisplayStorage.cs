/*
 * Builds the grid of storage buttons for the craft and storage screens, filtered by Mode, and
 * keeps one of them highlighted with its details shown in the result panel. Display destroys and
 * recreates every button, lays them out eight per row, and ends by calling DisplayHighlight.
 * ResetStorage instead repaints the buttons that already exist, so it relies on an earlier Display
 * having built enough of them. ModeSwitch is the filter both use, and each button gets a
 * back-reference to this component so its click handler can reach the Buttons list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// this class should belong to the storage UI
// It helps to create the right amount of buttons and display them in the right order

public class DisplayStorage : MonoBehaviour
{

    /// <summary>
    /// Button template; every copy must carry DisplayingGearButton, and the storage paths also need
    /// a Button component on it.
    /// </summary>
    public GameObject prefab;
    /// <summary>
    /// Buttons created by the last Display, in grid order. DisplayHighlight indexes it directly and
    /// ResetStorage repaints it in place; the sort button is not in it.
    /// </summary>
    public List<GameObject> Buttons;
    public GameObject Scrollbar;
    /// <summary>
    /// Selects the filter in ModeSwitch; modes 8 and 10 also take their own paths in Display.
    /// </summary>
    public int Mode;
    public static class STORAGEMODE { public const int OnlySeeStorage = 11; }//a view-only mode, none of 0-10 below
    public int GearPosition;
    public Sprite Sprite_null;
    /// <summary>
    /// Index into Buttons last passed to DisplayHighlight.
    /// </summary>
    public int highlightNum;
    public GameObject SortButton;
    /// <summary>
    /// Live copy of SortButton, kept so the next Display can destroy it before making a new one.
    /// </summary>
    GameObject sort;

    /// <summary>
    /// storageID is the index into the rebuilt Buttons list that gets highlighted at the end; the
    /// early returns skip the highlight and hide the result panel instead.
    /// </summary>
    public void Display(int storageID)
    {
        // Only negatives are clamped; the caller must keep the index below the number of buttons
        // built.
        if (storageID < 0)
        {
            storageID = 0;
        }


        if (sort != null)
        {
            Destroy(sort);
        }
        // Mode 10 only shows a message and builds no buttons, so the old buttons are left in
        // place.
        if (Mode == 10)
        {
            AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(288), AF.MC.GetString(18));
            AF.UI_s.Gear_result.SetActive(false);
            return;
        }
        // At tutorial step 7, opening in mode 1 sets tutor UI 19 and then 18.
        if (Mode == 1)
        {
            if (AF.User.user.tutorial == 7)
            {
                AF.MC.SetTutorUI(19);
                AF.MC.SetTutorUI(18);
            }
        }
        foreach (GameObject button in Buttons)
        {
            Destroy(button);
        }
        Buttons = new List<GameObject>();
        // Resets the scroll position to 1 before the grid is rebuilt.
        Scrollbar.GetComponent<Scrollbar>().value = 1f;
        // Grid cursor: XSum is the column from 0 to 7 and YSum is the row; each placed cell
        // advances XSum, which wraps to a new row at 8.
        int YSum = 0;
        int XSum = 0;
        int TotalCount = AF.User.user.Storage.Count;
        // Mode 8 lists owned materials from the Material counts rather than from storage entries,
        // and creates no sort button.
        if (Mode == 8)
        {
            int AutoForgeID = 0;
            // Column 12 of the selected shop item holds the auto-forge material; "0" means none
            // and leaves AutoForgeID at 0.
            if (AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12] != 0.ToString())
            {
                AutoForgeID = int.Parse(AF.User.user.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12]);
            }
            int count = 0;
            // Walks every material ID from the ItemStart code up to GearCode[12] and skips any
            // whose count is zero or less.
            for (int ID = AF.GearCode[(int)AF.GearType.ItemStart]; ID < AF.GearCode[12]; ID++)
            {
                if (AF.User.user.Material[ID] <= 0)
                {
                    continue;
                }
                GameObject CopyItem = Instantiate(prefab, Vector3.zero, Quaternion.identity);//讓prefab可以被顯示
                Buttons.Add(CopyItem);
                CopyItem.transform.SetParent(transform);
                // Cell (x, y) is placed at -212 + 38x, 110 - 38y. For example, the 10th material
                // has XSum 1 and YSum 1 and lands at (-174, 72).
                CopyItem.GetComponent<RectTransform>().position = new Vector3(-212 + XSum * 38, 110 + (-38) * YSum, 90);
                // Material buttons show only the UI image; the world-space Child sprite stays off.
                CopyItem.GetComponent<DisplayingGearButton>().Child.SetActive(false);
                CopyItem.GetComponent<DisplayingGearButton>().MyImage.sprite = AF.item.GearList[ID];
                // Here GearID is the material ID itself, unlike the storage path, where it is a
                // storage index.
                CopyItem.GetComponent<DisplayingGearButton>().GearID = ID;
                CopyItem.GetComponent<DisplayingGearButton>().buttonID = count;

                ++count;
                // Marks the material currently set for auto-forge.
                if (AutoForgeID == ID)
                {
                    CopyItem.GetComponent<DisplayingGearButton>().Auto.gameObject.SetActive(true);
                }
                CopyItem.GetComponent<DisplayingGearButton>().DS = this;
                ++XSum;
                if (XSum == 8)
                {
                    XSum = 0;
                    ++YSum;
                }
            }
            // If no materials are owned, message 41 is shown and the result panel is hidden
            // instead of highlighting a button.
            if (Buttons.Count == 0)
            {
                AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(41), AF.MC.GetString(18));
                AF.UI_s.Gear_result.SetActive(false);
                return;
            }
        }
        else
        {
            // The sort button takes the first cell, so storage items start at column 1.
            sort = Instantiate(SortButton, Vector3.zero, Quaternion.identity);//讓prefab可以被顯示
            sort.transform.SetParent(transform);
            sort.GetComponent<RectTransform>().position = new Vector3(-212 + XSum * 38, 110 + (-38) * YSum, 90);
            sort.GetComponent<Sort>().ds = this;
            ++XSum;



            int count_num = 0;
            int mode_limit = 0;


            // Only entries that pass ModeSwitch get a button; mode_limit counts them.
            for (int i = 0; i < TotalCount; ++i)
            {
                // Column 0 of a storage entry is its gear code, used for both the filter and the
                // sprite.
                int GearID = int.Parse(AF.User.user.Storage[i][0]);
                if (!ModeSwitch(GearID)) continue;

                //裝備是存在的

                mode_limit++;
                GameObject CopyItem = Instantiate(prefab, Vector3.zero, Quaternion.identity);//讓prefab可以被顯示
                Buttons.Add(CopyItem);
                CopyItem.transform.SetParent(transform);

                CopyItem.GetComponent<DisplayingGearButton>().Child.SetActive(true);
                CopyItem.GetComponent<DisplayingGearButton>().Child.GetComponent<SpriteRenderer>().sprite = AF.item.GearList[GearID];
                CopyItem.GetComponent<DisplayingGearButton>().MyImage.sprite = AF.item.GearList[GearID];
                // A column 5 value above zero selects outline colour MagicColor[value - 1], scaled
                // from 0-255 to Unity's 0-1 range. For example, 3 uses MagicColor[2].
                if (int.Parse(AF.User.user.Storage[i][5]) > 0)
                {
                    CopyItem.GetComponent<DisplayingGearButton>().Child.GetComponent<SpriteOutline>().enabled = true;
                    CopyItem.GetComponent<DisplayingGearButton>().Child.GetComponent<SpriteOutline>().color = AF.MagicColor[int.Parse(AF.User.user.Storage[i][5]) - 1] / 255f;
                }
                else
                {
                    CopyItem.GetComponent<DisplayingGearButton>().Child.GetComponent<SpriteOutline>().enabled = false;
                }
                // GearID stores the storage index i, not the gear code, so click handlers can find
                // the exact entry.
                CopyItem.GetComponent<DisplayingGearButton>().GearID = i;
                CopyItem.GetComponent<DisplayingGearButton>().buttonID = count_num;

                ++count_num;
                CopyItem.GetComponent<DisplayingGearButton>().DS = this;
                ++XSum;

                //複製貨品到按鈕上

                if (XSum == 8)
                {
                    XSum = 0;
                    ++YSum;
                }

            }

            // Blank slots fill up to capacity, sized from the total entry count rather than the
            // filtered count. For example, capacity 20 with 12 entries adds 8 blanks, however many
            // entries matched.
            int MaxStorage = AF.User.user.storage;
            if (TotalCount < MaxStorage)
            {
                for (int i = TotalCount + 1; i <= MaxStorage; ++i)
                {
                    GameObject CopyItem = Instantiate(prefab, Vector3.zero, Quaternion.identity);//讓prefab可以被顯示
                    Buttons.Add(CopyItem);

                    CopyItem.transform.SetParent(transform);

                    // Blank slots are disabled and show Sprite_null; they still take a buttonID,
                    // so the numbering stays continuous.
                    CopyItem.GetComponent<Button>().interactable = false;

                    CopyItem.GetComponent<DisplayingGearButton>().Child.GetComponent<SpriteRenderer>().sprite = Sprite_null;
                    CopyItem.GetComponent<DisplayingGearButton>().MyImage.sprite = Sprite_null;
                    
                    CopyItem.GetComponent<DisplayingGearButton>().DS = this;
                    CopyItem.GetComponent<DisplayingGearButton>().buttonID = count_num;
                    count_num++;

                    ++XSum;
                    if (XSum == 8)
                    {
                        XSum = 0;
                        ++YSum;
                    }
                }
            }
            // If no entry matched the mode, blanks may already be built, but the highlight is
            // skipped.
            if(mode_limit == 0)
            {
                // With the detail panel open, only message 64 is shown; otherwise every object
                // tagged Chest is closed first and message 115 is shown.
                if(AF.UI_s.Stuff_detail.activeSelf)
                {
                     AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(64), AF.MC.GetString(18));
                }
                else
                {
                    GameObject[] BoxList = GameObject.FindGameObjectsWithTag("Chest");
                    foreach(GameObject Box in BoxList)
                    {
                        Box.GetComponent<ChestOnclick>().Close();
                    }
                    AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(115), AF.MC.GetString(18));
                }
                AF.UI_s.Gear_result.SetActive(false);
                return;
            }
        }
        // The scrollbar appears once seven full rows of eight are done. For example, 56 cells,
        // counting the sort button, leave YSum at 7.
        if (YSum > 6)
        {
            Scrollbar.SetActive(true);
        }
        else
        {
            Scrollbar.SetActive(false);
        }
        // Highlights the requested button and fills the result panel from it.
        DisplayHighlight(storageID);
    }
    /// <summary>
    /// Indexes Buttons by position, so ID must be from 0 to Buttons.Count - 1. It clears every
    /// highlight, sends that button's GearID and buttonID to CraftResult, then lights only that
    /// button.
    /// </summary>
    public void DisplayHighlight(int ID)
    {
        highlightNum = ID;
        foreach (GameObject button in Buttons)
        {
            button.GetComponent<DisplayingGearButton>().Highlight.gameObject.SetActive(false);
        }
        AF.UI_s.Gear_result.GetComponentInChildren<CraftResult>().CreatNewDisplay(Buttons[ID].GetComponent<DisplayingGearButton>().GearID, Buttons[ID].GetComponent<DisplayingGearButton>().buttonID);
        Buttons[ID].GetComponent<DisplayingGearButton>().Highlight.gameObject.SetActive(true);
    }

    /// <summary>
    /// Repaints the existing buttons without creating or destroying any, so the grid keeps the size
    /// set by the last Display; passing -1 skips the highlight.
    /// </summary>
    public void ResetStorage(int storageID)
    {
        int count = 0;
        // Holds the storage indices of entries that pass the current filter, in storage order.
        List<int> use = new List<int>();
        for (int i = 0; i < AF.User.user.Storage.Count; i++)
        {
            if (ModeSwitch(int.Parse(AF.User.user.Storage[i][0])))
            {
                use.Add(i);
            }
        }
        // If nothing matches, the buttons are left as they were and only the result panel is
        // hidden.
        if (use.Count == 0)
        {
            AF.UI_s.Gear_result.SetActive(false);
            return;
        }
        foreach (GameObject button in Buttons)
        {
            // Buttons past the matching entries become blank and disabled, with GearID reset to 0;
            // if there are more entries than buttons, the extra entries are not shown.
            if (count >= use.Count)
            {
                button.GetComponent<DisplayingGearButton>().Child.SetActive(false);
                button.GetComponent<DisplayingGearButton>().GearID = 0;
                button.GetComponent<DisplayingGearButton>().Child.GetComponent<SpriteRenderer>().sprite = Sprite_null;
                button.GetComponent<DisplayingGearButton>().MyImage.GetComponent<Image>().sprite = Sprite_null;
                button.GetComponent<Button>().interactable = false;
            }
            else
            {
                int GearID = int.Parse(AF.User.user.Storage[use[count]][0]);
                button.GetComponent<Button>().interactable = true;
                button.GetComponent<DisplayingGearButton>().Child.SetActive(true);
                button.GetComponent<DisplayingGearButton>().Child.GetComponent<SpriteRenderer>().sprite = AF.item.GearList[GearID];
                button.GetComponent<DisplayingGearButton>().MyImage.sprite = AF.item.GearList[GearID];
                if (int.Parse(AF.User.user.Storage[use[count]][5]) > 0)
                {
                    button.GetComponent<DisplayingGearButton>().Child.GetComponent<SpriteOutline>().enabled = true;
                    button.GetComponent<DisplayingGearButton>().Child.GetComponent<SpriteOutline>().color = AF.MagicColor[int.Parse(AF.User.user.Storage[use[count]][5]) - 1] / 255f;
                }
                else
                {
                    button.GetComponent<DisplayingGearButton>().Child.GetComponent<SpriteOutline>().enabled = false;
                }

                // As in Display, GearID holds the storage index; buttonID is left unchanged.
                button.GetComponent<DisplayingGearButton>().GearID = use[count];
                button.GetComponent<DisplayingGearButton>().DS = this;
            }
            ++count;
        }
        if (storageID != -1)
        {
            DisplayHighlight(storageID);
        }

    }
    /// <summary>
    /// Returns whether a gear code belongs in the list for the current Mode. Ranges are half-open:
    /// from the GearCode of one type up to, but not including, the next.
    /// </summary>
    bool ModeSwitch(int gearID)
    {
        bool isRight = false;
        switch (Mode)
        {
            case 0:
                isRight = true;
                break;
            case 1:
                if (gearID < AF.GearCode[(int)AF.GearType.Shield] && gearID >= AF.GearCode[(int)AF.GearType.staff])
                {
                    isRight = true;
                }
                else
                {
                    isRight = false;
                }
                break;
            case 2:
                if (gearID < AF.GearCode[(int)AF.GearType.Head] && gearID >= AF.GearCode[(int)AF.GearType.Shield])
                {
                    isRight = true;
                }
                else
                {
                    isRight = false;
                }
                break;
            // Mode 3 joins the mode 2 range with staff-range gear whose gear-table column 16 is 1;
            // mode 9 uses only that second part.
            case 3:
                if ((gearID < AF.GearCode[(int)AF.GearType.Head] && gearID >= AF.GearCode[(int)AF.GearType.Shield]) || (gearID < AF.GearCode[(int)AF.GearType.Shield] && gearID >= AF.GearCode[(int)AF.GearType.staff] && int.Parse(AF.Sys.Gear()[gearID][16]) == 1))
                {
                    isRight = true;
                }
                else
                {
                    isRight = false;
                }
                break;
            case 4:
                if (gearID < AF.GearCode[(int)AF.GearType.Head] && gearID >= AF.GearCode[(int)AF.GearType.staff])
                {
                    isRight = true;
                }
                else
                {
                    isRight = false;
                }
                break;
            // Mode 7 adds codes 801 to 849 to the Accessory-to-ItemStart range.
            case 7:
                if ((gearID < AF.GearCode[(int)AF.GearType.ItemStart] && gearID >= AF.GearCode[(int)AF.GearType.Accessory]) || (gearID >= 801 && gearID < 850))
                {
                    isRight = true;
                }
                else
                {
                    isRight = false;
                }
                break;
            case 9:
                if (gearID < AF.GearCode[(int)AF.GearType.Shield] && gearID >= AF.GearCode[(int)AF.GearType.staff] && int.Parse(AF.Sys.Gear()[gearID][16]) == 1)
                {
                    isRight = true;
                }
                else
                {
                    isRight = false;
                }
                break;
            // Other modes read adjacent GearCode entries by offset; for example, mode 5 takes
            // codes from GearCode[8] up to GearCode[9].
            default:
                if (gearID < AF.GearCode[Mode + 4] && gearID >= AF.GearCode[Mode + 3])
                {
                    isRight = true;
                }
                else
                {
                    isRight = false;
                }
                break;
        }
        return isRight;
    }
}
