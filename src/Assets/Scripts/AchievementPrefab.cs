/*
 * Fills one entry of an achievement list from its ID: the icon from the Achievement component's
 * sprite list, the localized name and description from the achievement table, and a status line.
 * An earned achievement, known by its PlayerPrefs key, shows string 351. Otherwise the status
 * shows current value over target for the counter-based IDs and string 352 for all others.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementPrefab : MonoBehaviour
{
    public Image AchImage;
    public Text achname;
    public Text achdetail;
    public Text Finished; //达成情况
    public void Reset(int ID)
    {
        AchImage.sprite = AF.ach.AchIcon[ID];
        achname.text = AF.Sys.Achevement()[ID][AF.LanguageSetting];
        // Matches Achievement.ShowAchievement, which appends string 364 to the description of IDs
        // 77 to 122 on iPhone.
        if(Application.platform == RuntimePlatform.IPhonePlayer && (ID >= 77 && ID <= 122))
        {
            achdetail.text = AF.Sys.Achevement()[ID][AF.LanguageSetting + 4] + " " + AF.MC.GetString(364);
        }
        else
        {
            achdetail.text = AF.Sys.Achevement()[ID][AF.LanguageSetting + 4];
        }
        // Only the key's presence is checked, matching how Achievement.GetNewAchievement records
        // unlocks.
        if (PlayerPrefs.HasKey(AF.ach.Key + ID.ToString()))
        {
            Finished.text = AF.MC.GetString(351);
        }
        else
        {
            try
            {

                // The targets here repeat the thresholds in Achievement's counter methods and must
                // be changed together with them; for example, 33 reads "AchPullout" against 2000,
                // the same limit setMoveBack uses to unlock 33.
                switch (ID)
                {
                    // Money progress reads the current amount from AF.MC.getmoney(), not the
                    // "AchMoney" record that SetStatMoney compares; with 4000 money this reads
                    // "4000/10000".
                    case 0:
                        Finished.text = AF.MC.getmoney().ToString() + "/" + 10000.ToString();
                        break;
                    case 1:
                        Finished.text = AF.MC.getmoney().ToString() + "/" + 100000.ToString();
                        break;
                    case 2:
                        Finished.text = AF.MC.getmoney().ToString() + "/" + 1000000.ToString();
                        break;
                    case 3:
                        Finished.text = AF.MC.getmoney().ToString() + "/" + 10000000.ToString();
                        break;
                    // IDs 30 to 49 come in groups of five per counter: 30 to 34 read "AchPullout",
                    // 35 to 39 "AchAdv", 40 to 44 "AchCraft" and 45 to 49 "AchFailed".
                    case 30:
                        Finished.text = AF.ach.GetStatMoveBack().ToString() + "/" + 10.ToString();
                        break;
                    case 31:
                        Finished.text = AF.ach.GetStatMoveBack().ToString() + "/" + 100.ToString();
                        break;
                    case 32:
                        Finished.text = AF.ach.GetStatMoveBack().ToString() + "/" + 1000.ToString();
                        break;
                    case 33:
                        Finished.text = AF.ach.GetStatMoveBack().ToString() + "/" + 2000.ToString();
                        break;
                    case 34:
                        Finished.text = AF.ach.GetStatMoveBack().ToString() + "/" + 5000.ToString();
                        break;
                    case 35:
                        Finished.text = AF.ach.GetachAdv().ToString() + "/" + 10.ToString();
                        break;
                    case 36:
                        Finished.text = AF.ach.GetachAdv().ToString() + "/" + 100.ToString();
                        break;
                    case 37:
                        Finished.text = AF.ach.GetachAdv().ToString() + "/" + 1000.ToString();
                        break;
                    case 38:
                        Finished.text = AF.ach.GetachAdv().ToString() + "/" + 5000.ToString();
                        break;
                    case 39:
                        Finished.text = AF.ach.GetachAdv().ToString() + "/" + 10000.ToString();
                        break;
                    case 40:
                        Finished.text = AF.ach.GetStatCraft().ToString() + "/" + 10.ToString();
                        break;
                    case 41:
                        Finished.text = AF.ach.GetStatCraft().ToString() + "/" + 100.ToString();
                        break;
                    case 42:
                        Finished.text = AF.ach.GetStatCraft().ToString() + "/" + 1000.ToString();
                        break;
                    case 43:
                        Finished.text = AF.ach.GetStatCraft().ToString() + "/" + 5000.ToString();
                        break;
                    case 44:
                        Finished.text = AF.ach.GetStatCraft().ToString() + "/" + 10000.ToString();
                        break;
                    case 45:
                        Finished.text = AF.ach.GetAchFial().ToString() + "/" + 1.ToString();
                        break;
                    case 46:
                        Finished.text = AF.ach.GetAchFial().ToString() + "/" + 10.ToString();
                        break;
                    case 47:
                        Finished.text = AF.ach.GetAchFial().ToString() + "/" + 100.ToString();
                        break;
                    case 48:
                        Finished.text = AF.ach.GetAchFial().ToString() + "/" + 500.ToString();
                        break;
                    case 49:
                        Finished.text = AF.ach.GetAchFial().ToString() + "/" + 1000.ToString();
                        break;
                    // The three "AchPetMoney" targets, 100, 1000 and 10000, match SetStatPetMoney.
                    case 71:
                        Finished.text = AF.ach.GetStatPetMoney().ToString() + "/" + 100.ToString();
                        break;
                    case 72:
                        Finished.text = AF.ach.GetStatPetMoney().ToString() + "/" + 1000.ToString();
                        break;
                    case 73:
                        Finished.text = AF.ach.GetStatPetMoney().ToString() + "/" + 10000.ToString();
                        break;
                    // Any ID without a listed counter gets string 352.
                    default:
                        Finished.text = AF.MC.GetString(352);
                        break;
                }
            }
            catch
            {
                // Any exception while reading progress, such as from an unset AF.MC or AF.ach,
                // gives the same fallback text instead of breaking the list.
                Finished.text = AF.MC.GetString(352);
            }
        }
    }
}
