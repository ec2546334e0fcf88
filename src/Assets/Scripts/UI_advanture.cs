/*
 * Runs four adventure slots. Update watches per-slot flags and handles one finished slot per
 * frame: it either opens the shared result panel or, in auto mode, applies the result directly
 * through ResetAdvantureResult. ResetAdvantureResult turns the run's JP into attribute EXP through
 * the staff member's equipped gear, grants or trims the loot, advances skill progress and may
 * unlock the next adventure. It then clears the slot, charges the cost and starts the same
 * adventure again. OnEnable sizes the four rows to the screen and starts a hint loop that repeats
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_advanture : MonoBehaviour
{
    /// <summary>
    /// Update handles a slot only when both its act and actAvailable flags are true, and clears
    /// both once it does.
    /// </summary>
    public bool[] act = new bool[4];
    public bool[] actAvailable = new bool[4];

    public bool[] win = new bool[4];
    public int[] boss = new int[4];

    public int[] AutoAdv = new int[4];

    /// <summary>
    /// Slots that finished while auto mode is on; Update applies their result without opening the
    /// panel.
    /// </summary>
    public bool[] AutoEnd = new bool[4];
    /// <summary>
    /// Set to -1 when a slot's result goes to the panel, or when the auto loop stops for lack of
    /// money.
    /// </summary>
    public int[] AutoCode = new int[4];
    public List<AdvantureControl> ACs;
    public List<GameObject> AdvantureBase;
    public List<GameObject> Advanture; // 每个探险格子
    public List<Text> Info; // 祝贺探险成功
    public List<Text> Button_text; // 显示探险阶段status

    public List<Text> Mission_text; // 显示探险名称
    public List<GameObject> HPbar0; // 人
    public List<GameObject> HPbar1; // 怪
    public List<GameObject> ItemLocator; // 宝箱
    public List<GameObject> BGsLocator;
    public List<GameObject> Images0;
    public List<GameObject> Images1;
    public List<GameObject> WinsLight;
    public List<GameObject> LoseLight;
    public Text Hint;
    public GameObject cover0;
    public GameObject cover1;
    public GameObject AdvButton;
    public GameObject CamButton;
    public GameObject[] returnButtons = new GameObject[4];

    void Update()
    {
        // While the result panel is open nothing else is processed. Each frame handles at most one
        // slot and then returns, so several finished slots are dealt with over successive frames.
        if (AF.UI_s.Advanture_result.activeSelf)
        {
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            if (act[i] && actAvailable[i])
            {
                AF.UI_s.Advanture_result.SetActive(true);
                AF.UI_s.Advanture_result.GetComponent<AdvantureResult>().ResetAdvantureResult(ACs[i].staffID, ACs[i].Inventory, ACs[i].JP, i, win[i], ACs[i]);

                Button_text[i].GetComponentInParent<Button>().interactable = true;
                act[i] = false;
                actAvailable[i] = false;
                AutoCode[i] = -1;
                return;
            }
            // In the auto path the result is applied here; ResetAdvantureResult then also restarts
            // the adventure.
            if (AF.MC.AdvantureAuto && AutoEnd[i])
            {
                AutoEnd[i] = false;
                Button_text[i].GetComponentInParent<Button>().interactable = true;
                act[i] = false;
                actAvailable[i] = false;
                ResetAdvantureResult(ACs[i].staffID, ACs[i].Inventory, ACs[i].JP, i, win[i], ACs[i]);
                return;
            }
        }
    }

    public void CallAdvantureResult(int itemID)
    {
        // The slot's button stays disabled until Update has dealt with the result and turns it
        // back on.
        Button_text[itemID].GetComponentInParent<Button>().interactable = false;

        ACs[itemID].MoveBack = true;
        act[itemID] = true;
    }

    void OnEnable()
    {
        // The layout is based on 480x320 (ratio 1.5). For 1024x768 (ratio 1.33), x = 2.133, so
        // height = 360 and width = 480. For 1920x1080 (ratio 1.78), x = 3.375, so height = 320 and
        // width is about 569.
        float ratio = (float)Screen.width / (float)Screen.height, height, width;
        if (PlatFormPointer.pf.isIphoneX)
        {
            // The iPhone X branch uses a fixed 580x320 area, shows both covers and moves the two
            // buttons 30 units inward.
            height = 320;
            width = 580;
            cover0.SetActive(true);
            cover1.SetActive(true);
            AdvButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(30, 0);
            CamButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30, 0);
            float eachHeight = height / 4;
            for (int i = 0; i < 4; i++)
            {
                // With eachHeight 80, a button 30 tall is placed at y = 50.
                returnButtons[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, eachHeight - returnButtons[i].GetComponent<RectTransform>().sizeDelta.y);
            }
        }
        else
        {
            if (ratio == 1.5f)
            {
                height = 320f;
                width = 480f;
            }
            else if (ratio < 1.5f)
            {
                float x = Screen.width / 480f;
                height = Screen.height / x;
                width = 480;
            }
            else
            {
                float x = Screen.height / 320f;
                height = 320;
                width = Screen.width / x;
            }
        }
        float everyHeight = height / 4;
        for (int i = 0; i < 4; i++)
        {
            // With height 320, each row is 80 tall and the centres fall at y = 120, 40, -40 and
            // -120, four equal bands around 0, from top to bottom.
            Images0[i].transform.localPosition = new Vector3(0, everyHeight * 3 / 2 - i * everyHeight, 0);
            Images1[i].transform.localPosition = new Vector3(0, everyHeight * 3 / 2 - i * everyHeight, 0);
            Images0[i].GetComponent<RectTransform>().sizeDelta = new Vector2(width, everyHeight);
            Images1[i].GetComponent<RectTransform>().sizeDelta = new Vector2(width, everyHeight);
        }
        StartCoroutine(ShowHint());
    }

    /// <summary>
    /// Waits 1 s, shows a random tutorial line (integer Random.Range excludes its max, so rows 35
    /// to 58), waits 8 s and then starts itself again. The chain stops when the GameObject is
    /// deactivated, and each OnEnable starts a new one.
    /// </summary>
    IEnumerator ShowHint()
    {
        yield return new WaitForSeconds(1);
        Hint.text = AF.MC.GetString(281) + "\n" + AF.Sys.Tutorial()[UnityEngine.Random.Range(35, 59)][AF.LanguageSetting];
        yield return new WaitForSeconds(8);
        StartCoroutine(ShowHint());
    }

    public void ResetAdvantureResult(int stuffID, List<int> Inventory, int JP, int itemID, bool win, AdvantureControl AC)
    {
        // Each staff row holds the name at index 0, then the level at 1+2i and the EXP at 2+2i for
        // the six attributes i = 0..5.
        List<string> staff = AF.User.user.Stuff[stuffID];
        List<int> plusEXP = new List<int>() { 0, 0, 0, 0, 0, 0 };
        List<int> plusLevel = new List<int>() { 0, 0, 0, 0, 0, 0 };

        // Each staff member has five equipment slots at Onuse[5*stuffID + i]. Gear column 12 picks
        // which attribute gets the EXP, and column 11 is the base value combined with JP in
        // fomula.JP.
        for (int i = 0; i < 5; i++) // calculate value increment by equipment
        {
            if (AF.User.user.Onuse[(5 * stuffID) + i] != null)
            {
                int EquipID = int.Parse(AF.User.user.Onuse[(5 * stuffID) + i][0]);
                int attribution = int.Parse(AF.Sys.Gear()[EquipID][12]);
                int basicPoint = int.Parse(AF.Sys.Gear()[EquipID][11]);
                plusEXP[attribution] += AF.fomula.JP(JP, basicPoint);
            }
        }

        for (int i = 0; i < 6; i++)//count levelup number for each attribute
        {
            int originalLevel = int.Parse(staff[1 + 2 * i]);
            int originalEXP = int.Parse(staff[2 + 2 * i]);
            int addEXP = plusEXP[i];

            if (stuffID == 4 && i == 0) // zero skill
            {
                // A 10% bonus rounded to nearest: 45 becomes 49.5 + 0.5, which is truncated to 50.
                addEXP = (int)(addEXP * 1.1f + 0.5f);
            }
            else if (stuffID == 6 && i == 1) // robot skill
            {
                addEXP = (int)(addEXP * 1.1f + 0.5f);
            }
            else if (stuffID == 8 && i == 2) // stone skill
            {
                addEXP = (int)(addEXP * 1.1f + 0.5f);
            }
            int targetEXP = addEXP + originalEXP;
            plusLevel[i] = 0;

            List<int> skill = AF.StaffDB.StaffSkills(stuffID);



            // Attribute 0 uses HPEXP and a cap of 9999, is skipped entirely when skill 356 is
            // present, and gets no achievement check.
            if (i == 0)
            {
                if (skill.Contains(356))
                {
                    continue;
                }
                // Surplus EXP carries across levels: at a cost of 100 per level, 250 EXP gives two
                // levels with 50 left.
                while (targetEXP >= AF.fomula.HPEXP(originalLevel))//跨级判断
                {
                    targetEXP -= AF.fomula.HPEXP(originalLevel);
                    originalLevel += 1;
                    // At the cap the EXP is set to 0, which ends the loop as long as the level
                    // cost is positive.
                    if (originalLevel >= 9999)
                    {
                        originalLevel = 9999;
                        targetEXP = 0;
                    }
                    plusLevel[i] += 1;
                }
                AF.User.user.Stuff[stuffID][1 + i * 2] = "" + originalLevel;
                AF.User.user.Stuff[stuffID][2 + i * 2] = "" + targetEXP;
                continue;
            }
            else if (i == 1 && skill.Contains(351))
            {
                continue;
            }
            else if (i == 2 && skill.Contains(352))
            {
                continue;
            }
            else if (i == 3 && skill.Contains(353))
            {
                continue;
            }
            else if (i == 4 && skill.Contains(354))
            {
                continue;
            }
            else if (i == 5 && skill.Contains(355))
            {
                continue;
            }


            // Attributes 1 to 5 use Exp and a cap of 999.
            while (targetEXP >= AF.fomula.Exp(originalLevel))//跨级判断
            {
                targetEXP -= AF.fomula.Exp(originalLevel);
                originalLevel += 1;
                if (originalLevel >= 999)
                {
                    originalLevel = 999;
                    targetEXP = 0;
                }
                plusLevel[i] += 1;
            }

            // The new level is checked against the level achievements once per attribute.
            CheckStaffAchievement(originalLevel);
            AF.User.user.Stuff[stuffID][1 + i * 2] = "" + originalLevel;
            AF.User.user.Stuff[stuffID][2 + i * 2] = "" + targetEXP;

        }

        if (win)
        {
            DisplayInventory(Inventory);

        }
        else // 如果是彻底失败 有概率损失部分材料 失败越强概率越高
        {
            // On a loss, the material value read from the shop entry of the adventure's
            // CraftControl sets the odds, and staff 54 adds 25. When the total is 0, no loot is
            // granted at all.
            CraftControl cc = AC.GetComponent<CraftControl>();
            int material = int.Parse(AF.User.user.ShopItem[cc.ItemID][cc.ItemCode]) - 1;
            int loseChance = 0;
            if (stuffID == 54) loseChance += 25;
            if (material == 3) loseChance += 50;// 3 zero
            else if (material == 1 || material == 2) loseChance += 25;// 1 core 2 ore

            if (loseChance != 0)
            {
                for (int i = Inventory.Count - 1; i >= 0; i--)
                {
                    // Range(0,100) returns 0 to 99, and an item is removed when the roll is above
                    // loseChance. With 25, an item is kept on rolls 0 to 25, so 26% of the time.
                    if (UnityEngine.Random.Range(0, 100) > loseChance) Inventory.RemoveAt(i);
                }
                if (Inventory != null)
                {
                    DisplayInventory(Inventory);
                }
            }
        }


        // Each skill other than 999 that the staff member has not finished (value not 999) gains
        // JP progress. Reaching the threshold in skill column 8 sets the value to 999 and adds a
        // line to a single popup message.
        List<int> statusSkill = AF.StaffDB.StaffSkills(stuffID);
        string skillMessage = null;
        foreach (int i in statusSkill)
        {

            if (i != 999 && int.Parse(AF.User.user.StuffSkill[i][stuffID]) != 999)
            {
                int currentlevel = int.Parse(AF.User.user.StuffSkill[i][stuffID]);
                int levelup = int.Parse(AF.Sys.Skill()[i][8]);
                currentlevel += JP;
                if (currentlevel >= levelup)
                {
                    CheckSkillAchievement(i);
                    if (skillMessage != null)
                    {
                        skillMessage += "\n";
                    }
                    skillMessage += AF.User.user.Stuff[stuffID][0] + AF.MC.GetString(76) + AF.Sys.Skill()[i][AF.LanguageSetting] + "!";
                    AF.User.user.StuffSkill[i][stuffID] = 999 + "";
                }
                else
                {
                    AF.User.user.StuffSkill[i][stuffID] = "" + currentlevel;
                }
            }
        }
        if (skillMessage != null)
        {
            AF.MC.ShowOverallUI(AF.MC.GetString(77), skillMessage, AF.MC.GetString(18));
        }
        // Stops the slot's crafting state and bars and destroys its staff status object before the
        // row is hidden.
        AC.GetComponent<CraftControl>().SetWorkingAnimate(false);
        AC.GetComponent<CraftControl>().crafting = false;
        AC.SetAllbarsFalse();
        UnityEngine.Object.Destroy(AC.MyStaffStatus);

        // Adventures 32 to 38 unlock the next ID. This needs a positive count for this staff
        // member against the enemy named in column 23, and the next adventure must still be
        // locked.
        if (AC.AdvID >= 32 && AC.AdvID <= 38)
        {
            int enemyCode = int.Parse(AF.Sys.Adv()[AC.AdvID][23]);
            if (AF.User.user.StuffEnemy[enemyCode] != null && int.Parse(AF.User.user.StuffEnemy[enemyCode][stuffID]) > 0 && AF.User.user.Advanture[AC.AdvID + 1] == null)
            {
                AF.MC.UnlockAdvanture(AC.AdvID + 1);
                string hidden = "<color=#00ff00ff>[" + AF.MC.GetString(350) + "]</color>";
                string message = AF.MC.GetString(182) + "<color=#00ff00ff>" + AF.Sys.Adv()[AC.AdvID + 1][AF.LanguageSetting] + "</color>" + hidden;
                AF.MC.ShowOverallUI(AF.MC.GetString(179), message, AF.MC.GetString(74));
            }
        }

        Advanture[itemID].SetActive(false);
        AC.GetComponent<AdvantureControl>().close();

        // next adv auto start
        AF.MC.RenewInfo(AF.User.user.Stuff[stuffID][0] + AF.MC.GetString(274));
        // During tutorial step 99, loot containing item 112 sends the player to the shop and skips
        // the automatic restart.
        if (Inventory.Contains(112) && AF.User.user.tutorial == 99)
        {
            AF.UI_s.GotoShop();
            AF.EC.Act(10);
            return;
        }
        CraftControl CC = AC.GetComponent<CraftControl>();
        int cost = AF.fomula.CostCalculate(CC.StaffID, 0);
        // If the player can't pay, the slot stays stopped and nothing is charged.
        if (AF.MC.getmoney() < cost)
        {
            AF.MC.ShowOverallUI(AF.MC.GetString(45), AF.MC.GetString(174), AF.MC.GetString(18));
            AutoCode[itemID] = -1; //the loop stops: a Go! to this area runs once again
            return;
        }
        AF.MC.setmoney(AF.MC.getmoney() - cost);

        // If column 11 of this slot's shop entry is "0" and column 12 names a material, one unit
        // of that material is used up and written into column 11.
        if (AF.User.user.ShopItem[itemID][11] == 0 + "" && AF.User.user.ShopItem[itemID][12] != 0 + "")
        {
            int zeroID = int.Parse(AF.User.user.ShopItem[itemID][12]);
            if (AF.User.user.Material[zeroID] > 0)
            {
                AF.User.user.Material[zeroID] -= 1;
                AF.User.user.ShopItem[itemID][11] = "" + zeroID;
            }
        }
        CC.SetAdvanture(AC.AdvID);
    }

    /// <summary>
    /// The thresholds stack: a level of 200 unlocks achievements 4, 5 and 6.
    /// </summary>
    private void CheckStaffAchievement(int attributeValue)
    {
        if (attributeValue >= 50)
        {
            AF.MC.UnlockAchievement(4);
        }
        if (attributeValue >= 100)
        {
            AF.MC.UnlockAchievement(5);
        }
        if (attributeValue >= 200)
        {
            AF.MC.UnlockAchievement(6);
        }
        if (attributeValue >= 500)
        {
            AF.MC.UnlockAchievement(7);
        }
        if (attributeValue >= 999)
        {
            AF.MC.UnlockAchievement(8);
        }
    }

    /// <summary>
    /// Needs the level entries of attributes 1 to 5 (indices 3, 5, 7, 9 and 11) to be exactly 999;
    /// attribute 0 is not checked.
    /// </summary>
    private void CheckStaffAchievementAllAttribute(int stuffID)
    {

        if (int.Parse(AF.User.user.Stuff[stuffID][3]) == 999
            && int.Parse(AF.User.user.Stuff[stuffID][5]) == 999
            && int.Parse(AF.User.user.Stuff[stuffID][7]) == 999
            && int.Parse(AF.User.user.Stuff[stuffID][9]) == 999
            && int.Parse(AF.User.user.Stuff[stuffID][11]) == 999)
        {
            AF.MC.UnlockAchievement(9);
        }
    }

    private void CheckSkillAchievement(int SkillID)
    {
        // Only these eleven skill IDs unlock achievements, 50 to 60; any other ID does nothing.
        switch (SkillID)
        {
            case 206:
                AF.MC.UnlockAchievement(50);
                break;
            case 201:
                AF.MC.UnlockAchievement(51);
                break;
            case 107:
                AF.MC.UnlockAchievement(52);
                break;
            case 204:
                AF.MC.UnlockAchievement(53);
                break;
            case 202:
                AF.MC.UnlockAchievement(54);
                break;
            case 203:
                AF.MC.UnlockAchievement(55);
                break;
            case 123:
                AF.MC.UnlockAchievement(56);
                break;
            case 431:
                AF.MC.UnlockAchievement(57);
                break;
            case 269:
                AF.MC.UnlockAchievement(58);
                break;
            case 298:
                AF.MC.UnlockAchievement(59);
                break;
            case 293:
                AF.MC.UnlockAchievement(60);
                break;
        }
    }

    /// <summary>
    /// Adds one unit per listed item to Material. Item 112 instead pays a random 10000 to 99999 per
    /// copy, and during tutorial step 99 it pays nothing.
    /// </summary>
    public void DisplayInventory(List<int> Inventory)
    {
        int zeroCore = 0;
        for (int i = 0; i < Inventory.Count; i++)
        {
            if (Inventory[i] == 112)
            {
                if (AF.User.user.tutorial != 99) zeroCore++;
            }
            else
            {
                AF.User.user.Material[Inventory[i]]++;
            }
        }
        if (zeroCore > 0)
        {
            int plusMoney = (UnityEngine.Random.Range(10000, 100000)) * zeroCore;
            AF.MC.setmoney(AF.MC.getmoney() + plusMoney);
        }

        // When CraftList entry 10 is set, every idle object tagged CraftItem is restarted.
        if (AF.User.user.CraftList[10] != null)
        {
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("CraftItem"))
            {
                if (!go.GetComponent<CraftControl>().crafting) go.GetComponent<CraftControl>().StartWorking();
            }
        }

    }



}
