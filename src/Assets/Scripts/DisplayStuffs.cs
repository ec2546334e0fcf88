/*
 * Lists every Stuff entry as a brief card, sorted by a chosen column, and flags entries currently
 * assigned to a shop item. Display rebuilds everything: it destroys the previous cards, gathers
 * work assignments from the shop items, builds one StuffBriefClass per non-null Stuff row, sorts,
 * then instantiates and resets a card for each. ResetExist refreshes the existing cards without
 * rebuilding them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DisplayStuffs : MonoBehaviour
{
    public GameObject Prefab_StuffBrief;

    public GameObject Scrollbar;

    public GameObject DisplayArea;
    public List<GameObject> Prefabs;

    /// <summary>
    /// n picks the sort: 0 sorts by name ascending, 1-4 sort by STR, DEX, INT or VIT descending,
    /// and 5 sorts by ItemCode descending; any other value keeps Stuff index order. List.Sort is
    /// not stable, so ties may come out in any order.
    /// </summary>
    public void Display(int n)
    {
        DestroyAll();
        Prefabs = new List<GameObject>();

        Scrollbar.GetComponent<Scrollbar>().value = 1f;


        int YSum = 0;

        List<List<int>> WorkStuff = new List<List<int>>();

        // Columns 6-10 of each of shop items 0-3 hold the ID of the Stuff entry working in slot i,
        // with "0" meaning empty; each hit is stored as [stuff ID, slot, shop item].
        for (int i = 0; i <= 4; i++)
        {//找到伙伴有在工作的狀態
            for (int j = 0; j <= 3; j++)
            {
                if (AF.User.user.ShopItem[j] != null)
                {
                    if (AF.User.user.ShopItem[j][i + 6] != 0.ToString())
                    {
                        List<int> workstaff = new List<int>();
                        workstaff.Add(int.Parse(AF.User.user.ShopItem[j][i + 6]));
                        workstaff.Add(i);
                        workstaff.Add(j);
                        WorkStuff.Add(workstaff);
                    }
                }
            }
        }
        List<StuffBriefClass> ListForSort = new List<StuffBriefClass>();
        for (int i = 0; i < AF.User.user.Stuff.Length; i++)
        {//   name:0,
         //STR:3,DEX:5,INT:7,VIT:9
            if (AF.User.user.Stuff[i] != null)
            {
                StuffBriefClass SBC = new StuffBriefClass();
                SBC.StuffID = i;
                SBC.Name = AF.User.user.Stuff[i][0];
                SBC.STR = int.Parse(AF.User.user.Stuff[i][3]);
                SBC.DEX = int.Parse(AF.User.user.Stuff[i][5]);
                SBC.INT = int.Parse(AF.User.user.Stuff[i][7]);
                SBC.VIT = int.Parse(AF.User.user.Stuff[i][9]);
                // If a Stuff entry appears in several slots, the last match wins: the highest
                // slot, then the highest shop item.
                foreach (List<int> workstuff in WorkStuff)
                {
                    if (workstuff[0] == i)
                    {
                        SBC.Work = true;
                        SBC.ItemCode = workstuff[1];
                        SBC.ItemID = workstuff[2];
                    }
                }
                ListForSort.Add(SBC);
            }
        }


        if (n == 0)
        {//NAME

            ListForSort.Sort((StuffBriefClass s1, StuffBriefClass s2) =>
            {
                return s1.Name.CompareTo(s2.Name);
            });
        }
        else if (n == 1)
        {//STR

            ListForSort.Sort((StuffBriefClass s1, StuffBriefClass s2) =>
            {
                return s2.STR - s1.STR;
            });
        }
        else if (n == 2)
        {//DEX

            ListForSort.Sort((StuffBriefClass s1, StuffBriefClass s2) =>
            {
                return s2.DEX - s1.DEX;
            });
        }
        else if (n == 3)
        {//INT

            ListForSort.Sort((StuffBriefClass s1, StuffBriefClass s2) =>
            {
                return s2.INT - s1.INT;
            });
        }
        else if (n == 4)
        {//VIT

            ListForSort.Sort((StuffBriefClass s1, StuffBriefClass s2) =>
            {
                return s2.VIT - s1.VIT;
            });
        }
        else if (n == 5)
        {

            ListForSort.Sort((StuffBriefClass s1, StuffBriefClass s2) =>
            {
                return s2.ItemCode - s1.ItemCode;
            });
        }




        for (int i = 0; i < ListForSort.Count; ++i)
        {


            GameObject CopyItem = Instantiate(Prefab_StuffBrief, Vector3.zero, Quaternion.identity);
            Prefabs.Add(CopyItem);
            CopyItem.transform.SetParent(DisplayArea.transform);
            CopyItem.GetComponent<StuffBrief>().SBC = ListForSort[i];
            CopyItem.GetComponent<StuffBrief>().Reset();

            //copy貨品到按鈕上

            ++YSum;

        }
        // More than seven cards turns the scrollbar on.
        if (YSum > 7)
        {
            Scrollbar.SetActive(true);
        }
        else
        {
            Scrollbar.SetActive(false);
        }
    }
    /// <summary>
    /// Re-runs Reset on every existing card in its current order, without rebuilding or re-sorting
    /// the cards.
    /// </summary>
    public void ResetExist()
    {
        foreach (GameObject g in Prefabs)
        {
            g.GetComponent<StuffBrief>().Reset();
        }
    }
    void DestroyAll()
    {
        // Prefabs may be null before the first Display; the list itself is not cleared here
        // because Display replaces it.
        if (Prefabs == null) return;
        foreach (GameObject g in Prefabs)
        {
            Destroy(g);
        }
    }
}
