/*
 * Shows the result of a finished adventure for one staff member and writes it into the saved user
 * data. ResetAdvantureResult adds equipment bonuses and earned exp to each of six attributes,
 * levels them up and stores the new levels. It also grants or randomly trims the loot, advances
 * skill training and may unlock the next adventure. It leaves the bars at the old progress and
 * records in Rolls and ExpValue what Update must animate afterwards. close and RestartMission
 * dismiss the window; RestartMission also pays for the same adventure and launches it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class AdvantureResult : MonoBehaviour
{
    public SpriteRenderer StaffPhoto;
    public Text StaffName;
    public List<Text> Attribute;
    public List<Image> AttributeExp;
    public List<Text> AttributeAdd;
    public GameObject itemPrefab;
    /// <summary>
    /// Gates Update; it stays false while ResetAdvantureResult rewrites the bars and is set true
    /// only after every target value is ready.
    /// </summary>
    private bool increase = false;
    private int ItemID;
    public List<GameObject> Advantures;
    public List<Image> LevelUps;
    public Text ItemResult;
    private List<GameObject> items;
    /// <summary>
    /// Set by DisplayInventory when loot ID 112 arrives while tutorial equals 99; close and
    /// RestartMission then go to the shop and fire event 10 instead of continuing.
    /// </summary>
    private bool TriggerEvent;
    private int StaffID;
    /// <summary>
    /// One slot per attribute: ExpValue is the final bar fraction, Rolls the level-ups still to
    /// animate, Adds how many have been shown so far in the "+N" label.
    /// </summary>
    private List<float> ExpValue = new List<float>(new float[6]);
    private List<int> Rolls = new List<int>(new int[6]);
    private List<int> Adds = new List<int>(new int[6]);
    private AdvantureControl ac;
    void Update()
    {
        if (!increase)
        { return; }

        for (int i = 0; i < 6; i++)
        {
            // Once no level-ups are left, the bar rises at half a fill per second and is clamped
            // to the target fraction.
            if (Rolls[i] == 0) 
            {
                if (AttributeExp[i].fillAmount < ExpValue[i])
                { AttributeExp[i].fillAmount += 0.5f * Time.deltaTime; }
                else if (AttributeExp[i].fillAmount >= ExpValue[i])
                { AttributeExp[i].fillAmount = ExpValue[i]; }
            }
            else if (Rolls[i] > 0) 
            { 
                AttributeExp[i].fillAmount += 0.8f * Time.deltaTime;
                // Each full bar stands for one level: it wraps to empty and bumps the displayed
                // level by one, so two rolls starting from 10 end showing 12 and "+2".
                if (AttributeExp[i].fillAmount >= 1)
                {
                    AttributeExp[i].fillAmount = 0;
                    Rolls[i]--;
                    Adds[i]++;
                    Attribute[i].color = Color.green;
                    Attribute[i].text = (int.Parse(Attribute[i].text) + 1).ToString();
                    AttributeAdd[i].gameObject.SetActive(true);
                    AttributeAdd[i].text = "+" + Adds[i].ToString();
                    AttributeAdd[i].color = Color.green;
                    LevelUps[i].gameObject.SetActive(true);
                }
            }
        }
    }

    public void ResetAdvantureResult(int stuffID, List<int> Inventory, int JP, int itemID, bool win, AdvantureControl AC)
    {
        ac = AC;
        StaffID = stuffID;

		// Loot icons from the previous result are destroyed before a new list is started.
		if (items != null)
        {
            foreach (GameObject i in items)
            { Destroy(i); }
        }
        items = new List<GameObject>();
        foreach(Image l in LevelUps)
        { l.gameObject.SetActive(false); }
        foreach (Text a in AttributeAdd)
        { a.gameObject.SetActive(false); }
        increase = false;
        ItemID = itemID;
        StaffPhoto.sprite = AF.item.Character[stuffID];
        List<string> staff = AF.User.user.Stuff[StaffID];
        StaffName.text = staff[0];


        List<int> TotalAdd = new List<int>(new int[6]);
        // Fresh lists so an earlier result's pending rolls cannot leak into this animation.
        Rolls = new List<int>(new int[6]);
        Adds = new List<int>(new int[6]);
        //计算穿戴装备加成
        for (int i = 0; i < 5; i++) //on使用第几格的装备
        {
            // Each staff member owns five equipment slots at Onuse[5 * stuffID + i]; gear column
            // 12 picks the attribute to boost, and column 11 gives base points that are scaled by
            // JP.
            if (AF.User.user.Onuse[5 * stuffID + i] != null)
            {
                int GearID = int.Parse(AF.User.user.Onuse[5 * stuffID + i][0]);
                int attriNum = int.Parse(AF.Sys.Gear()[GearID][12]);
                int basicPoint = int.Parse(AF.Sys.Gear()[GearID][11]);
                TotalAdd[attriNum] = TotalAdd[attriNum] + AF.fomula.JP(JP, basicPoint);
            }
        }
        for (int j = 0; j < 6; j++)
        {
            // A staff row holds the name at 0, then the level and exp for attribute j at 1 + 2j
            // and 2 + 2j.
            int level = int.Parse(staff[1 + 2 * j]);
            int exp = int.Parse(staff[2 + 2 * j]) ;
            int totalAdd = TotalAdd[j];

            // For these three staff members the gear bonus on one attribute is raised by 10% and
            // rounded, e.g. 10 becomes (int)(11 + 0.5) = 11.
            if (stuffID == 4 && j == 0) { totalAdd = (int)(totalAdd * 1.1f + 0.5f); }
            if (stuffID == 6 && j == 1) { totalAdd = (int)(totalAdd * 1.1f + 0.5f); }
            if (stuffID == 8 && j == 2) { totalAdd = (int)(totalAdd * 1.1f + 0.5f); }
            int add = totalAdd + exp;

            Rolls[j] = 0;
            Attribute[j].color = Color.white;
            Attribute[j].text = level.ToString();
            List<int> skill = AF.StaffDB.StaffSkills(stuffID);
            if (j == 0)
            {
                // Attribute 0 caps at 9999 and uses HPEXP; the other attributes cap at 999 and use
                // Exp.
                if (level >= 9999)
                { AttributeExp[j].fillAmount = 0; }
                else if (skill.Contains(356))
                { AttributeExp[j].fillAmount = 0; }
                else
                {
                    // The bar first shows the stored fraction, and Update later animates from it.
                    AttributeExp[j].fillAmount = (float)exp / (float)AF.fomula.HPEXP(level);
                    // Each threshold met costs one level of exp and queues one roll; e.g. with 35
                    // to add and HPEXP returning 20 at each level, one level is gained and 15
                    // remains.
                    while (add >= AF.fomula.HPEXP(level))
                    {
                        add -= AF.fomula.HPEXP(level);
                        level++;
                        if (level >= 9999)
                        {
                            level = 9999;
                            add = 0;
                        }
                        Rolls[j]++;
                    }

                    // Results are written back as strings into the live user data, so the new
                    // level and remaining exp persist.
                    AF.User.user.Stuff[stuffID][1 + j * 2] = level.ToString();
                    AF.User.user.Stuff[stuffID][2 + j * 2] = add.ToString();
                    ExpValue[j] = (float)add / (float)AF.fomula.HPEXP(level);
                }
            }
            else if (level >= 999)
            {
                // Reached only when this attribute already sat at the cap on entry; it checks
                // whether all five non-HP levels equal 999.
                CheckStaffAchievementAllAttribute(stuffID);
                AttributeExp[j].fillAmount = 0;
            }
            else if (skill.Contains(351) && j == 1 ||
                skill.Contains(352) && j == 2 ||
                skill.Contains(353) && j == 3 ||
                skill.Contains(354) && j == 4 ||
                skill.Contains(355) && j == 5)
            {
                // A staff member with the matching skill 351–355 keeps this attribute frozen: no
                // exp is added and nothing is saved.
                AttributeExp[j].fillAmount = 0;
            }
            else
            {
				AttributeExp[j].fillAmount = (float)exp / (float)AF.fomula.Exp(level);
				// Same leveling loop as attribute 0, using Exp and the 999 cap.
				while (add >= AF.fomula.Exp(level))
				{
					add -= AF.fomula.Exp(level);
					level++;
					if (level >= 999)
					{
						level = 999;
						add = 0;
					}
					Rolls[j]++;
				}
				// Achievements are checked against the new level of every leveled attribute, so
				// any one attribute can unlock them.
				CheckStaffAchievement(level);
				AF.User.user.Stuff[stuffID][1 + j * 2] = level.ToString();
				AF.User.user.Stuff[stuffID][2 + j * 2] = add.ToString();
				ExpValue[j] = (float)add / (float)AF.fomula.Exp(level);
            }
        }
        TriggerEvent = false;
        if (win)
        {
            DisplayInventory(Inventory);
        }
        else
        {
            ItemResult.text = AF.MC.GetString(187);
            // On a loss, the loot kept depends on the crafting item's stored level minus one and
            // on staff 54; each adds a chance out of 100.
            CraftControl craftC = AC.GetComponent<CraftControl>();
            int LV = int.Parse(AF.User.user.ShopItem[craftC.ItemID][craftC.ItemCode]) - 1;
            int lossStuff = 0;
            if (StaffID == 54) { lossStuff = lossStuff + 25; }
            if (LV == 3) { lossStuff = lossStuff + 50; }
            else if (LV == 1 || LV == 2) { lossStuff = lossStuff + 25; }
            if (lossStuff != 0)
            {
                // Runs backwards so RemoveAt does not shift items not yet visited; an item
                // survives only when the 0–99 roll is at most lossStuff, so 25 keeps about 26 in
                // 100.
                for (int i = Inventory.Count - 1; i >= 0; i--)
                {
                    int RandomNumber = Random.Range(0, 100);
                    if (RandomNumber > lossStuff)
                    { Inventory.RemoveAt(i); }
                }
                if (Inventory != null)
                { DisplayInventory(Inventory); }
            }
        }

        List<int> skillList = AF.StaffDB.StaffSkills(stuffID);
        string skillMessage = null;

        foreach (int j in skillList)
        {
            // 999 in a skill slot marks it as mastered, so mastered skills no longer take JP.
            if (j != 999 && int.Parse(AF.User.user.StuffSkill[j][stuffID]) != 999)
            {
                int skillexp = int.Parse(AF.User.user.StuffSkill[j][stuffID]);
                int masterJP = int.Parse(AF.Sys.Skill()[j][8]);
                skillexp = skillexp + JP;
                // When stored progress plus JP reaches the skill's column-8 threshold, the skill
                // is mastered and a line is added to one combined popup.
                if (skillexp >= masterJP)
                {
                    CheckSkillAchievement(j);
                    if (skillMessage != null)
                    { skillMessage = skillMessage + "\n"; }
                    skillMessage = skillMessage + AF.User.user.Stuff[stuffID][0];
                    skillMessage = skillMessage + AF.MC.GetString(76);
                    skillMessage = skillMessage + AF.Sys.Skill()[j][AF.LanguageSetting];
                    skillMessage = skillMessage + "!";
                    AF.User.user.StuffSkill[j][stuffID] = 999.ToString();
                }
                else
                {
                    AF.User.user.StuffSkill[j][stuffID] = skillexp.ToString();
                }
            }
        }
        if (skillMessage != null)
        {
            AF.MC.ShowOverallUI(AF.MC.GetString(77), skillMessage, AF.MC.GetString(18));
        }
        // Set only now, so Update animates from the final Rolls and ExpValue.
        increase = true;
        AC.GetComponent<CraftControl>().SetWorkingAnimate(false);
        AC.GetComponent<CraftControl>().crafting = false;
        ac.SetAllbarsFalse();
        Destroy(ac.MyStaffStatus);


        // For adventures 32–38, if this staff member has a positive count for the adventure's
        // enemy and the next adventure is still locked, the next one is unlocked and announced.
        if (AC.AdvID >= 32 && AC.AdvID <= 38)
        {
            int EnemyCode = int.Parse(AF.Sys.Adv()[AC.AdvID][23]);
            if (AF.User.user.StuffEnemy[EnemyCode] != null)
            {
                if (int.Parse(AF.User.user.StuffEnemy[EnemyCode][stuffID]) > 0 && AF.User.user.Advanture[(AC.AdvID + 1)] == null)
                {
                    AF.MC.UnlockAdvanture(AC.AdvID + 1);
                    string hidden = "<color=#00ff00ff>[" + AF.MC.GetString(350) + "]</color>";
                    string message = AF.MC.GetString(182) + "<color=#00ff00ff>" + AF.Sys.Adv()[AC.AdvID + 1][AF.LanguageSetting] + "</color>" + hidden;
                    AF.MC.ShowOverallUI(AF.MC.GetString(179), message, AF.MC.GetString(74));
                }
            }
        }
    }

    public void close()
    {
        Advantures[ItemID].SetActive(false);
        ac.GetComponent<AdvantureControl>().close();
        AF.MC.RenewInfo(AF.User.user.Stuff[StaffID][0] + AF.MC.GetString(274));
        if (TriggerEvent)
        {
            AF.UI_s.GotoShop();
            AF.EC.Act(10);
        }
        this.gameObject.SetActive(false);
    }

    public void RestartMission()
    {
        CraftControl craftC = ac.GetComponent<CraftControl>();
        // The cost is checked before anything closes, so the window stays open when the player
        // cannot pay.
        int Cost = AF.fomula.CostCalculate(craftC.StaffID, 0);

        //refused for money, the run is not ended: the window stays for its Close
        if (AF.MC.getmoney() < Cost && !TriggerEvent)
        {
            AF.MC.ShowOverallUI(AF.MC.GetString(45), AF.MC.GetString(174), AF.MC.GetString(18));
            return;
        }

        Advantures[ItemID].SetActive(false);
        ac.GetComponent<AdvantureControl>().close();
        AF.MC.RenewInfo(AF.User.user.Stuff[StaffID][0] + AF.MC.GetString(274));
        // A pending tutorial event takes priority over relaunching, and no money is charged.
        if (TriggerEvent)
        {
            AF.UI_s.GotoShop();
            AF.EC.Act(10);
            this.gameObject.SetActive(false);
            return;
        }

        AF.MC.setmoney(AF.MC.getmoney() - Cost);

        // If material slot 11 is empty ("0") and column 12 names a material in stock, one unit is
        // consumed to refill the slot before relaunching.
        if (AF.User.user.ShopItem[ItemID][11] == 0.ToString())
        {
            if (AF.User.user.ShopItem[ItemID][12] != 0.ToString())
            {
                int itemID = int.Parse(AF.User.user.ShopItem[ItemID][12]);
                if (AF.User.user.Material[itemID] > 0)
                {
                    AF.User.user.Material[itemID]--;
                    AF.User.user.ShopItem[ItemID][11] = itemID.ToString();
                }
            }

        }
        craftC.SetAdvanture(ac.AdvID);
        this.gameObject.SetActive(false);
    }

    public void DisplayInventory(List<int> Inventory)
    {
        ItemResult.text = AF.MC.GetString(73); //载获
        int row = 0;
        int line = 0;
        int ID = 0;
        for (int g = 0; g < Inventory.Count; g++)
        {
            // ID 112 gets no icon; outside tutorial 99 each one adds a random 10000–99999 money
            // award.
            if (Inventory[g] == 112)
            {
                if (AF.User.user.tutorial == 99)
                {
                    TriggerEvent = true;
                }
                else
                {
                    ID++;
                }
            }
            else
            {
                GameObject a = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity);
                items.Add(a);
                a.GetComponent<ItemResultShowName>().itemID = Inventory[g];
                a.transform.SetParent(ItemResult.gameObject.transform);
                a.transform.position = new Vector3(-145 + 26 * row, -50 - 26 * line, 0);
                a.transform.Find("Image").GetComponent<Image>().sprite = AF.item.GearList[Inventory[g]];
                // Each shown item also adds one to the player's stock of that material.
                AF.User.user.Material[Inventory[g]] = AF.User.user.Material[Inventory[g]] + 1;
                row++;
                if (row > 11) { row = 0; line++; }
            }
        }
        if (ID > 0)
        {
            int money = Random.Range(10000, 100000) * ID;
            AF.MC.setmoney(AF.MC.getmoney() + money);
            AF.MC.ShowOverallUI(AF.MC.GetString(97), AF.MC.GetString(98) + money.ToString() + AF.MC.GetString(370), AF.MC.GetString(74));
        }

        // When CraftList[10] is set, every idle CraftItem-tagged object is started working again.
        if (AF.User.user.CraftList[10] != null)
        {
            foreach (GameObject check in GameObject.FindGameObjectsWithTag("CraftItem"))
            {
                if (!check.GetComponent<CraftControl>().crafting)
                { check.GetComponent<CraftControl>().StartWorking(); }
            }
        }
    }

    private void CheckStaffAchievement(int attributeValue)
    {
        // Thresholds stack, so a value of 150 unlocks both 4 and 5.
        if (attributeValue >= 50) { AF.MC.UnlockAchievement(4); }
        if (attributeValue >= 100) { AF.MC.UnlockAchievement(5); }
        if (attributeValue >= 200) { AF.MC.UnlockAchievement(6); }
        if (attributeValue >= 500) { AF.MC.UnlockAchievement(7); }
        if (attributeValue >= 999) { AF.MC.UnlockAchievement(8); }
    }

    private void CheckStaffAchievementAllAttribute(int stuffID)
    {
        // Indices 3, 5, 7, 9 and 11 are the levels of attributes 1 to 5; attribute 0 is not part
        // of this check.
        if (int.Parse(AF.User.user.Stuff[stuffID][3]) == 999 &&
            int.Parse(AF.User.user.Stuff[stuffID][5]) == 999 &&
            int.Parse(AF.User.user.Stuff[stuffID][7]) == 999 &&
            int.Parse(AF.User.user.Stuff[stuffID][9]) == 999 &&
            int.Parse(AF.User.user.Stuff[stuffID][11]) == 999)
        {
            AF.MC.UnlockAchievement(9);
        }
    }

    private void CheckSkillAchievement(int SkillID)
    {
        // Only these eleven skill IDs grant an achievement when mastered; any other ID does
        // nothing.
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
}
