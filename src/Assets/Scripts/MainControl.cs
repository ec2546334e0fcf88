/*
 * Runs the shop scene's shared services, and other scripts reach it through AF.MC. It keeps the
 * money field and its label in step, queues message-panel popups, keeps a short info feed, plays
 * one tutorial page sequence at a time, and links staff to the crafting and adventure tables
 * stored in the user's ShopItem rows. Mission completion reads a mission row, or the PlayerPrefs
 * random-mission keys, and then takes the required gears or materials and pays '@'-separated
 * reward tokens. Many reward kinds end in user-data changes through small private helpers.
 * Tutorial steps move forward here and in other scripts by testing and setting
 * AF.User.user.tutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//Shop scene controller (AF.MC): money, texts, messages, tutorial, tables, missions.
public class MainControl : MonoBehaviour
{
    //message panel (ShowOverallUI)
    public GameObject OverallUI;
    public Text OverallTitle;
    public Text OverallText;
    public Text OverallButton;

    public GameObject Boss;
    public GameObject Pet;
    public NPCClass NPC;

    public int currentspeed = 1;
    public bool AdvantureAuto;
    public bool AllowQuiting;
    public bool OnRightButtonDrag;

    //lines kept in the info feed
    const int InfoLines = 6;
    //seconds each page of ShowTutorial stays
    const float TutorStep = 4;

    //per tutorial step 0..11: the menu (UI_shop.tutorial) and the page that the step showed when it was reached
    static readonly int[] TutorMenus = { 0, 0, 1, 2, 2, 0, 4, 1, 1, 5, 3, 8 };
    static readonly int[] TutorPages = { 0, 2, 3, 5, 7, 12, 13, 15, 20, 23, 32, 33 };

    private List<string> infos = new List<string>();
    private List<string[]> waitingMessages = new List<string[]>();
    private int tutorRun;

    void Start()
    {
        //a new game's purse: what the tutorial's first two purchases cost (craft table, chest) and its first craft
        if (AF.User.user.tutorial == 0 && getmoney() == 0)
        {
            // This runs only when the tutorial has not started and the purse is empty. The shop
            // price column (8) of ShopItem rows 2 and 5 is added to the craft cost of FirstStaff
            // at level 0, so a new game has exactly that amount.
            AF.User.user.money = int.Parse(AF.Sys.ShopItem()[2][8]) + int.Parse(AF.Sys.ShopItem()[5][8]) + AF.fomula.CostCalculate(User.FirstStaff, 0);
        }
        AF.UI_s.petID = AF.User.user.PetID;
        AF.UI_s.money.text = getmoney().ToString();
        //a save in the tutorial opens it where its step stopped: the page and the menu buttons that the step showed
        if (AF.User.user.tutorial < TutorMenus.Length)
        {
            // Both arrays are indexed by the saved step, so step 3 opens menu 2 and page 5. Steps
            // 12 and later, such as 99 and 100, fail the length test and show nothing.
            AF.UI_s.tutorial(TutorMenus[AF.User.user.tutorial]);
            SetTutorUI(TutorPages[AF.User.user.tutorial]);
        }
    }

    //----------------------------------texts and sounds----------------------------------

    public string GetString(int n)
    {
        // Language rows hold one column per language, and LanguageSetting is used directly as the
        // column index.
        return AF.Sys.Language()[n][AF.LanguageSetting];
    }

    public void ShowOverallUI(string title, string content, string button)
    {
        //one message at a time, the others wait for the close button
        if (OverallUI.activeSelf)
        {
            // Messages wait in first-in, first-out order as title, content and button triples.
            waitingMessages.Add(new string[] { title, content, button });
            return;
        }
        OverallTitle.text = title;
        OverallText.text = content;
        OverallButton.text = button;
        OverallUI.SetActive(true);
    }

    //close button of the message panel
    public void CloseOverallUI()
    {
        // The panel is hidden before the next message is shown, so the activeSelf test in
        // ShowOverallUI passes and the message is displayed rather than queued again.
        OverallUI.SetActive(false);
        if (waitingMessages.Count > 0)
        {
            string[] m = waitingMessages[0];
            waitingMessages.RemoveAt(0);
            ShowOverallUI(m[0], m[1], m[2]);
        }
    }

    public void RenewInfo(string s)
    {
        infos.Add(s);
        // Only the latest six lines are kept, so adding a seventh drops the oldest before the feed
        // text is rebuilt.
        while (infos.Count > InfoLines)
        {
            infos.RemoveAt(0);
        }
        AF.UI_s.Info.text = string.Join("\n", infos);
    }

    public void RenewInfoColor(string s, Color c)
    {
        // This builds an rrggbbaa rich-text colour with each channel truncated to 0..255. For
        // example, Color(1, 0.5, 0, 1) gives ff7f00ff, because 0.5*255 = 127.5 truncates to 127
        // (7f).
        string hex = ((int)(c.r * 255)).ToString("x2") + ((int)(c.g * 255)).ToString("x2") + ((int)(c.b * 255)).ToString("x2") + ((int)(c.a * 255)).ToString("x2");
        RenewInfo("<color=#" + hex + ">" + s + "</color>");
    }

    public void PlayAudio(AudioSource a)
    {
        if (a == null)
            return;
        // Volume comes from the "sfx" preference, or full volume if that key was never saved.
        a.volume = PlayerPrefs.HasKey("sfx") ? PlayerPrefs.GetFloat("sfx") : 1;
        a.Play();
    }

    //adventure sounds are only heard while the adventure page is shown
    public void PlayAudioAdvanture(AudioSource a)
    {
        if (!AF.OnAdvanturePage)
            return;
        PlayAudio(a);
    }

    public void UnlockAchievement(int id)
    {
        AF.ach.GetNewAchievement(id);
    }

    //----------------------------------money----------------------------------

    public int getmoney()
    {
        return AF.User.user.money;
    }

    public void setmoney(int money)
    {
        AF.User.user.money = money;
        AF.UI_s.money.text = money.ToString();
        // Every money change also updates the achievement money statistic, so callers should go
        // through setmoney and not write user.money directly.
        AF.ach.SetStatMoney(money);
    }

    //----------------------------------tutorial----------------------------------

    public void SetTutorUI(int id)
    {
        TutorUI tutor = AF.UI_s.Tutor_UI.GetComponent<TutorUI>();
        // Once the player has closed the tutorial by hand, no further pages open.
        if (tutor.ManualClose)
            return;
        AF.UI_s.Tutor_UI.SetActive(true);
        tutor.SetTutor(id);
    }

    public void ShowTutorial(int from, int to)
    {
        // tutorRun works as a generation counter. Each new sequence or StopShowingTutor raises it,
        // and older coroutines notice the mismatch and end, so only one sequence ever advances
        // pages.
        tutorRun++;
        StartCoroutine(TutorialPages(from, to, tutorRun));
    }

    IEnumerator TutorialPages(int from, int to, int run)
    {
        // Pages from..to are shown inclusively. ShowTutorial(3, 5) shows pages 3, 4 and 5 for
        // about four seconds each.
        for (int i = from; i <= to; i++)
        {
            if (run != tutorRun)
                yield break;
            SetTutorUI(i);
            //next page after a while; stop when the player closed the tutorial
            float t = 0;
            while (t < TutorStep)
            {
                yield return null;
                // The check after each frame also stops the sequence as soon as the tutorial panel
                // has been hidden.
                if (run != tutorRun || !AF.UI_s.Tutor_UI.activeSelf)
                    yield break;
                t += Time.deltaTime;
            }
        }
    }

    public void StopShowingTutor()
    {
        tutorRun++;
        AF.UI_s.Tutor_UI.SetActive(false);
    }

    //----------------------------------tables and staff----------------------------------

    //every crafting table and adventure table in the shop
    List<CraftControl> Tables()
    {
        List<CraftControl> tables = new List<CraftControl>();
        // Tables are collected from two tags. Duplicates are only filtered on the second pass, so
        // an object found under both tags appears once.
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("CraftItem"))
        {
            if (go.GetComponent<CraftControl>() != null)
                tables.Add(go.GetComponent<CraftControl>());
        }
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("hay"))
        {
            if (go.GetComponent<CraftControl>() != null && !tables.Contains(go.GetComponent<CraftControl>()))
                tables.Add(go.GetComponent<CraftControl>());
        }
        return tables;
    }

    public void ResetCraftTables()
    {
        foreach (CraftControl cc in Tables())
        {
            // A table's ShopItem row is chosen by ItemID. Columns 0..4 hold the table per code,
            // and columns 6..10 hold the staff ID at that table, with 0 meaning empty.
            List<string> row = AF.User.user.ShopItem[cc.ItemID];
            if (row == null)
                continue;
            int staffID = int.Parse(row[cc.ItemCode + 6]);

            //the staff's craft skills
            CraftTableClass ctc = new CraftTableClass();
            ctc.StaffID = staffID;
            ctc.StuffSkills = staffID == 0 ? new List<int>() : AF.StaffDB.StaffSkills(staffID);
            // The skill bonus object is rebuilt on every reset, so it always matches the staff now
            // assigned, and it is empty for an empty table.
            cc.csi = new CraftSkillImprove();
            cc.csi.PutAddIntoCSI(ctc);

            if (staffID == 0)
            {
                //nobody at this table: it stops
                cc.StopWorking();
                cc.staff = null;
            }
            else
            {
                cc.StaffID = staffID;
            }
        }
        // Starting is left to the next frame, after every table has taken its new staff.
        StartCoroutine(StartIdleTables());
    }

    //a frame later, staffed tables with work waiting start (callers start their own table first)
    IEnumerator StartIdleTables()
    {
        yield return null;
        foreach (CraftControl cc in Tables())
        {
            // Adventure tables, tables without staff and tables already crafting are left alone.
            if (cc.ItemCode >= (int)AF.CraftItemType.advanture || cc.staff == null || cc.crafting)
                continue;
            // CraftList slots are grouped four per code, so code 2 at row 1 uses slot 9. A table
            // restarts when either queue entry is not "0" or its Auto value is 0 or more.
            int slot = cc.ItemCode * 4 + cc.ItemID;
            if (AF.User.user.CraftList[0][slot] != 0.ToString() || AF.User.user.CraftList[1][slot] != 0.ToString() || cc.Auto >= 0)
                cc.StartWorking();
        }
    }

    public void PutStaffIntoGame(int stuffID, ref int craftGear, ref int gearID)
    {
        //first free table: crafting tables first, then adventure tables
        for (int code = 0; code <= 4; code++)
        {
            for (int row = 0; row < 4; row++)
            {
                List<string> item = AF.User.user.ShopItem[row];
                // A slot is free when the row exists, a table is built at that code (not "0") and
                // no staff is assigned. The outer loop over codes means every row of code 0 is
                // tried before any row of code 1. If nothing is free, the ref outputs keep the
                // caller's values.
                if (item == null || item[code] == 0.ToString() || item[code + 6] != 0.ToString())
                    continue;
                item[code + 6] = stuffID.ToString();
                craftGear = code;
                gearID = row;
                AF.UI_s.ShopItemGenerator.GetComponent<ShopItemGenerator>().CreateStuffInShop(row, code);
                // Tutorial step 2 moves to 3 with the first staff placed, showing menu 2 and page
                // 5.
                if (AF.User.user.tutorial == 2)
                {
                    AF.User.user.tutorial = 3;
                    AF.UI_s.tutorial(2);
                    SetTutorUI(5);
                }
                return;
            }
        }
    }

    public void RedrawStuffFromWork(int stuffID)
    {
        for (int row = 0; row < 4; row++)
        {
            List<string> item = AF.User.user.ShopItem[row];
            if (item == null)
                continue;
            for (int code = 0; code <= 4; code++)
            {
                // Every slot holding this staff ID is cleared, not only the first one.
                if (item[code + 6] == stuffID.ToString())
                {
                    AF.UI_s.ShopItemGenerator.GetComponent<ShopItemGenerator>().RedrewStuffFromShop(stuffID, row, code);
                    item[code + 6] = 0.ToString();
                }
            }
        }
    }

    //skills 525/526/527: the other staff at work get 10/20/30% of the EXP
    public void ShareCraftEXP(CraftControl cc, int exp, List<int> staffSkills)
    {
        // The checks run in order, so the highest of the three skills wins. With 527 and exp 25,
        // the share is (int)(25*0.3+0.5) = 8. With 525 alone it is (int)(2.5+0.5) = 3.
        float rate = 0;
        if (staffSkills.Contains(525))
            rate = 0.1f;
        if (staffSkills.Contains(526))
            rate = 0.2f;
        if (staffSkills.Contains(527))
            rate = 0.3f;
        int share = (int)(exp * rate + 0.5f);
        if (share <= 0)
            return;
        foreach (CraftControl other in Tables())
        {
            // The sharing table, adventure tables and any table with the same staff ID get
            // nothing.
            if (other != cc && other.ItemCode < (int)AF.CraftItemType.advanture && other.staff != null && other.StaffID != cc.StaffID)
                other.GetEXP(share, true);
        }
    }

    //----------------------------------recipes and chest----------------------------------

    bool HasMaterials(int gearID)
    {
        List<string> gear = AF.Sys.Gear()[gearID];
        if (gear == null)
            return false;
        // Materials are read in ID/count pairs from columns 17/18, 19/20 and 21/22. Blank pairs
        // are skipped, and a pair beyond the row's length is not read.
        for (int i = 17; i + 1 < gear.Count && i <= 21; i += 2)
        {
            if (string.IsNullOrEmpty(gear[i]) || string.IsNullOrEmpty(gear[i + 1]))
                continue;
            if (AF.User.user.Material[int.Parse(gear[i])] < int.Parse(gear[i + 1]))
                return false;
        }
        return true;
    }

    public bool[] CheckCraftAvailable(List<int> gearIDs)
    {
        bool[] result = new bool[gearIDs.Count];
        for (int i = 0; i < gearIDs.Count; i++)
        {
            result[i] = HasMaterials(gearIDs[i]);
        }
        return result;
    }

    public bool CheckCraftAvialableAndReduceTheMaterial(int gearID)
    {
        // The full check comes first, so a missing material leaves every stock untouched instead
        // of deducting part of the cost.
        if (!HasMaterials(gearID))
            return false;
        List<string> gear = AF.Sys.Gear()[gearID];
        for (int i = 17; i + 1 < gear.Count && i <= 21; i += 2)
        {
            if (string.IsNullOrEmpty(gear[i]) || string.IsNullOrEmpty(gear[i + 1]))
                continue;
            AF.User.user.Material[int.Parse(gear[i])] -= int.Parse(gear[i + 1]);
        }
        return true;
    }

    public void CheckChestIsFull()
    {
        // The chest counts as full when the stored gear count has reached the storage capacity.
        bool full = AF.User.user.Storage.Count >= AF.User.user.storage;
        foreach (GameObject chest in GameObject.FindGameObjectsWithTag("Chest"))
        {
            ChestOnclick co = chest.GetComponent<ChestOnclick>();
            if (co != null && co.Full != null)
                co.Full.SetActive(full);
        }
    }

    //----------------------------------adventures and missions----------------------------------

    public void UnlockAdvanture(int id)
    {
        // An adventure that is already unlocked keeps its row. A new one starts as 22 "0" strings
        // and lights the new-adventure mark.
        if (AF.User.user.Advanture[id] != null)
            return;
        List<string> row = new List<string>();
        for (int i = 0; i < 22; i++)
        {
            row.Add(0.ToString());
        }
        AF.User.user.Advanture[id] = row;
        AF.UI_s.Advanture_new.SetActive(true);
    }

    public void ReceiveMissionReword(int id)
    {
        string reward;
        // IDs -1 and -2 are the two random missions kept in PlayerPrefs. The first takes one
        // matching gear, and the second takes the count written after Y in its requirement.
        if (id == -1)
        {
            TakeGears(PlayerPrefs.GetString("RMRequirement"), 1);
            PlayerPrefs.SetInt("RMFinished", 1);
            reward = PlayerPrefs.GetString("RMPrice");
        }
        else if (id == -2)
        {
            TakeGears(PlayerPrefs.GetString("RMRequirement2"), -1);
            PlayerPrefs.SetInt("RMFinished2", 1);
            reward = PlayerPrefs.GetString("RMPrice2");
        }
        else
        {
            List<string> mission = AF.Sys.Mission()[id];
            //delivered things leave the shop
            string need = mission[9];
            if (!string.IsNullOrEmpty(need) && need[0] == 'W')
            {
                TakeGears(need, -1);
            }
            else if (!string.IsNullOrEmpty(need) && need[0] == 'G')
            {
                string[] split = need.Split('@');
                // A material need has the form G<id>@<letter><count>, so "G12@N3" subtracts 3 from
                // Material[12].
                AF.User.user.Material[int.Parse(split[0].Remove(0, 1))] -= int.Parse(split[1].Remove(0, 1));
            }
            // The mission is marked 2. Its follow-ups only go from 0 to 1, so missions that are
            // already open or finished keep their state.
            AF.User.user.Mission[id] = 2;
            //follow-up missions open: '@' list of <letter><missionID>
            if (!string.IsNullOrEmpty(mission[11]))
            {
                foreach (string next in mission[11].Split('@'))
                {
                    int m = int.Parse(next.Remove(0, 1));
                    if (AF.User.user.Mission[m] == 0)
                        AF.User.user.Mission[m] = 1;
                }
                AF.UI_s.Mission_new.SetActive(true);
            }
            // Column 13 holds the reward, as '@'-separated tokens each paid by PayReward.
            reward = mission[13];
        }

        if (!string.IsNullOrEmpty(reward))
        {
            foreach (string r in reward.Split('@'))
            {
                PayReward(r);
            }
        }

        //tutorial: first mission opens the shop, the second one the selling, with every menu open as the guide ends
        if (AF.User.user.tutorial == 4)
        {
            AF.User.user.tutorial = 5;
            AF.UI_s.tutorial(0);
            SetTutorUI(12);
        }
        else if (AF.User.user.tutorial == 10)
        {
            AF.User.user.tutorial = 11;
            AF.UI_s.tutorial(8);
            SetTutorUI(33);
        }
    }

    //one reward token: C cash, G gear^count, I recipe, R craft tab, D decorations, S staff, A adventure area
    void PayReward(string r)
    {
        if (string.IsNullOrEmpty(r))
            return;
        char kind = r[0];
        // The first letter picks the kind, and the rest splits on '^'. "G105^3" means gear 105,
        // count 3.
        string[] nums = r.Remove(0, 1).Split('^');
        switch (kind)
        {
            case 'C':
                setmoney(getmoney() + int.Parse(nums[0]));
                break;
            case 'G':
                int gear = int.Parse(nums[0]);
                int count = int.Parse(nums[1]);
                // IDs in the crafted-gear ranges (GearCode staff up to ItemStart, or GearCode[12]
                // up to 899) are stored one gear at a time. Any other ID is added to the material
                // stock.
                if ((gear >= AF.GearCode[(int)AF.GearType.staff] && gear < AF.GearCode[(int)AF.GearType.ItemStart]) || (gear >= AF.GearCode[12] && gear < 900))
                {
                    for (int i = 0; i < count; i++)
                    {
                        GivePlainGear(gear);
                    }
                }
                else
                {
                    AF.User.user.Material[gear] += count;
                }
                break;
            case 'I':
                foreach (string n in nums)
                {
                    UnlockRecipe(int.Parse(n));
                }
                break;
            case 'R':
                int tab = int.Parse(nums[0]);
                // Every gear ID from the tab's first code up to the next tab's first code is
                // unlocked if it has a station column.
                for (int g = AF.GearCode[tab]; g < AF.GearCode[tab + 1]; g++)
                {
                    if (AF.Sys.Gear()[g] != null && !string.IsNullOrEmpty(AF.Sys.Gear()[g][0]))
                        UnlockRecipe(g);
                }
                break;
            case 'D':
                // A D token with no number unlocks the next decoration group. A number only raises
                // the lock and never lowers it.
                int group = nums[0].Length > 0 ? int.Parse(nums[0]) : AF.User.user.decorationlock + 1;
                if (group > AF.User.user.decorationlock)
                    AF.User.user.decorationlock = group;
                AF.UI_s.Shop_new.SetActive(true);
                break;
            case 'S':
                foreach (string n in nums)
                {
                    HireStaff(int.Parse(n));
                }
                break;
            case 'A':
                foreach (string n in nums)
                {
                    UnlockAdvanture(int.Parse(n));
                }
                break;
        }
    }

    //a gear of base quality; the owner is no staff row, so the shop's first staff stands as its crafter
    void GivePlainGear(int gearID)
    {
        List<string> row = AF.Sys.Gear()[gearID];
        GearClass gear = new GearClass();
        gear.gearID = gearID;
        // ATK uses column 9 for both bounds. Accessories, other IDs below ItemStart, and IDs
        // 801..849 read their lower bound from column 12. Unparsable cells give 0.
        gear.ATKmax = ParseOr(row[9], 0);
        gear.ATKmin = gear.ATKmax;
        if ((gearID >= AF.GearCode[(int)AF.GearType.Accessory] && gearID < AF.GearCode[(int)AF.GearType.ItemStart]) || (gearID >= 801 && gearID < 850))
            gear.ATKmin = ParseOr(row[12], 0);
        gear.crafter = User.FirstStaff;
        AF.fomula.GearNameSetter(ref gear);
        AF.fomula.PriceCalculate(ref gear);
        AF.UI_s.PutGearInStorage(gear);
    }

    //recipe of a gear, and its tab at the table that makes it
    void UnlockRecipe(int gearID)
    {
        // The recipe flag is set even when the gear has no station. Only the tab unlock depends on
        // the station.
        AF.User.user.CraftAvailable[gearID] = true;
        string station = AF.Sys.Gear()[gearID][0];
        if (string.IsNullOrEmpty(station))
            return;
        int tab = AF.fomula.GearCode(gearID);
        // Gears from GearCode[12] up to 899 use tab 10 instead of their computed code.
        if (gearID >= AF.GearCode[12] && gearID < 900)
            tab = 10;
        // A tab's entry is created on first use with five "0" station flags. The station number in
        // column 0 then indexes into it.
        if (AF.User.user.CraftGearCodeAvailable[tab] == null)
        {
            List<string> t = new List<string>();
            for (int i = 0; i < 5; i++)
            {
                t.Add(0.ToString());
            }
            AF.User.user.CraftGearCodeAvailable[tab] = t;
        }
        AF.User.user.CraftGearCodeAvailable[tab][int.Parse(station)] = 1.ToString();
    }

    //a new staff joins: his name and first levels come from the Staff table (columns 4..9)
    void HireStaff(int staffID)
    {
        // Staff who have already been hired are not reset.
        if (AF.User.user.Stuff[staffID] != null)
            return;
        List<string> staffRow = AF.Sys.Staff()[staffID];
        List<string> stuff = new List<string>();
        stuff.Add(staffRow[AF.LanguageSetting]);
        for (int a = 0; a < 6; a++)
        {
            // Each of the six columns 4..9 becomes a value/"0" pair. Blank cells default to 100
            // for the first and 10 for the rest, so the row ends up as the name, 12 numbers, five
            // "999" and a final "3".
            stuff.Add(ParseOr(staffRow[4 + a], a == 0 ? 100 : 10).ToString());
            stuff.Add(0.ToString());
        }
        for (int s = 0; s < 5; s++)
        {
            stuff.Add(999.ToString());
        }
        stuff.Add(3.ToString());
        AF.User.user.Stuff[staffID] = stuff;
        AF.UI_s.Stuff_new.SetActive(true);
        RenewInfo(GetString(180) + ": " + stuff[0]);
    }

    //takes the gears a mission asks for: X or W<gearID>@Y or N<count>[@M<element>][@A<ATK>][@I<MATK>]
    void TakeGears(string need, int count)
    {
        if (string.IsNullOrEmpty(need))
            return;
        string[] split = need.Split('@');
        int gearID = int.Parse(split[0].Remove(0, 1));
        // A negative count means the count comes from the second field, such as Y2.
        if (count < 0)
            count = int.Parse(split[1].Remove(0, 1));
        // Storage is scanned from its end, so deleting index i does not shift entries not yet
        // checked. Scanning stops once enough gears are taken.
        for (int i = AF.User.user.Storage.Count - 1; i >= 0 && count > 0; i--)
        {
            List<string> g = AF.User.user.Storage[i];
            if (int.Parse(g[0]) != gearID)
                continue;
            bool fits = true;
            for (int k = 2; k < split.Length; k++)
            {
                int v = int.Parse(split[k].Remove(0, 1));
                if (split[k][0] == 'M' && int.Parse(g[5]) != v)
                    fits = false;
                else if (split[k][0] == 'A' && int.Parse(g[4]) < v)
                    fits = false;
                else if (split[k][0] == 'I' && int.Parse(g[7]) < v)
                    fits = false;
            }
            if (fits)
            {
                AF.UI_s.DeleteGearInStorage(i);
                count--;
            }
        }
    }

    public void ResetRandomMission()
    {
        int gear = RandomMissionGear();
        // Column 14 gives the base price, or 10 if it does not parse.
        int price = ParseOr(AF.Sys.Gear()[gear][14], 10);
        string need = "X" + gear + "@Y1";
        //half of them want a good one
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            // The ATK requirement is twice the gear's column 9 value, and the price doubles. The
            // reward is then twice that again, so a base of 50 pays C200 for the good variant and
            // C100 for the plain one.
            need += "@A" + (ParseOr(AF.Sys.Gear()[gear][9], 1) * 2);
            price *= 2;
        }
        PlayerPrefs.SetString("RMTime", DateTime.Now.ToString());
        PlayerPrefs.SetInt("RMFinished", 0);
        // The requesting character is picked from index 2 up to the last staff slot.
        PlayerPrefs.SetInt("RMNPC", UnityEngine.Random.Range(2, AF.User.user.Stuff.Length));
        PlayerPrefs.SetString("RMRequirement", need);
        PlayerPrefs.SetString("RMPrice", "C" + (price * 2));
    }

    public void ResetRandomMission2()
    {
        int gear = RandomMissionGear();
        int count = UnityEngine.Random.Range(2, 6);
        // Between 2 and 5 gears are asked for, paying base * count * 2, so 3 gears at base 30 pay
        // C180.
        int price = ParseOr(AF.Sys.Gear()[gear][14], 10) * count * 2;
        PlayerPrefs.SetString("RMTime2", DateTime.Now.ToString());
        PlayerPrefs.SetInt("RMFinished2", 0);
        PlayerPrefs.SetInt("RMNPC2", UnityEngine.Random.Range(2, AF.User.user.Stuff.Length));
        PlayerPrefs.SetString("RMRequirement2", "X" + gear + "@Y" + count);
        PlayerPrefs.SetString("RMPrice2", "C" + price);
    }

    //a weapon or armour the shop can craft (any such gear while no recipe is known)
    int RandomMissionGear()
    {
        List<int> known = new List<int>();
        List<int> all = new List<int>();
        // Only weapons and armour are considered, from GearCode staff up to Accessory, and only
        // those with a station.
        for (int g = AF.GearCode[(int)AF.GearType.staff]; g < AF.GearCode[(int)AF.GearType.Accessory]; g++)
        {
            if (AF.Sys.Gear()[g] == null || string.IsNullOrEmpty(AF.Sys.Gear()[g][0]))
                continue;
            all.Add(g);
            if (AF.User.user.CraftAvailable[g])
                known.Add(g);
        }
        if (known.Count > 0)
            return known[UnityEngine.Random.Range(0, known.Count)];
        return all[UnityEngine.Random.Range(0, all.Count)];
    }

    int ParseOr(string s, int or)
    {
        int v;
        if (int.TryParse(s, out v))
            return v;
        return or;
    }

    //----------------------------------platform----------------------------------

    public bool isL()
    {
        return PlatFormPointer.pf.isLite();
    }

    public void ApplicationQuit()
    {
        // AllowQuiting is set before saving and quitting, since other code may test it while the
        // application shuts down.
        AllowQuiting = true;
        AF.User.SaveAll();
        Application.Quit();
    }
}
