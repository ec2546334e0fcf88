/*
 * Fills one material slot from an item ID; ID 0 still sets sprite GearList[0] but blanks both
 * texts, while other IDs show the localized gear name and owned count.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialPrefab : MonoBehaviour
{
    public Image material;
    public Text name, number;

    public void Reset(int id)
    {
        material.sprite = AF.item.GearList[id];
        if(id == 0)
        {
            name.text = "";number.text = ""; return;
        }
        name.text = AF.Sys.Gear()[id][1+AF.LanguageSetting];
        number.text = AF.User.user.Material[id].ToString();
    }
}
