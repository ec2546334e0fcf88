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
        if (AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemCode == 3)
        {
            foreach (GameObject o in Buttons)
            {
                Destroy(o);
            }
            Buttons = new List<GameObject>();
            int Row = 0;
            int RowLength = 0;
            {
                List<int> TmpInt = new List<int>();
                List<int> GearIDList = new List<int>();
                for (int i = 0; i < AF.User.user.Storage.Count; i++)
                {
                    {
                        if (int.Parse(AF.User.user.Storage[i][5]) == 0)
                        {
                            TmpInt.Add(i);
                            GearIDList.Add(int.Parse(AF.User.user.Storage[i][0]));
                        }
                    }
                }
                for (int i = 0; i < TmpInt.Count; i++)
                {
                    GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
                    Buttons.Add(go);
                    go.transform.SetParent(this.gameObject.transform);
                    go.GetComponent<DisplayingGearButton>().Child.GetComponent<Image>().sprite = AF.item.GearList[GearIDList[i]];
                    go.GetComponent<DisplayingGearButton>().GearID = TmpInt[i];
                    (go.GetComponent<DisplayingGearButton>().Auto).gameObject.SetActive(false);
                    RowLength += 1;
                    if (RowLength == 7)
                    {
                        RowLength = 0;
                        Row += 1;
                    }
                }
            }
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
            {
                int A = 0;
                int AA = 0;
                {
                    A = AF.GearCode[GearCode];
                    {
                        AA = AF.GearCode[GearCode + 1];
                        {
                            int ItemCode = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().CC.ItemCode;
                            {
                                int ItemID = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().CC.ItemID;
                                {
                                    int OrignalGear = -999;
                                    if (AF.User.user.CraftList[10][ItemCode * 4 + ItemID] != 0.ToString())
                                    {
                                        OrignalGear = int.Parse(AF.User.user.CraftList[10][ItemCode * 4 + ItemID]);
                                    }
                                    {
                                        List<int> TmpInt = new List<int>();
                                        for (int i = A; i < AA; i++)
                                        {
                                            if (AF.User.user.CraftAvailable[i])
                                            {
                                                TmpInt.Add(i);
                                            }
                                        }
                                        bool[] CraftAv = AF.MC.CheckCraftAvailable(TmpInt);
                                        for (int i = 0; i < TmpInt.Count; i++)
                                        {
                                            try
                                            {
                                                if (int.Parse(AF.Sys.Gear()[TmpInt[i]][0]) == AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemCode)
                                                {
                                                    GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
                                                    Buttons.Add(go);
                                                    go.transform.SetParent(this.transform);
                                                    go.GetComponent<DisplayingGearButton>().Child.GetComponent<Image>().sprite = AF.item.GearList[TmpInt[i]];
                                                    go.GetComponent<DisplayingGearButton>().GearID = TmpInt[i];
                                                    if (!CraftAv[i])
                                                    {
                                                        go.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 1);
                                                    }
                                                    if (TmpInt[i] == OrignalGear)
                                                    {
                                                       (go.GetComponent<DisplayingGearButton>().Auto).gameObject.SetActive(true);
                                                    }
                                                    else
                                                    {
                                                        (go.GetComponent<DisplayingGearButton>().Auto).gameObject.SetActive(false);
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
                                                Debug.Log(TmpInt[i]);
                                            }

                                        }
                                        if (GearCode == 10)
                                        {
                                            A = 800;
                                            AA = 900;
                                            ItemCode = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().CC.ItemCode;
                                            ItemID = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().CC.ItemID;
                                            OrignalGear = -999;
                                            if (AF.User.user.CraftList[10][ItemCode * 4 + ItemID] != 0.ToString())
                                            {
                                                OrignalGear = int.Parse(AF.User.user.CraftList[10][ItemCode * 4 + ItemID]);
                                            }
                                            TmpInt = new List<int>();
                                            for (int i = A; i < AA; i++)
                                            {
                                                if (AF.User.user.CraftAvailable[i])
                                                {
                                                    TmpInt.Add(i);
                                                }
                                            }
                                            CraftAv = AF.MC.CheckCraftAvailable(TmpInt);
                                            for (int i = 0; i < TmpInt.Count; i++)
                                            {
                                                if (int.Parse(AF.Sys.Gear()[TmpInt[i]][0]) == AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemCode)
                                                {
                                                    GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
                                                    Buttons.Add(go);
                                                    go.transform.SetParent(this.transform);
                                                    go.GetComponent<DisplayingGearButton>().Child.GetComponent<Image>().sprite = AF.item.GearList[TmpInt[i]];
                                                    go.GetComponent<DisplayingGearButton>().GearID = TmpInt[i];
                                                    if (!CraftAv[i])
                                                    {
                                                        go.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 1);
                                                    }
                                                    if (TmpInt[i] == OrignalGear)
                                                    {
                                                        (go.GetComponent<DisplayingGearButton>().Auto).gameObject.SetActive(true);
                                                    }
                                                    else
                                                    {
                                                        (go.GetComponent<DisplayingGearButton>().Auto).gameObject.SetActive(false);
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
                            }
                        }
                    }
                }
            }
        }
    }

    public void ResetButtonsColor()
    {
        List<int> TmpInt = new List<int>();
        foreach(GameObject o in Buttons)
        {
            int GearCode = o.GetComponent<DisplayingGearButton>().GearID;
            TmpInt.Add(GearCode);
        }
        bool[] CraftAv = AF.MC.CheckCraftAvailable(TmpInt);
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
