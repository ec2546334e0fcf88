/*
 * Unlocks achievements, queues their pop-up banners and keeps the counters that trigger them. An
 * unlocked ID is stored as a PlayerPrefs key made of Key plus the ID, and the presence of that
 * key, not its value, marks the achievement as earned. ShowAchievement shows one banner at a time
 * and parks later IDs in Waiting; AchievementWait closes a banner after three seconds, and
 * CloseAchievement then opens the next waiting ID. The counter methods add to a PlayerPrefs total
 * and call AF.MC.UnlockAchievement for every threshold reached, while the record methods keep only
 * the highest value and post it to a leaderboard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Achievement : MonoBehaviour
{
    public List<Sprite> AchIcon;
    public Image Icon;
    public Text text_name;
    public Text text_detail;

    public string Key = "ACHPE";
    /// <summary>
    /// IDs whose banner is still due because another banner was showing when they arrived.
    /// </summary>
    private List<int> Waiting = new List<int>();

    private bool showing;



    public bool GetDragonAchievement()
    {
        return PlatFormPointer.pf.CheckAchievementUnlocked(29);
    }

    /// <summary>
    /// A first unlock records the key and shows the banner. The close timer starts here only if the
    /// banner actually opened, because a queued ID gets its timer from CloseAchievement instead.
    /// Everything after this block runs on every call, repeats included.
    /// </summary>
    public void GetNewAchievement(int ID)
    {
        if (!PlayerPrefs.HasKey(Key + ID.ToString()))
        {
            PlayerPrefs.SetInt(Key + ID.ToString(), 0);

            ShowAchievement(ID);

            if (!Waiting.Contains(ID))
            {
                StartCoroutine(AchievementWait());
            }
        }
        //如果是集齐四大神器的成就

        if (ID >= 61 && ID <= 69)
        {

            // Finishing any of 61 to 64 re-checks all four keys: with 61, 62 and 63 already
            // stored, earning 64 completes the set and recursively unlocks 65.
            if (ID >= 61 && ID <= 64)
            {
                if (PlayerPrefs.HasKey(Key + 61.ToString()))
                {
                    if (PlayerPrefs.HasKey(Key + 62.ToString()))
                    {
                        if (PlayerPrefs.HasKey(Key + 63.ToString()))
                        {
                            if (PlayerPrefs.HasKey(Key + 64.ToString()))
                            {
                                GetNewAchievement(65);
                            }
                        }
                    }
                }
            }

            if (ID >= 66 && ID <= 69)
            {
                if (PlayerPrefs.HasKey(Key + 66.ToString()))
                {
                    if (PlayerPrefs.HasKey(Key + 67.ToString()))
                    {
                        if (PlayerPrefs.HasKey(Key + 68.ToString()))
                        {
                            if (PlayerPrefs.HasKey(Key + 69.ToString()))
                            {
                                GetNewAchievement(70);
                            }
                        }
                    }
                }
            }

            
        }
        // On the iosLite build the unlock is also kept in the user's data as a 131-entry flag
        // array indexed directly by ID, which is created on first use.
        if (PlatFormPointer.pf._platform == PlatFormSwitch.platform.iosLite)
        {
            if (AF.User.user.achievement == null)
            {
                AF.User.user.achievement = new bool[131];
            }

            AF.User.user.achievement[ID] = true;
        }
        // On iPhone, IDs 77 to 122 are stored and shown locally but are not reported to the
        // platform.
        if (Application.platform == RuntimePlatform.IPhonePlayer && (ID >= 77 && ID <= 122))
            return;
        PlatFormPointer.pf.UnlockAchievement(ID);

    }

    public void ShowAchievement(int ID)
    {
        // Only one banner shows at a time; later IDs wait in order of arrival.
        if (showing)
        {
            Waiting.Add(ID);
            return;
        }
        showing = true;
        Icon.sprite = AchIcon[ID];
        // Each achievement row holds the name in column LanguageSetting and the description four
        // columns later, so with LanguageSetting 2 the name is column 2 and the description is
        // column 6.
        text_name.text = AF.Sys.Achevement()[ID][AF.LanguageSetting];
        if (Application.platform == RuntimePlatform.IPhonePlayer && (ID >= 77 && ID <= 122))
        {
            text_detail.text = AF.Sys.Achevement()[ID][AF.LanguageSetting + 4] + " " + AF.MC.GetString(364);
        }
        else
        {
            text_detail.text = AF.Sys.Achevement()[ID][AF.LanguageSetting + 4];
        }
        GetComponent<Animator>().SetBool("Show", true);
    }
    IEnumerator AchievementWait()
    {
        yield return new WaitForSeconds(3);

        StartCoroutine(CloseAchievement());
    }
    /// <summary>
    /// Takes only the first waiting ID. It is removed from the list inside the loop, so the loop
    /// breaks right after instead of advancing the enumerator over a changed list. The next banner
    /// opens one second after this close.
    /// </summary>
    IEnumerator CloseAchievement()
    {
        GetComponent<Animator>().SetBool("Show", false);
        showing = false;

        foreach (int i in Waiting)
        {
            Waiting.Remove(i);
            yield return new WaitForSeconds(1);
            ShowAchievement(i);

            // After Remove the ID is normally gone from Waiting, so the next close timer starts
            // here.
            if (!Waiting.Contains(i))
            {
                StartCoroutine(AchievementWait());
            }
            break;
        }
    }

    public void SetStatCraft(int changeValue)
    {
        // A running total: changeValue is added to the stored count, so a call with 3 when 8 are
        // stored gives 11 and unlocks 40 only.
        int F = PlayerPrefs.GetInt("AchCraft") + changeValue;
        PlayerPrefs.SetInt("AchCraft", F);
        if (F >= 10)
        {
            AF.MC.UnlockAchievement(40);
        }
        if (F >= 100)
        {
            AF.MC.UnlockAchievement(41);
        }
        if (F >= 1000)
        {
            AF.MC.UnlockAchievement(42);
        }
        if (F >= 5000)
        {
            AF.MC.UnlockAchievement(43);
        }
        if (F >= 10000)
        {
            AF.MC.UnlockAchievement(44);
        }
    }

    public void SetStatPetMoney(int changeValue)
    {
        int F = PlayerPrefs.GetInt("AchPetMoney") + changeValue;
        PlayerPrefs.SetInt("AchPetMoney", F);
        if (F >= 100)
        {
            AF.MC.UnlockAchievement(71);
        }
        if (F >= 1000)
        {
            AF.MC.UnlockAchievement(72);
        }
        if (F >= 10000)
        {
            AF.MC.UnlockAchievement(73);
        }
    }

    /// <summary>
    /// Keeps the highest value seen rather than a sum. With 5000 stored, a call with 150000 stores
    /// it, unlocks 0 and 1 and posts 150000 to leaderboard "0"; a later call with 120000 changes
    /// nothing.
    /// </summary>
    public void SetStatMoney(int Value)
    {
        if (PlayerPrefs.GetInt("AchMoney") < Value)
        {
            PlayerPrefs.SetInt("AchMoney", Value);
            if (Value >= 10000)
            {

                AF.MC.UnlockAchievement(0);
            }
            if (Value >= 100000)
            {

                AF.MC.UnlockAchievement(1);
            }
            if (Value >= 1000000)
            {

                AF.MC.UnlockAchievement(2);
            }
            if (Value >= 10000000)
            {
                AF.MC.UnlockAchievement(3);
            }
            PlatFormPointer.pf.UpdateLeaderboard("0", Value);
        }


    }
    public void setMoveBack(int value)
    {

        int A = PlayerPrefs.GetInt("AchPullout") + value;
        PlayerPrefs.SetInt("AchPullout", A);
        if (A >= 10)
        {
            AF.MC.UnlockAchievement(30);
        }
        if (A >= 100)
        {
            AF.MC.UnlockAchievement(31);
        }
        if (A >= 1000)
        {
            AF.MC.UnlockAchievement(32);
        }
        if (A >= 2000)
        {
            AF.MC.UnlockAchievement(33);
        }
        if (A >= 5000)
        {
            AF.MC.UnlockAchievement(34);
        }
    }
    public void SetachAdv(int value)
    {

        int A = PlayerPrefs.GetInt("AchAdv") + value;
        PlayerPrefs.SetInt("AchAdv", A);
        if (A >= 10)
        {
            AF.MC.UnlockAchievement(35);
        }
        if (A >= 100)
        {
            AF.MC.UnlockAchievement(36);
        }
        if (A >= 1000)
        {
            AF.MC.UnlockAchievement(37);
        }
        if (A >= 5000)
        {
            AF.MC.UnlockAchievement(38);
        }
        if (A >= 10000)
        {
            AF.MC.UnlockAchievement(39);
        }
    }
    public void SetAchfail(int value)
    {

        int A = PlayerPrefs.GetInt("AchFailed") + value;
        PlayerPrefs.SetInt("AchFailed", A);
        if (A >= 1)
        {
            AF.MC.UnlockAchievement(45);
        }
        if (A >= 10)
        {
            AF.MC.UnlockAchievement(46);
        }
        if (A >= 100)
        {
            AF.MC.UnlockAchievement(47);
        }
        if (A >= 500)
        {
            AF.MC.UnlockAchievement(48);
        }
        if (A >= 1000)
        {
            AF.MC.UnlockAchievement(49);
        }
    }

    public int GetStatMoveBack()
    {
        return PlayerPrefs.GetInt("AchPullout");
    }
    public int GetStatCraft()
    {
        return PlayerPrefs.GetInt("AchCraft");
    }

    public int GetStatPetMoney()
    {
        return PlayerPrefs.GetInt("AchPetMoney");
    }
    public int GetachAdv()
    {
        return PlayerPrefs.GetInt("AchAdv");
    }

    public int GetAchFial()
    {
        return PlayerPrefs.GetInt("AchFailed");
    }

    /// <summary>
    /// Uses the same highest-value rule as SetStatMoney, for leaderboards "1", "2" and "3" in this
    /// and the next two methods; these unlock no achievements.
    /// </summary>
    public void SetDamage(int damage)
    {
        if (PlayerPrefs.GetInt("wsfDamage") < damage)
        {
            PlayerPrefs.SetInt("wsfDamage", damage);
            PlatFormPointer.pf.UpdateLeaderboard("1", damage);
        }
    }
    public void SetAtk(int value)
    {
        if (PlayerPrefs.GetInt("wsfAtk") < value)
        {
            PlayerPrefs.SetInt("wsfAtk", value);
            PlatFormPointer.pf.UpdateLeaderboard("2", value);
        }
    }
    public void SetMatk(int value)
    {

        if (PlayerPrefs.GetInt("wsfMatk") < value)
        {
            PlayerPrefs.SetInt("wsfMatk", value);
            PlatFormPointer.pf.UpdateLeaderboard("3", value);
        }
    }
}
