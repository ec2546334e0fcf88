/*
 * Shows the gear name for itemID in the current language in a popup.
 */
using UnityEngine;

public class ItemResultShowName : MonoBehaviour {

    public int itemID;

    public void ShowInfo()
    {
        AF.MC.ShowOverallUI(AF.MC.GetString(30), AF.Sys.Gear()[itemID][1 + AF.LanguageSetting], AF.MC.GetString(74));
    }
}
