/*
 * Builds the craft UI's grid of gear buttons, seven to a row, and decides whether the grid needs a
 * scrollbar. Display has two modes, picked from the craft UI's item code. For magic crafting it
 * lists storage entries. Otherwise it lists the unlocked gear IDs of the chosen gear code whose
 * type matches the item code, greys those that CheckCraftAvailable rejects, and marks the one
 * already stored in the craft list. ResetButtonsColor later repaints the existing buttons after
 * craftability changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DisplayAvailableGear : MonoBehaviour
{
    public GameObject prefab;

    public List<GameObject> Buttons;
    public GameObject Scrollbar;

    float DragFromY;

    public void Display(int GearCode)
    {
        if (AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemCode == (int)AF.CraftItemType.magic)
        {
            foreach (GameObject o in Buttons)
            {
                Destroy(o);
            }
            Buttons = new List<GameObject>();
            int Row = 0;
            int RowLength = 0;
            List<int> StorageIDs = new List<int>();
            List<int> GearIDList = new List<int>();
            // Only storage entries whose column 5 is "0" are offered; their storage index and gear
            // ID are kept in parallel lists.
            for (int i = 0; i < AF.User.user.Storage.Count; i++)
            {
                if (int.Parse(AF.User.user.Storage[i][5]) == 0)
                {
                    StorageIDs.Add(i);
                    GearIDList.Add(int.Parse(AF.User.user.Storage[i][0]));
                }
            }
            for (int i = 0; i < StorageIDs.Count; i++)
            {
                GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
                Buttons.Add(go);
                go.transform.SetParent(this.gameObject.transform);
                go.GetComponent<DisplayingGearButton>().Child.GetComponent<Image>().sprite = AF.item.GearList[GearIDList[i]];
                // In this mode GearID holds the storage index, not the gear ID, and the Auto
                // marker is always hidden.
                go.GetComponent<DisplayingGearButton>().GearID = StorageIDs[i];
                go.GetComponent<DisplayingGearButton>().Auto.gameObject.SetActive(false);
                // Row counts full rows only: 7 buttons give Row 1, RowLength 0.
                RowLength += 1;
                if (RowLength == 7)
                {
                    RowLength = 0;
                    Row += 1;
                }
            }
            // The scrollbar appears once three full rows exist, that is from 21 buttons; 20
            // buttons give Row 2 and hide it.
            if (Row > 2)
            {
                Scrollbar.SetActive(true);
            }
            else
            {
                Scrollbar.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject o in Buttons)
            {
                Destroy(o);
            }
            Buttons = new List<GameObject>();
            int Row = 0;
            int RowLength = 0;
            // Gear IDs of this gear code run from GearCode[GearCode] up to, but not including,
            // GearCode[GearCode + 1].
            int startID = AF.GearCode[GearCode];
            int endID = AF.GearCode[GearCode + 1];
            int ItemCode = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().CC.ItemCode;
            int ItemID = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().CC.ItemID;
            int OrignalGear = -999;
            // Craft list row 10 holds the gear already set for each slot, indexed ItemCode * 4 +
            // ItemID, so code 2, ID 1 reads entry 9. "0" means none, and the -999 sentinel then
            // matches no gear ID.
            if (AF.User.user.CraftList[10][ItemCode * 4 + ItemID] != 0.ToString())
            {
                OrignalGear = int.Parse(AF.User.user.CraftList[10][ItemCode * 4 + ItemID]);
            }
            List<int> GearIDs = new List<int>();
            for (int i = startID; i < endID; i++)
            {
                if (AF.User.user.CraftAvailable[i])
                {
                    GearIDs.Add(i);
                }
            }
            // CraftAv is parallel to GearIDs, so it is indexed by i even though only type-matching
            // IDs get buttons.
            bool[] CraftAv = AF.MC.CheckCraftAvailable(GearIDs);
            for (int i = 0; i < GearIDs.Count; i++)
            {
                try
                {
                    // Only gear whose Gear() row has column 0 equal to the craft UI's item code
                    // gets a button; a parse or index failure logs the gear ID and skips it.
                    if (int.Parse(AF.Sys.Gear()[GearIDs[i]][0]) == AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemCode)
                    {
                        GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
                        Buttons.Add(go);
                        go.transform.SetParent(this.transform);
                        go.GetComponent<DisplayingGearButton>().Child.GetComponent<Image>().sprite = AF.item.GearList[GearIDs[i]];
                        go.GetComponent<DisplayingGearButton>().GearID = GearIDs[i];
                        if (!CraftAv[i])
                        {
                            // Uncraftable gear is tinted grey (0.7) rather than hidden.
                            go.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 1);
                        }
                        // The Auto marker shows only on the gear already stored for this craft
                        // slot.
                        if (GearIDs[i] == OrignalGear)
                        {
                           go.GetComponent<DisplayingGearButton>().Auto.gameObject.SetActive(true);
                        }
                        else
                        {
                            go.GetComponent<DisplayingGearButton>().Auto.gameObject.SetActive(false);
                        }
                        RowLength += 1;
                        if (RowLength == 7)
                        {
                            RowLength = 0;
                            Row += 1;
                        }
                    }
                }
                catch
                {
                    Debug.Log(GearIDs[i]);
                }

            }
            // Accessories also list IDs 800 to 899, appended after the regular range with the same
            // filters and row count, but without the try/catch.
            if (GearCode == (int)AF.GearType.Accessory)
            {
                startID = 800;
                endID = 900;
                ItemCode = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().CC.ItemCode;
                ItemID = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().CC.ItemID;
                OrignalGear = -999;
                if (AF.User.user.CraftList[10][ItemCode * 4 + ItemID] != 0.ToString())
                {
                    OrignalGear = int.Parse(AF.User.user.CraftList[10][ItemCode * 4 + ItemID]);
                }
                GearIDs = new List<int>();
                for (int i = startID; i < endID; i++)
                {
                    if (AF.User.user.CraftAvailable[i])
                    {
                        GearIDs.Add(i);
                    }
                }
                CraftAv = AF.MC.CheckCraftAvailable(GearIDs);
                for (int i = 0; i < GearIDs.Count; i++)
                {
                    if (int.Parse(AF.Sys.Gear()[GearIDs[i]][0]) == AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemCode)
                    {
                        GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
                        Buttons.Add(go);
                        go.transform.SetParent(this.transform);
                        go.GetComponent<DisplayingGearButton>().Child.GetComponent<Image>().sprite = AF.item.GearList[GearIDs[i]];
                        go.GetComponent<DisplayingGearButton>().GearID = GearIDs[i];
                        if (!CraftAv[i])
                        {
                            go.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 1);
                        }
                        if (GearIDs[i] == OrignalGear)
                        {
                            go.GetComponent<DisplayingGearButton>().Auto.gameObject.SetActive(true);
                        }
                        else
                        {
                            go.GetComponent<DisplayingGearButton>().Auto.gameObject.SetActive(false);
                        }
                        RowLength += 1;
                        if (RowLength == 7)
                        {
                            RowLength = 0;
                            Row += 1;
                        }
                    }
                }
            }
            if (Row > 2)
            {
                Scrollbar.SetActive(true);
                // Exactly three full rows (21 buttons) fit without scrolling here, so the
                // scrollbar is hidden; 22 buttons give Row 3, RowLength 1 and keep it.
                if (Row == 3 && RowLength == 0)
                {
                    Scrollbar.SetActive(false);
                    return;
                }
            }
            else
            {
                Scrollbar.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Recomputes craftability for the current buttons' GearIDs in button order and tints each one
    /// grey or white. Unlike Display, it also turns buttons white again once they become craftable.
    /// </summary>
    public void ResetButtonsColor()
    {
        List<int> GearIDs = new List<int>();
        foreach(GameObject o in Buttons)
        {
            GearIDs.Add(o.GetComponent<DisplayingGearButton>().GearID);
        }
        bool[] CraftAv = AF.MC.CheckCraftAvailable(GearIDs);
        for(int i=0;i<Buttons.Count;i++)
        {
            if (!CraftAv[i])
            {
                Buttons[i].GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 1);
            }
            else
            {
                Buttons[i].GetComponent<Image>().color = Color.white;
            }
        }
    }
}
