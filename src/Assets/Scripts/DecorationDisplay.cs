/*
 * Shows the decoration choices for one slot (DecoID) as four groups of buttons, and one flat index
 * runs through the groups in order. OnEnable and every Click call Reset. Reset unlocks groups up
 * to decorationlock, paints each button as unselected, sets its "new" marker from the
 * per-decoration seen flags, then highlights the current choice. Click stores the choice, marks it
 * seen for this slot, and redraws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DecorationDisplay : MonoBehaviour
{
    public List<GameObject> Decoration0;
    public List<GameObject> Decoration1;
    public List<GameObject> Decoration2;
    public List<GameObject> Decoration3;
    List<List<GameObject>> Decos;
    public Sprite Onuse;
    public Sprite Offuse;
    public int DecoID;

    void OnEnable()
    {
        Reset();
    }

    void Reset()
    {
        // Decoration 0 gets its eight per-slot flags as all "1", so it starts without a "new"
        // marker.
        if (AF.User.user.Decorations[0] == null)
        {
            List<string> tmp = new List<string>();
            for (int i = 0; i <= 7; i++)
            {
                tmp.Add(1.ToString());
            }
            AF.User.user.Decorations[0] = tmp;
        }
        Decos = new List<List<GameObject>>();
        Decos.Add(Decoration0);
        Decos.Add(Decoration1);
        Decos.Add(Decoration2);
        Decos.Add(Decoration3);
        int _lockNumber = AF.User.user.decorationlock;
        for (int d = 0; d < Decos.Count; d++)
        {
            // Group d is shown only when decorationlock >= d, so a lock of 0 shows group 0 alone;
            // every button in a hidden group is deactivated.
            if (_lockNumber >= d)
            {
                for (int i = 0; i < Decos[d].Count; i++)
                {
                    Decos[d][i].SetActive(true);
                    Decos[d][i].GetComponent<Image>().sprite = Offuse;
                    Decos[d][i].GetComponent<Image>().color = Color.white;
                    // Flat decoration index is the sizes of all earlier groups plus i; with groups
                    // of 4, group 2 button 1 is 4 + 4 + 1 = 9.
                    int _num = 0;
                    for(int u = 0; u <= d - 1; u++)
                    {
                        _num += Decos[u].Count;
                    }
                    _num += i;
                    // No flag list means never chosen, so the marker shows; a list whose flag is
                    // not "1" leaves the marker as it was.
                    if (AF.User.user.Decorations[_num] != null)
                    {
                        if (AF.User.user.Decorations[_num][DecoID] == 1.ToString()) {
                            Decos[d][i].transform.Find("new").gameObject.SetActive(false);
                        }
                    }
                    else{
                        Decos[d][i].transform.Find("new").gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                foreach (GameObject o in Decos[d])
                {
                    o.SetActive(false);
                }
            }
        }
        int Targeted = AF.User.user.decoration[DecoID];
        int dicode = 0;
        // Converts the flat selected index back to group and position; with groups of 4, index 6
        // becomes group 1, position 2.
        while (Targeted >= Decos[dicode].Count)
        {
            Targeted -= Decos[dicode].Count;
            dicode += 1;
        }
        Decos[dicode][Targeted].GetComponent<Image>().sprite = Onuse;
        Decos[dicode][Targeted].GetComponent<Image>().color = Color.green;
        Decos[dicode][Targeted].transform.Find("new").gameObject.SetActive(false);
    }

    public void Click(int i)
    {
        AF.User.user.decoration[DecoID] = i;
        // The first pick of decoration i creates its eight per-slot flags as "0"; this slot's flag
        // is then set to "1", so the redraw hides its marker.
        if (AF.User.user.Decorations[i] == null)
        {
            List<string> tmp = new List<string>();
            for (int uu = 0; uu <= 7; uu++)
            {
                tmp.Add(0.ToString());
            }
            AF.User.user.Decorations[i] = tmp;
        }
        if (AF.User.user.Decorations[i][DecoID] == 0.ToString())
        {
            AF.User.user.Decorations[i][DecoID] = 1.ToString();
        }
        Reset();
        AF.UI_s.ResetShopBackground();
    }

}
