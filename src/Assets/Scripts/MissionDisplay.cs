/*
 * Builds the mission list for one tab. Reset destroys the entries from the previous call and
 * collects every mission index whose user flag equals 1. It keeps the missions whose row field 14
 * matches the tab's button index and spawns a prefab entry for each through Mission.Reset.
 * CheckIfMissionAvailable turns each mission's requirement cell (row field 10) into the Available
 * flag and the existing and required numbers the entry shows. Available missions are spawned
 * before locked ones. GOs holds the spawned entries so that the next Reset or Close can destroy
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MissionDisplay : MonoBehaviour
{
    public DataTable storage;
    public GameObject prefab;
    public GameObject UI_Mission;
    public GameObject Scrollbar;
    /// <summary>
    /// Entries spawned by the last Reset; null until Reset first runs.
    /// </summary>
    private List<GameObject> GOs;
    /// <summary>
    /// Tab buttons indexed by buttonID; the button of the tab being shown is the one made
    /// non-interactable.
    /// </summary>
    public List<Button> Buttons;
    /// <summary>
    /// Tab index passed to the last Reset.
    /// </summary>
    public int CurrentButtonID;

    /// <summary>
    /// Each time the panel is shown it reopens on tab 0.
    /// </summary>
    private void OnEnable()
    {
        Reset(0);
    }
    /// <summary>
    /// buttonID must be a valid index into Buttons, and it is also the value compared against field
    /// 14 of each mission row.
    /// </summary>
    public void Reset(int buttonID)
    {
        CurrentButtonID = buttonID;
        
        foreach (Button button in Buttons)
        {
            button.interactable = true;
        }
        // All buttons were re-enabled just above, so only the current tab's button stays disabled
        // and marks the selection.
        Buttons[buttonID].interactable = false;
        // On the first call GOs is still null, so the foreach throws and the empty catch lets
        // Reset carry on to build a fresh list.
        try
        {
            foreach (GameObject go in GOs)
            {
                Destroy(go);
            }

        }
        catch
        { }
        // Counts the spawned entries; it is only read at the end to decide whether the scrollbar
        // is shown.
        int count = 0;

        GOs = new List<GameObject>();
        //----------------------------------------
        Scrollbar.GetComponent<Scrollbar>().value = 1;

        //非樓層任務
        List<int> MissionIDRaw = new List<int>();
        // Every mission index flagged 1 becomes a candidate. Index 4 is replaced by 308 when
        // AF.MC.isL() is true, so the table lookups below read row 308 instead.
        for(int i = 0; i < AF.User.user.Mission.Length; i++)
        {
            if(AF.User.user.Mission[i] == 1)
            {
                if(i == 4 && AF.MC.isL())
                {
                    Debug.Log("!!");
                    MissionIDRaw.Add(308);
                }
                else
                {
                    MissionIDRaw.Add(i);
                }
                
            }
        }
        // On tab 1, once tutorial is above 50, two entries with MissionIDs -1 and -2 are placed
        // first. They bypass the row lookup and CheckIfMissionAvailable but still count toward the
        // scrollbar.
        if (buttonID == 1 && AF.User.user.tutorial > 50)
        {
            GameObject random1 = Instantiate(prefab, Vector3.zero, Quaternion.identity);
            random1.transform.SetParent(gameObject.transform);
            GOs.Add(random1);
            MissionClass mission1 = new MissionClass();
            mission1.MissionID = -1;
            random1.GetComponent<Mission>().Reset(mission1, this);
            count++;
            //----------------
            GameObject random2 = Instantiate(prefab, Vector3.zero, Quaternion.identity);
            random2.transform.SetParent(gameObject.transform);
            GOs.Add(random2);
            MissionClass mission2 = new MissionClass();
            mission2.MissionID = -2;
            random2.GetComponent<Mission>().Reset(mission2, this);
            count++;
        }
        // Two lists let available missions appear above locked ones while each group keeps the
        // order of MissionIDRaw.
        List<MissionClass> MissionAvailable = new List<MissionClass>();
        List<MissionClass> MissionLocked = new List<MissionClass>();
        foreach (int missionID in MissionIDRaw)
        {
            // Missions belonging to other tabs are ignored here; int.Parse throws if field 14 is
            // not numeric.
            if (int.Parse(AF.Sys.Mission()[missionID][14]) == buttonID)
            {
                MissionClass ms = new MissionClass();
                ms.MissionID = missionID;
                // Fills Available, displayNumber, ExistNumber and RequiredNumber before the entry
                // is built from ms.
                CheckIfMissionAvailable(ref ms);
                if (ms.Available)
                {
                    MissionAvailable.Add(ms);
                }
                else
                {
                    MissionLocked.Add(ms);
                }
            }

        }
        foreach (MissionClass mission in MissionAvailable)
        {
            GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
            go.transform.SetParent(gameObject.transform);
            GOs.Add(go);
            go.GetComponent<Mission>().Reset(mission, this);
            count++;
        }
        foreach (MissionClass mission in MissionLocked)
        {
            // In this file RequiredNumber is set to "!" only when the mission row has no field 10,
            // so such locked missions are never listed.
            if(mission.RequiredNumber == "!")
            { continue; }
            GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
            go.transform.SetParent(gameObject.transform);
            GOs.Add(go);
            go.GetComponent<Mission>().Reset(mission, this);
            count++;
        }
        //-------------------------------------------
        if (count > 1)
        {
            // The scrollbar is shown only with two or more entries; with zero or one it is hidden.
            Scrollbar.SetActive(true);
        }
        else
        {
            Scrollbar.SetActive(false);
        }
    }

    /// <summary>
    /// Expects Reset to have run first, since GOs is iterated without a null check; it hides both
    /// Mission_new and the panel after destroying the entries.
    /// </summary>
    public void Close()
    {
        foreach (GameObject go in GOs)
        {
            Destroy(go);
        }
        AF.UI_s.Mission_new.SetActive(false);
        UI_Mission.SetActive(false);
    }

    /// <summary>
    /// Reads field 10 of the mission row as '@'-separated tokens. The first character of the first
    /// token picks the check, and the leading character of each token is dropped before int.Parse.
    /// Available starts true and each branch may change it. A first letter that matches no branch
    /// leaves the mission available with the display fields untouched.
    /// </summary>
    public void CheckIfMissionAvailable(ref MissionClass MC)
    {
        List<string> work = AF.Sys.ReadLineNew(MC.MissionID, AF.Sys.Mission());
        //current number-----------
        MC.Available = true;
        string NeedStuffStr = null;
        // A row with fewer than 11 fields makes the index throw. The mission is then locked with
        // RequiredNumber "!", which Reset uses to hide it.
        try
        {
            NeedStuffStr = work[10];
        }
        catch
        {
            MC.Available = false;
            MC.RequiredNumber = "!";
            return;
        }
        string[] NeedStuffStr1 = NeedStuffStr.Split('@');
        // The first token must be non-empty, since its first character decides which branch runs.
        char[] NeedStuffStr2 = NeedStuffStr1[0].ToCharArray();
        // In a 'Z' check the number after Z selects a case and no count is shown. Available starts
        // false and each case sets it true only when its condition holds, so unknown numbers stay
        // locked.
        if (NeedStuffStr2[0] == 'Z')
        {
            //檢查異常
            int StrCheckID = int.Parse(NeedStuffStr1[0].Remove(0,1));
            MC.displayNumber = false;
            MC.Available = false;
            switch (StrCheckID)
            {
                case 0:
                    MC.Available = true;//可忽略任務狀態。
                    break;
                // "Z1" unlocks when any one of the three listed mission entries has state 2.
                case 1:
                    if(AF.User.user.Mission[182] == 2)
                    {
                        MC.Available = true;
                    }
                    if (AF.User.user.Mission[205] == 2)
                    {
                        MC.Available = true;
                    }
                    if (AF.User.user.Mission[214] == 2)
                    {
                        MC.Available = true;
                    }
                    break;
                // Needs ShopItem slot 0 to exist with neither of its first two fields equal to
                // "0".
                case 2:
                    if (AF.User.user.ShopItem[0] != null)
                    {
                        if(AF.User.user.ShopItem[0][0] != 0.ToString() && AF.User.user.ShopItem[0][1] != 0.ToString())
                        {
                            MC.Available = true;
                        }
                        
                    }
                    break;
                case 3:
                    // Any value of 0 or more unlocks.
                    if(AF.User.user.bossskills[4] >= 0)
                    {
                        MC.Available = true;
                    }
                    break;
                case 4:
                    // Unlocks when this CraftList field is anything but "0".
                    if(AF.User.user.CraftList[10][12] != 0.ToString())
                    {
                        MC.Available = true;
                    }
                    break;
                case 5:
                    // Scans the first four shop slots. Null slots and "0" are skipped before
                    // parsing, and one slot whose field 1 parses to 2 or more is enough.
                    for(int i = 0;i < 4; i++)
                    {
                        
                        if (AF.User.user.ShopItem[i] != null)
                        {
                            if(AF.User.user.ShopItem[i][1] != 0.ToString())
                            {
                                if(int.Parse(AF.User.user.ShopItem[i][1]) >= 2)
                                {
                                    MC.Available = true;
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        else if (NeedStuffStr2[0] == 'C')
        {
            //金錢
            int needCoin = int.Parse(NeedStuffStr1[0].Remove(0,1));
            // A 'C' check compares money with the number after C. For example "C500" with 300
            // money gives Available false and displays 300 against 500.
            if (AF.MC.getmoney() < needCoin)
            {
                MC.Available = false;
            }
            MC.displayNumber = true;
            MC.ExistNumber = AF.MC.getmoney().ToString();
            MC.RequiredNumber = needCoin.ToString();
        }
        else if (NeedStuffStr2[0] == 'G')
        {
            //素材
            int MaterialType = int.Parse(NeedStuffStr1[0].Remove(0, 1));
            // A 'G' check needs two tokens: the material index follows G, and the count is in the
            // second token after its first character. For example "G2@N10" checks Material[2] >=
            // 10.
            int requiredNumber = int.Parse(NeedStuffStr1[1].Remove(0, 1));
            int NowMaterial = AF.User.user.Material[MaterialType];
            if (NowMaterial < requiredNumber)
            {
                MC.Available = false;
            }
            MC.displayNumber = true;
            MC.ExistNumber = NowMaterial.ToString();
            MC.RequiredNumber = requiredNumber.ToString();
        }
        else if (NeedStuffStr2[0] == 'W')
        {
            //武器
            int StuffType = int.Parse(NeedStuffStr1[0].Remove(0, 1));
            int requiredNumber = int.Parse(NeedStuffStr1[1].Remove(0, 1));
            int now = 0;
            for (int i = 0; i < AF.User.user.Storage.Count; i++)
            {
                if (int.Parse(AF.User.user.Storage[i][0]) == StuffType)
                {
                    if (NeedStuffStr1.Length == 2)//只有種類沒有其他條件
                    {
                        now++;
                    }
                    else
                    {
                        // An entry counts only if it passes every extra token; one failure clears
                        // thisOne for the rest of the loop.
                        bool thisOne = true;
                        //檢查額外的數值要求-------------------------------------
                        for (int j = 2;j < NeedStuffStr1.Length;j++)
                        {
                            char[] NeedStuffStr3 = NeedStuffStr1[j].ToCharArray();
                            if (NeedStuffStr3[0] == 'M')//mix
                            {
                                int mixAmount = int.Parse(NeedStuffStr1[j].Remove(0, 1));
                                if (int.Parse(AF.User.user.Storage[i][5]) != mixAmount)
                                {
                                    thisOne = false;
                                }
                            }
                            else if (NeedStuffStr3[0] == 'A')//加法
                            {
                                int addAmount = int.Parse(NeedStuffStr1[j].Remove(0, 1));
                                if (int.Parse(AF.User.user.Storage[i][4]) < addAmount)
                                {
                                    thisOne = false;
                                }
                            }
                            else if(NeedStuffStr3[0] == 'I')
                            {
                                int magicAmount = int.Parse(NeedStuffStr1[j].Remove(0, 1));
                                if (int.Parse(AF.User.user.Storage[i][7]) < magicAmount)
                                {
                                    thisOne = false;
                                }
                            }
                        }
                        if (thisOne)
                        {
                            now++;
                        }
                    }

                }
            }
            // The matched count is shown against the requirement whether or not it is met.
            if (now < requiredNumber)
            {
                MC.Available = false;
            }
            MC.displayNumber = true;
            MC.ExistNumber = now.ToString();
            MC.RequiredNumber = requiredNumber.ToString();
        }
        else if(NeedStuffStr2[0] == 'K')
        {
            //敵人
            int EnemyType = int.Parse(NeedStuffStr1[0].Remove(0, 1));
            int requiredNumber = int.Parse(NeedStuffStr1[1].Remove(0, 1));
            // A 'K' check needs three tokens: enemy type, required count and a field selector. A
            // selector of 99 sums every field of the row from index 1, and any other value reads
            // that single field.
            int enemysubType = int.Parse(NeedStuffStr1[2].Remove(0, 1));
            int now = 0;
            // With no EnemyAvailable entry for the type, Available is cleared and now stays 0.
            if(enemysubType == 99)
            {
                if (AF.User.user.EnemyAvailable[EnemyType] == null)
                {
                    MC.Available = false;
                }
                else
                {
                    // Types 78 and 178 read only their own row. Other types also add the row 100
                    // above or below them: type 12 sums rows 12 and 112, type 112 sums 112 and 12,
                    // and type 100 pairs with 200.
                    switch (EnemyType)
                    {
                        case 78:
                        case 178://鬼
                            if (AF.User.user.StuffEnemy[EnemyType] != null)
                            {
                                List<string> EnemyData = AF.User.user.StuffEnemy[EnemyType];
                                for (int i = 1; i < EnemyData.Count; i++)
                                {
                                    now += int.Parse(EnemyData[i]);
                                }
                            }
                            break;
                        default:
                            if (EnemyType > 100)
                            {
                                if (AF.User.user.StuffEnemy[EnemyType] != null)
                                {
                                    List<string> EnemyData = AF.User.user.StuffEnemy[EnemyType];
                                    for (int i = 1; i < EnemyData.Count; i++)
                                    {
                                        now += int.Parse(EnemyData[i]);
                                    }
                                }
                                if (AF.User.user.StuffEnemy[EnemyType - 100] != null)
                                {
                                    List<string> EnemyData = AF.User.user.StuffEnemy[EnemyType - 100];
                                    for (int i = 1; i < EnemyData.Count; i++)
                                    {
                                        now += int.Parse(EnemyData[i]);
                                    }
                                }
                            }
                            else
                            {
                                if (AF.User.user.StuffEnemy[EnemyType] != null)
                                {
                                    List<string> EnemyData = AF.User.user.StuffEnemy[EnemyType];
                                    for (int i = 1; i < EnemyData.Count; i++)
                                    {
                                        now += int.Parse(EnemyData[i]);
                                    }
                                }
                                if (AF.User.user.StuffEnemy[EnemyType + 100] != null)
                                {
                                    List<string> EnemyData = AF.User.user.StuffEnemy[EnemyType + 100];
                                    for (int i = 1; i < EnemyData.Count; i++)
                                    {
                                        now += int.Parse(EnemyData[i]);
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            else
            {
                // Uses the same row pairing as above but adds only the selected field of each row,
                // and this path does not check EnemyAvailable.
                switch (EnemyType)
                {
                    case 78:
                    case 178:
                        if (AF.User.user.StuffEnemy[EnemyType] != null)
                        {
                            now += int.Parse(AF.User.user.StuffEnemy[EnemyType][enemysubType]);
                        }
                        break;
                    default:
                        if (EnemyType > 100)
                        {
                            if (AF.User.user.StuffEnemy[EnemyType] != null)
                            {
                                now += int.Parse(AF.User.user.StuffEnemy[EnemyType][enemysubType]);
                            }
                            if (AF.User.user.StuffEnemy[EnemyType - 100] != null)
                            {
                                now += int.Parse(AF.User.user.StuffEnemy[EnemyType - 100][enemysubType]);
                            }
                        }
                        else
                        {
                            if (AF.User.user.StuffEnemy[EnemyType] != null)
                            {
                                now += int.Parse(AF.User.user.StuffEnemy[EnemyType][enemysubType]);
                            }
                            if (AF.User.user.StuffEnemy[EnemyType + 100] != null)
                            {
                                now += int.Parse(AF.User.user.StuffEnemy[EnemyType + 100][enemysubType]);
                            }
                        }
                        break;
                }
            }
            // Available is only ever lowered here, so a type cleared for lacking an EnemyAvailable
            // entry stays locked even when now meets the requirement.
            if (now < requiredNumber)
            {
                MC.Available = false;
            }
            MC.displayNumber = true;
            MC.ExistNumber = now.ToString();
            MC.RequiredNumber = requiredNumber.ToString();
        }
        else if (NeedStuffStr2[0] == 'S')
        {
            //技能
            int skillID = int.Parse(NeedStuffStr1[0].Remove(0, 1));
            // An 'S' check reads StuffSkill[skillID][staffID], and only the exact value 999 makes
            // it available. A missing row leaves now at 0.
            int staffID = int.Parse(NeedStuffStr1[1].Remove(0, 1));
            int now = 0;
            if(AF.User.user.StuffSkill[skillID] != null)
            {
                now = int.Parse(AF.User.user.StuffSkill[skillID][staffID]);
                if (now == 999)
                {
                    MC.Available = true;
                }
                else
                {
                    MC.Available = false;
                }
            }
            else
            {
                MC.Available = false;
            }
            int maxExp = int.Parse(AF.Sys.Skill()[skillID][8]);
            // At 999 both displayed numbers are the maximum from field 8 of the skill row, so
            // maxExp 500 shows 500 against 500. Otherwise the stored value is shown against that
            // maximum.
            if(now == 999)
            {
                MC.displayNumber = true;
                MC.ExistNumber = maxExp.ToString();
                MC.RequiredNumber = maxExp.ToString();
                return;
            }
            MC.displayNumber = true;
            MC.ExistNumber = now.ToString();
            MC.RequiredNumber = maxExp.ToString();
        }
    }

    /// <summary>
    /// Hides Mission_new whenever the panel is disabled; any exception from that call is ignored so
    /// disabling always completes.
    /// </summary>
    private void OnDisable()
    {
        try
        {
            AF.UI_s.Mission_new.SetActive(false);
        }
        catch { }
    }
}
