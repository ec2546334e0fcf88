/*
 * Shows a detail popup for enemy or gear row MyID, picking columns by LanguageSetting (with 1:
 * enemy columns 1 and 5, gear column 2); MyID -1 shows nothing.
 */
using UnityEngine;

public class ID : MonoBehaviour
{
    public int MyID;
    public bool enemy;
    public void ShowDetail()
    {
        if (MyID == -1) return;
        if (enemy)
        {
            AF.MC.ShowOverallUI(AF.Sys.Enemy()[MyID][AF.LanguageSetting], AF.Sys.Enemy()[MyID][AF.LanguageSetting + 4], AF.MC.GetString(18));
        }
        else
            AF.MC.ShowOverallUI(AF.MC.GetString(30), AF.Sys.Gear()[MyID][1+AF.LanguageSetting], AF.MC.GetString(18));
    }
}
