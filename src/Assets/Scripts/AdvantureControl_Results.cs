/*
 * Handles the closing stages of an adventure run, once the run has started: drop rolls from trees,
 * mines and chests, food effects on the staff member, spawning item icons, status overlays,
 * retreat, success or failure screens, enemy achievements and teardown. Drop rolls go to
 * AdditemIntoInventory, which adds the ids to Inventory and shows their icons and names through
 * ShowText. ShowText writes to the same per-slot info label (UA.Info[itemID]) for every message,
 * so coroutines that yield it display their messages one after another. Success and Failed leave
 * the slot ready for its next action. close removes every spawned object and resets the shared
 * slot UI, so it must run before the slot is reused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class AdvantureControl : MonoBehaviour
{
    Vector3 StaffPosition_origin = new Vector3(-64, -64, 0);
    Vector3 StaffPosition_normal = new Vector3(64, -64, 0);

    float movespeed = 0.5f;

    /// <summary>
    /// Rolls `amount` drops for "tree", "mine" or "chest" and adds them to the inventory. Each kind
    /// has its own three assist items: the first raises the count from 3 to 4, the second to 5, and
    /// the third adds 25 to the two better tiers instead. An unknown kind rolls nothing, but
    /// AdditemIntoInventory still shows the staff name prefix.
    /// </summary>
    void PutTreeMineChestIntoInventory(string item)
    {
        List<int> iID = new List<int>();
        int amount = 3;
        switch (item)
        {
            case "tree":
                // The list constructor copies the shared rate table, so the +25 bonus below
                // changes only this call's copy.
                List<int> tree_drop = new List<int>(AF.TreeDropRate);
                if (assistItem == 740) amount = 4;
                else if (assistItem == 741) amount = 5;
                else if (assistItem == 742)
                {
                    tree_drop[1] += 25;
                    tree_drop[2] += 25;
                }

                for (int i = 0; i < amount; i++)
                {
                    int r_num = UnityEngine.Random.Range(0, 100);
                    // Tiers are nested thresholds on a roll of 0–99, scaled by Attribute[4] / 500
                    // + 1 (a value of 0 keeps the factor at 1, and 500 makes it 2). With rates
                    // [2]=10, [1]=30 and factor 1, rolls 0–9 give the best tier, 10–39 the middle
                    // tier and 40–99 the base tier.
                    if (r_num < tree_drop[2] * (CurrentStaff.Attribute[4] / 500 + 1))
                    {
                        iID.Add(int.Parse(AdvantureData[12]));
                        // Drop counters are stored as strings, so each one is parsed, incremented
                        // and written back. The counter index is always the AdvantureData index
                        // minus 9: data 10–12 use counters 1–3, and data 13–15 use counters 4–6.
                        AF.User.user.Advanture[AdvID][3] = ((int.Parse(AF.User.user.Advanture[AdvID][3])) + 1).ToString();
                    }
                    else if (r_num < ((tree_drop[2] + tree_drop[1]) * (CurrentStaff.Attribute[4] / 500 + 1)))
                    {
                        iID.Add(int.Parse(AdvantureData[11]));
                        AF.User.user.Advanture[AdvID][2] = ((int.Parse(AF.User.user.Advanture[AdvID][2])) + 1).ToString();
                    }
                    else
                    {
                        iID.Add(int.Parse(AdvantureData[10]));
                        AF.User.user.Advanture[AdvID][1] = ((int.Parse(AF.User.user.Advanture[AdvID][1])) + 1).ToString();
                    }
                }
                break;
            case "mine":
                List<int> mine_drop = new List<int>(AF.MineDropRate);
                if (assistItem == 737) amount = 4;
                else if (assistItem == 738) amount = 5;
                else if (assistItem == 739)
                {
                    mine_drop[1] += 25;
                    mine_drop[2] += 25;
                }

                for (int i = 0; i < amount; i++)
                {
                    int r_num = UnityEngine.Random.Range(0, 100);
                    if (r_num < mine_drop[2] * (CurrentStaff.Attribute[4] / 500 + 1))
                    {
                        iID.Add(int.Parse(AdvantureData[15]));
                        AF.User.user.Advanture[AdvID][6] = ((int.Parse(AF.User.user.Advanture[AdvID][6])) + 1).ToString();
                    }
                    else if (r_num < ((mine_drop[2] + mine_drop[1]) * (CurrentStaff.Attribute[4] / 500 + 1)))
                    {
                        iID.Add(int.Parse(AdvantureData[14]));
                        AF.User.user.Advanture[AdvID][5] = ((int.Parse(AF.User.user.Advanture[AdvID][5])) + 1).ToString();
                    }
                    else
                    {
                        iID.Add(int.Parse(AdvantureData[13]));
                        AF.User.user.Advanture[AdvID][4] = ((int.Parse(AF.User.user.Advanture[AdvID][4])) + 1).ToString();
                    }
                }
                break;
            case "chest":
                List<int> chest_drop = new List<int>(AF.ChestDropRate);
                if (assistItem == 743) amount = 4;
                else if (assistItem == 744) amount = 5;
                else if (assistItem == 745)
                {
                    chest_drop[1] += 25;
                    chest_drop[2] += 25;
                }

                for (int i = 0; i < amount; i++)
                {
                    int r_num = UnityEngine.Random.Range(0, 100);
                    if (r_num < chest_drop[2] * (CurrentStaff.Attribute[4] / 500 + 1))
                    {
                        // Chest tiers pick a random slot inside a band: Range(13, 15) gives 13 or
                        // 14, which reads AdvantureData[22] or [23]. The middle band is 10–12
                        // (data 19–21) and the base band is 7–9 (data 16–18).
                        int num = UnityEngine.Random.Range(13, 15);
                        iID.Add(int.Parse(AdvantureData[9 + num]));
                        AF.User.user.Advanture[AdvID][num] = ((int.Parse(AF.User.user.Advanture[AdvID][num])) + 1).ToString();
                    }
                    else if (r_num < ((chest_drop[2] + chest_drop[1]) * (CurrentStaff.Attribute[4] / 500 + 1)))
                    {
                        int num = UnityEngine.Random.Range(10, 13);
                        iID.Add(int.Parse(AdvantureData[9 + num]));
                        AF.User.user.Advanture[AdvID][num] = ((int.Parse(AF.User.user.Advanture[AdvID][num])) + 1).ToString();
                    }
                    else
                    {
                        int num = UnityEngine.Random.Range(7, 10);
                        iID.Add(int.Parse(AdvantureData[9 + num]));
                        AF.User.user.Advanture[AdvID][num] = ((int.Parse(AF.User.user.Advanture[AdvID][num])) + 1).ToString();
                    }
                }
                break;
        }
        AdditemIntoInventory(iID);
    }

    /// <summary>
    /// Applies a random food status to CurrentStaff and narrates each step through yielded ShowText
    /// calls. It reads the food name from the FoodID component on GOs[position], so that object
    /// must be the food being eaten.
    /// </summary>
    IEnumerator PutFoodAffectToStaff()
    {
        int p_0 = 5;
        int p_1 = 5;
        // The weights 5 and 5 give the 0–11 band a 5/10 chance. StaffID 2 lowers this to 2/7.
        // Skill 264 is checked afterwards and overrides the ID rule, setting the weight to 0 so
        // the 12–22 band is always chosen.
        if (CurrentStaff.StaffID == 2)
            p_1 = 2; //黑水
        if (CurrentStaff.skills.Contains(264))
            p_1 = 0; //巴森

        int r = UnityEngine.Random.Range(0, p_0 + p_1);
        int ExtraStatu;
        if (r < p_0)
            ExtraStatu = UnityEngine.Random.Range(12, 23);
        else
        {
            ExtraStatu = UnityEngine.Random.Range(0, 12);
            // Statuses 1 and 3 are rerolled, so this band only yields 0, 2 and 4–11.
            while (ExtraStatu == 1 || ExtraStatu == 3)
                ExtraStatu = UnityEngine.Random.Range(0, 12);
        }
              
        if (ExtraStatu < 12)
        {
            yield return StartCoroutine(ShowText(AF.Sys.Food()[GOs[position].GetComponent<FoodID>().ID][AF.LanguageSetting] + AF.MC.GetString(99)));
            // Skill 263 skips the status entirely in this band; the staff member only gets the
            // message.
            if (CurrentStaff.skills.Contains(263))
            {
                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(101)));
            }
            else
            {
                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(100)));
                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(141) + AF.Sys.Status()[ExtraStatu][AF.LanguageSetting] + AF.MC.GetString(142)));
                int amount = UnityEngine.Random.Range(2, 5);
                // Status 7 always lasts 10; other statuses get 2–4, since Range's upper bound is
                // exclusive.
                if (ExtraStatu == 7) amount = 10;
                // CurrentStaff is passed by ref, so the callee may replace it. A false result
                // shows message 107 with the status name.
                if (!AF.RS.PutStatusIntoStuffClass(ref CurrentStaff, ExtraStatu, amount))
                {
                    yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(107) + AF.Sys.Status()[ExtraStatu][AF.LanguageSetting]));
                }
            }
        }
        else
        {
            yield return StartCoroutine(ShowText(AF.Sys.Food()[GOs[position].GetComponent<FoodID>().ID][AF.LanguageSetting] + AF.MC.GetString(103)));
            yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(104)));
            yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(141) + AF.Sys.Status()[ExtraStatu][AF.LanguageSetting] + AF.MC.GetString(142)));
            if (!AF.RS.PutStatusIntoStuffClass(ref CurrentStaff, ExtraStatu, UnityEngine.Random.Range(2, 5)))
            {
                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(107) + AF.Sys.Status()[ExtraStatu][AF.LanguageSetting]));
            }
        }
    }

    /// <summary>
    /// Adds each id to Inventory and spawns its icon, then shows a single message listing every
    /// item's name.
    /// </summary>
    void AdditemIntoInventory(List<int> iID)
    {
        string text = CurrentStaff.Name + AF.MC.GetString(141);
        foreach (int id in iID)
        {
            // The offset is taken before Add, so each icon sits 16 units to the right of the
            // previous one: the first at 0, the second at 16, and so on.
            Vector3 offset = new Vector3(16 * Inventory.Count, 0, 0);
            Inventory.Add(id);
            // The icon spawns 100 units to the right of its slot. After parenting, its local
            // position is read and the icon is told to move 100 units left, back to its slot.
            GameObject icon = Instantiate(Item_prefab, UA.ItemLocator[itemID].transform.position + offset + new Vector3(100, 0, 0), Quaternion.identity);
            icon.transform.parent = UA.AdvantureBase[itemID].transform;
            icon.GetComponent<SpriteRenderer>().sprite = AF.item.GearList[id];

            Vector3 posi = icon.transform.localPosition;

            icon.GetComponent<Self_localLerp>().act(posi, posi - new Vector3(100, 0, 0), 1);

            ItemDisplay.Add(icon);

            // Gear names start at column 1, so the language setting is offset by one here.
            text += AF.Sys.Gear()[id][1 + AF.LanguageSetting] + " ";
        }
        StartCoroutine(ShowText(text));
    }

    /// <summary>
    /// Resets the six encounter rate fields to their base values.
    /// </summary>
    void RestoreRates()
    {
        enemyrate = 10;
        minerate = 10;
        treerate = 10;
        chestrate = 1;
        mimicorate = 1;
        foodrate = 2;
    }
    /// <summary>
    /// Sets the slot's info text at once and then waits 0.8 s. Only callers that yield this
    /// coroutine wait for the delay; the others get the text and carry on.
    /// </summary>
    IEnumerator ShowText(string text)
    {
        UA.Info[itemID].text = text;
        yield return new WaitForSeconds(0.8f);
    }

    /// <summary>
    /// Instantiates the status overlay, parents it to Staff, and then sets localPosition so the
    /// 40-unit lift is in Staff's local space. The result is kept in MyStaffStatus so close can
    /// destroy it.
    /// </summary>
    void CreateStuffStatusPrefab()
    {
        MyStaffStatus = Instantiate(AF.item.Status_prefab, Staff.transform.position + new Vector3(0, 40), Quaternion.identity);
        MyStaffStatus.transform.parent = Staff.transform;
        MyStaffStatus.transform.localPosition = new Vector3(0, 40, 0);
        MyStaffStatus.GetComponent<Self_showstatus>().Act(CurrentStaff);
    }

    /// <summary>
    /// Builds the same overlay for any StaffClass under Parent. The object is not stored, so it is
    /// removed when its parent is destroyed.
    /// </summary>
    void CreateEnemyStatusPrefab(StaffClass SC, GameObject Parent)
    {
        GameObject Prefab = Instantiate(AF.item.Status_prefab, Parent.transform.position + new Vector3(0, 40), Quaternion.identity);
        Prefab.transform.parent = Parent.transform;
        Prefab.transform.localPosition = new Vector3(0, 40, 0);
        Prefab.GetComponent<Self_showstatus>().Act(SC);
    }

    /// <summary>
    /// Retreat sequence: it records the achievement, turns the staff left and hides the HP bar. It
    /// sets movebackStaff for about 1.8 s (message delay plus one second), then clears all movement
    /// flags and enables the slot's action again.
    /// </summary>
    IEnumerator MoveBackCoroutine()
    {
        CheckMoveBackAchievement();

        characterAnimator.Animate_start(1, "left");
        UA.HPbar0[itemID].transform.parent.gameObject.SetActive(false);
        stuff_move = 0;
        movebackStaff = true;
        yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(175)));
        yield return new WaitForSeconds(1);
        movebackStaff = false;
        moveStaff = false;
        moveOthers = false;
        UA.actAvailable[itemID] = true;
    }

    /// <summary>
    /// Tears down the current run and increments the run counter at index 0. StopAllCoroutines
    /// cancels pending ShowText waits and any AutoDelay started by Success or Failed.
    /// </summary>
    public void close()
    {
        UA.WinsLight[itemID].SetActive(false);
        UA.LoseLight[itemID].SetActive(false);
        AF.User.user.Advanture[AdvID][0] = (int.Parse(AF.User.user.Advanture[AdvID][0]) + 1).ToString();
        foreach (GameObject obj in Prefabs)
            Destroy(obj);

        Destroy(MyStaffStatus);
        Destroy(Partical);

        foreach (GameObject obj in GOs)
            Destroy(obj);

        moveOthers = false;
        moveStaff = false;

        foreach (GameObject obj in ItemDisplay)
            Destroy(obj);

        UA.HPbar0[itemID].transform.parent.gameObject.SetActive(false);
        UA.HPbar1[itemID].transform.parent.gameObject.SetActive(false);
        StopAllCoroutines();

        // Puts the background locator back at its stored offset relative to the slot's base.
        UA.BGsLocator[itemID].transform.position = BGposition + UA.AdvantureBase[itemID].transform.position;
        foreach (GameObject obj in BGs)
        {
            // Any exception from Close, such as a missing BGself_change component, is swallowed so
            // the object is still destroyed.
            try
            {
                obj.GetComponent<BGself_change>().Close();
            }
            catch { }
            Destroy(obj);
        }
        GetComponent<CraftControl>().craft_rate = 0;
        UA.boss[itemID] = 0;
        AF.AC.ResetAdvantureAudio();

        GetComponent<CraftControl>().bar.SetActive(false);
        GetComponent<CraftControl>().bar1.SetActive(false);
        GetComponent<CraftControl>().AdvSuccess.SetActive(false);
        GetComponent<CraftControl>().AdvFailed.SetActive(false);

        // Clears column 11 of this item's shop entry if it is not already "0".
        if (AF.User.user.ShopItem[GetComponent<CraftControl>().ItemID][11] != 0.ToString())
        {
            AF.User.user.ShopItem[GetComponent<CraftControl>().ItemID][11] = 0.ToString();
        }
    }

    /// <summary>
    /// Shows the success state, sets craft_rate to 1 and enables the slot's action again. It does
    /// not call StopAllCoroutines, so earlier coroutines keep running.
    /// </summary>
    public void Success()
    {
        UA.WinsLight[itemID].SetActive(true);
        StartCoroutine(ShowText(AF.MC.GetString(116)));//成功
        characterAnimator.Animate_start(1, "laugh");
        UA.Mission_text[itemID].gameObject.SetActive(true);
        UA.Mission_text[itemID].text = AF.MC.GetString(116);
        UA.Mission_text[itemID].GetComponent<Outline>().effectColor = Color.green;
        UA.Mission_text[itemID].GetComponent<MissionFianal>().Reset();
        UA.Button_text[itemID].text = AF.MC.GetString(118);
        UA.actAvailable[itemID] = true;
        GetComponent<CraftControl>().craft_rate = 1;
        AF.MC.RenewInfoColor(CurrentStaff.PlainName + AF.MC.GetString(273), Color.red);

        GetComponent<CraftControl>().bar.SetActive(false);
        GetComponent<CraftControl>().bar1.SetActive(false);
        GetComponent<CraftControl>().AdvSuccess.SetActive(true);

        // In auto mode, the next cycle is flagged after AutoDelay, but only while the slot's auto
        // code still matches this adventure.
        if (AF.MC.AdvantureAuto && UA.AutoCode[itemID] == AdvID) //自動派遣循環
        {
            StartCoroutine(AutoDelay());
        }
    }

    /// <summary>
    /// Shows the failure state. Skill 266 gives 10 JP as a consolation.
    /// </summary>
    public void Failed()
    {
        UA.LoseLight[itemID].SetActive(true);
        Staff.GetComponent<SpriteOutline>().enabled = false;
        StartCoroutine(ShowText(AF.MC.GetString(117))); //FAILED
        if (CurrentStaff.skills.Contains(266))
        {
            JP += 10;
            StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(120))); //JP向上
        }

        characterAnimator.Animate_start(1, "bad");
        UA.Mission_text[itemID].gameObject.SetActive(true);
        UA.Mission_text[itemID].text = AF.MC.GetString(117);
        UA.Mission_text[itemID].GetComponent<Outline>().effectColor = Color.red;
        UA.Mission_text[itemID].GetComponent<MissionFianal>().Reset();
        UA.Button_text[itemID].text = AF.MC.GetString(119);
        // Each ShowText above has already set its text, because a coroutine runs up to its first
        // yield when started. Stopping them here only cancels their waits, so with skill 266
        // message 120 replaces 117. AutoDelay is started after this line, so it is not cancelled.
        StopAllCoroutines();
        UA.win[itemID] = false;
        UA.actAvailable[itemID] = true;
        GetComponent<CraftControl>().craft_rate = 1;
        AF.MC.RenewInfoColor(CurrentStaff.PlainName + AF.MC.GetString(272), Color.red);

        GetComponent<CraftControl>().bar.SetActive(false);
        GetComponent<CraftControl>().bar1.SetActive(false);
        GetComponent<CraftControl>().AdvFailed.SetActive(true);

        if (AF.MC.AdvantureAuto && UA.AutoCode[itemID] == AdvID) //自動派遣循環
        {
            StartCoroutine(AutoDelay());
        }
    }

    /// <summary>
    /// Hides both progress bars and both result banners without touching any other state.
    /// </summary>
    public void SetAllbarsFalse()
    {
        GetComponent<CraftControl>().bar.SetActive(false);
        GetComponent<CraftControl>().bar1.SetActive(false);
        GetComponent<CraftControl>().AdvFailed.SetActive(false);
        GetComponent<CraftControl>().AdvSuccess.SetActive(false);
    }

    /// <summary>
    /// Maps enemy ids to achievement ids. Ids 101–199, except 178, are reduced by 100 so a variant
    /// counts as its base enemy: 118 becomes 18 and unlocks achievement 12. Id 100 and ids of 200
    /// and above are left as they are. Ids with no case unlock nothing.
    /// </summary>
    void CheckEnemyAchievement(int EnemyID)
    {
        if (EnemyID > 100 && EnemyID != 178 && EnemyID < 200)
            EnemyID -= 100;
        switch (EnemyID)
        {
            case 7:
                AF.MC.UnlockAchievement(10);
                break;
            case 8:
                AF.MC.UnlockAchievement(11);
                break;
            case 18:
                AF.MC.UnlockAchievement(12);
                break;
            case 25:
                AF.MC.UnlockAchievement(13);
                break;
            case 32:
                AF.MC.UnlockAchievement(14);
                break;
            case 39:
                AF.MC.UnlockAchievement(15);
                break;
            case 52:
                AF.MC.UnlockAchievement(16);
                break;
            case 65:
                AF.MC.UnlockAchievement(17);
                break;
            case 21:
                AF.MC.UnlockAchievement(18);
                break;
            case 28:
                AF.MC.UnlockAchievement(19);
                break;
            case 35:
                AF.MC.UnlockAchievement(20);
                break;
            case 42:
                AF.MC.UnlockAchievement(21);
                break;
            case 59:
                AF.MC.UnlockAchievement(22);
                break;
            case 71:
                AF.MC.UnlockAchievement(23);
                break;
            case 73:
                AF.MC.UnlockAchievement(24);
                break;
            case 72:
                AF.MC.UnlockAchievement(25);
                break;
            case 60:
                AF.MC.UnlockAchievement(26);
                break;
            case 77:
                AF.MC.UnlockAchievement(27);
                break;
            case 78:
                AF.MC.UnlockAchievement(28);
                break;
            case 178:
                AF.MC.UnlockAchievement(29);
                break;
            case 214:
                AF.MC.UnlockAchievement(123);
                break;
            case 221:
                AF.MC.UnlockAchievement(124);
                break;
            case 228:
                AF.MC.UnlockAchievement(125);
                break;
            case 235:
                AF.MC.UnlockAchievement(126);
                break;
            case 242:
                AF.MC.UnlockAchievement(127);
                break;
            case 259:
                AF.MC.UnlockAchievement(128);
                break;
            case 272:
                AF.MC.UnlockAchievement(129);
                break;
            case 277:
                AF.MC.UnlockAchievement(130);
                break;
        }
    }

    void CheckMoveBackAchievement()
    {
        AF.ach.setMoveBack(1);
    }

    void CheckAdvAchievement()
    {
        AF.ach.SetachAdv(1);
    }

    /// <summary>
    /// Waits 3 s and then raises AutoEnd for this slot so the adventure UI can start the next
    /// automatic run. close or Failed's StopAllCoroutines cancels it if either runs before the 3 s
    /// are up.
    /// </summary>
    IEnumerator AutoDelay()
    {
        yield return new WaitForSeconds(3);
        AF.UI_s.Adv_UI.GetComponent<UI_advanture>().AutoEnd[itemID] = true;
    }
}
