/*
 * xUnit tests that drive adventures through Game.InShop and Game.Play command strings (press,
 * wait, look, key), then check the text shown, the live AF state, or the user saved by pressing
 * F5. Each test starts from Stable, which puts a stable with a staff and his sword in shop slot 0.
 * It then clicks the horse table, picks an area, sends him out and waits in game seconds. The
 * checks cover cost, loot, growth, assist items, auto-repeat, refusal, failure, unlocking and
 * switching pages.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Adventures (JOBS J16-J20): the horse table sends a staff out to fight and gather, he comes back with
// the loot, assist items, auto-repeat, the adventure page.
public class AdventureTests
{
    // A shop past the tutorial: a stable (horse table) in slot 0 with Blackwater on it, a bronze sword in
    // his hand. His adventure costs 10.
    static void Stable(User u, int money = 5000)
    {
        u.tutorial = 100;
        u.money = money;
        u.ShopItem[0] = new List<string> { "0", "0", "0", "0", "1", "0", "0", "0", "0", "0", "2", "0", "0" };
        // Onuse[FirstStaff * 5] is the staff's first equipment slot, here the sword; the shield
        // test uses the next slot for the right hand, and other tests empty this one to leave him
        // unarmed.
        u.Onuse[User.FirstStaff * 5] = new List<string> { "331", "0", "99", "5", "8", "0", "0", "0", "2", "24" };
    }

    // Clicks the stable, picks Green Meadow (area 0) and sends Blackwater.
    const string Table = "press ShopItemButtons[16] click";
    const string Area = "press Craft_UI Button_AdvantureDetail 0";
    const string Go = "press Craft_UI GotoAdvanture";

    // Waits, looking every 2 seconds; returns all that was shown.
    static string Watch(int seconds)
    {
        string all = "";
        // Each round waits 2 seconds and then looks, so 300 seconds gives 150 rounds, and text
        // shown at any point of the run is kept.
        for (int t = 0; t < seconds; t += 2)
        {
            all += Game.Play("wait 2", "look");
        }
        return all;
    }

    [Fact]
    public void AStaffGoesOutFightsGathersAndEndsHisAdventure()
    {
        Game.InShop(u => Stable(u), 3);
        // Watching for 300 seconds keeps every message of the run, so the fights, the boss and the
        // result are found whenever they appear.
        string shown = Game.Play(Table, Area, Go, "look") + Watch(300);
        Assert.Contains("Blackwater set off for Green Meadow", shown);
        Assert.Contains("<color=#ff0000ff>Meadow Slime</color> takes", shown);
        Assert.Contains("Blackwater</color> takes", shown);
        Assert.Contains("Blackwater met the boss <color=#ff0000ff>Meadow Lord</color>", shown);
        Assert.Contains("Blackwater</color> gets", shown);
        Assert.Contains("Mission_text[0]: Success!", shown);

        Game.Play("key F5");
        User saved = Game.Saved();
        // One run at a cost of 10: 5000 - 10 = 4990.
        Assert.Equal(4990, saved.money);
        Assert.Equal("1", saved.StuffEnemy[7][User.FirstStaff]);
        Assert.Equal("1", saved.EnemyAvailable[7][0]);
        Assert.Equal("1", saved.Advanture[0][20]);
    }

    [Fact]
    public void CollectingTheResultGrowsTheStaffAndStoresTheLoot()
    {
        Game.InShop(u =>
        {
            Stable(u);
            // Slot 13 holds skill 201, and its 58-entry StuffSkill row gives the staff a count of
            // 20; after the run he has learned it and his entry is saved as 999.
            u.Stuff[User.FirstStaff][13] = "201";
            u.StuffSkill[201] = Enumerable.Repeat("0", 58).ToList();
            u.StuffSkill[201][User.FirstStaff] = "20";
        }, 3);
        Game.Play(Table, Area, Go, "wait 300");
        // Wood is read after the run but before its result is collected, so the later check shows
        // that collecting stores the loot.
        int wood = AF.User.user.Material[1];
        // Clicking the table after a finished run opens its results.
        string shown = Game.Play(Table, "wait 10", "look");
        Assert.Contains("AttributeAdd[1]: +5", shown);
        Assert.Contains("OverallText: Blackwater learned Off-hand Item!", shown);
        Assert.Contains("Blackwater came back to the shop.", Game.Play("press Advanture_result close", "look"));

        Game.Play("key F5");
        User saved = Game.Saved();
        Assert.Equal("15", saved.Stuff[User.FirstStaff][3]);
        Assert.Equal("999", saved.StuffSkill[201][User.FirstStaff]);
        Assert.True(saved.Material[1] > wood);
        Assert.Equal("1", saved.Advanture[0][0]);
    }

    [Fact]
    public void AnAssistItemIsGivenTakenBackAndUsedUp()
    {
        Game.InShop(u => { Stable(u); u.Material[737] = 2; }, 3);
        const string Give = "press Craft_UI ButtonAdvantureAssistItem";
        // Giving the pickaxe and confirming takes one of the two from Material[737] and puts its
        // id in ShopItem[0][11]; taking it off undoes both.
        Assert.Contains("GearName: Pickaxe", Game.Play(Table, Area, Give, "look"));
        Assert.Contains("Advanture_text[5]: Pickaxe", Game.Play("press CraftResult ButtonClicked", "look"));
        Assert.Equal(1, AF.User.user.Material[737]);
        Assert.Equal("737", AF.User.user.ShopItem[0][11]);
        Assert.Contains("Advanture_text[5]: Assist item", Game.Play("press Craft_UI ButtonAdvantureAssistItemTakeOff", "look"));
        Assert.Equal(2, AF.User.user.Material[737]);
        Assert.Equal("0", AF.User.user.ShopItem[0][11]);

        // The full run with the pickaxe, collected and closed, then saved.
        Game.Play(Give, "press CraftResult ButtonClicked", Area, Go, "wait 300", Table, "wait 2", "press Advanture_result close", "key F5");
        User saved = Game.Saved();
        // the pickaxe: four finds at each ore vein (Advanture[0][4..6]), trees still give three ([1..3])
        int ore = saved.Advanture[0].Skip(4).Take(3).Sum(int.Parse);
        int wood = saved.Advanture[0].Skip(1).Take(3).Sum(int.Parse);
        // With four finds per vein and three per tree, 8 ores and 9 woods pass, while 7 ores would
        // fail.
        Assert.True(ore > 0 && ore % 4 == 0 && wood % 3 == 0, ore + " ores, " + wood + " woods");
        // each ore counted under its own find, the area's columns 12..14
        for (int k = 4; k <= 6; k++)
        {
            // 8 + k maps k = 4..6 to columns 12..14, each holding a material id whose stock must
            // equal that column's count.
            Assert.Equal(saved.Material[int.Parse(AF.Sys.Adv()[0][8 + k])], int.Parse(saved.Advanture[0][k]));
        }
        // The pickaxe is used up: one of the two is left and the assist slot is empty again.
        Assert.Equal(1, saved.Material[737]);
        Assert.Equal("0", saved.ShopItem[0][11]);
    }

    [Fact]
    public void AutoRepeatRunsAgainUntilTheMoneyRunsOut()
    {
        Game.InShop(u => Stable(u, 25), 3);
        string shown = Game.Play(Table, Area, "press Craft_UI GotoAdvantureAuto") + Watch(600);
        // 10 for the first run; 11 for the second, when his STR has grown; the third is refused
        Assert.Contains("OverallText: Not enough money!", shown);
        Game.Play("key F5");
        User saved = Game.Saved();
        // 25 - 10 - 11 = 4, too little for a third run.
        Assert.Equal(4, saved.money);
        // Advanture[0][0] counts the finished runs in the area.
        Assert.Equal("2", saved.Advanture[0][0]);
        // After the refusal the table is no longer crafting.
        Assert.False(GameObject.FindGameObjectsWithTag("hay")[0].GetComponent<CraftControl>().crafting);

        // money again: one Go! runs once and waits for its results
        AF.MC.setmoney(100);
        // 100 - 89 = 11, so exactly one run at the grown cost, and the count goes from 2 to 3.
        Game.Play("press AF CloseOverallUI", Table, Area, Go, "wait 600", Table, "wait 10", "press Advanture_result close");
        Assert.Equal(89, AF.User.user.money);
        Assert.Equal("3", AF.User.user.Advanture[0][0]);
    }

    [Fact]
    public void SpaceSwitchesBetweenTheShopAndTheAdventurePage()
    {
        Game.InShop(u => Stable(u));
        Game.Play("press UI_shop GotoShop", "key Space");
        // Space opens the adventure page: it moves to the origin and its music replaces the shop's
        // first track.
        Assert.True(AF.OnAdvanturePage);
        Assert.Equal(Vector3.zero, AF.UI_s.Advanture.transform.position);
        Assert.True(AF.AC.AdvBGs[AF.AC.AdvAudioChoice].isPlaying);
        Assert.False(AF.AC.BGs[0].isPlaying);
        Game.Play("key Space");
        Assert.False(AF.OnAdvanturePage);
        // Space again hides the page one screen height up and brings the shop music back.
        Assert.Equal(Screen.height, AF.UI_s.Advanture.transform.position.y);
        Assert.True(AF.AC.BGs[0].isPlaying);
    }

    [Fact]
    public void RefusedWithoutMoneyOrAnOpenArea()
    {
        Game.InShop(u => Stable(u, 5));
        // Area 1 is refused as locked before money is looked at.
        Assert.Contains("OverallText: This area is locked.", Game.Play(Table, "press Craft_UI Button_AdvantureDetail 1", "look"));
        // 5 is less than the cost of 10, so Go is refused.
        Assert.Contains("OverallText: Not enough money!", Game.Play("press AF CloseOverallUI", Area, Go, "look"));
        Game.Play("wait 5", "key F5");
        // Five seconds later nothing was charged and the table is idle.
        Assert.Equal(5, Game.Saved().money);
        Assert.False(GameObject.FindGameObjectsWithTag("hay")[0].GetComponent<CraftControl>().crafting);

        // a restart refused for money leaves the results open, and their Close ends the run once
        Game.InShop(u => Stable(u, 15), 3);
        // With 15 the first run leaves 5, so the restart from the results screen is refused.
        Game.Play(Table, Area, Go, "wait 300", Table, "wait 10");
        Assert.Contains("OverallText: Not enough money!", Game.Play("press Advanture_result RestartMission", "look"));
        string closed = Game.Play("press AF CloseOverallUI", "press Advanture_result close", "look");
        // Splitting on "came back" and skipping the first piece leaves one piece per occurrence,
        // so Single means he returned exactly once.
        Assert.Single(closed.Split("came back").Skip(1));
        Assert.Equal("1", AF.User.user.Advanture[0][0]);
    }

    [Fact]
    public void CalledBackHeKeepsTheLootAFailedOneLosesIt()
    {
        Game.InShop(u => Stable(u), 3);
        // At 40 seconds the run is still going, so the call-back interrupts it.
        Game.Play(Table, Area, Go, "wait 40");
        int held = AF.User.user.Material.Sum();
        string shown = Game.Play(Table, "press Adv_UI CallAdvantureResult 0", "look") + Watch(10);
        Assert.True(AF.OnAdvanturePage);
        Assert.Contains("Blackwater</color> retreats!", shown);
        Assert.Contains("ItemResult: Loot", shown);
        // The loot held by adventure 0 when he retreats.
        int found = AF.UI_s.Adv_UI.GetComponent<UI_advanture>().ACs[0].Inventory.Count;
        Assert.True(found > 0);
        Game.Play("press Advanture_result close");
        // The check expects each inventory entry to add one unit to the material total once the
        // results close.
        Assert.Equal(held + found, AF.User.user.Material.Sum());

        // no weapon and little HP: he falls, and a level 1 stable brings nothing home
        Game.InShop(u => { Stable(u); u.Onuse[User.FirstStaff * 5] = null; u.Stuff[User.FirstStaff][1] = "10"; }, 3);
        shown = Game.Play(Table, Area, Go) + Watch(300);
        Assert.Contains("Mission_text[0]: Failed...", shown);
        held = AF.User.user.Material.Sum();
        Assert.Contains("ItemResult: The adventure failed. No loot...", Game.Play(Table, "wait 2", "look"));
        Game.Play("press Advanture_result close");
        // The failed run adds no materials, yet it still counts as a run.
        Assert.Equal(held, AF.User.user.Material.Sum());
        Assert.Equal("1", AF.User.user.Advanture[0][0]);
    }

    [Fact]
    public void TheHiddenAreaAfterGreenMeadowOpensWhenItsBossFalls()
    {
        Game.InShop(u =>
        {
            Stable(u);
            for (int a = 1; a <= 11; a += 2)
            {
                // Index 1 gets 3000, the entry the fall test lowers to 10 for little HP; 3, 5, 7,
                // 9 and 11 get 300.
                u.Stuff[User.FirstStaff][a] = a == 1 ? "3000" : "300";
            }
            // The same sword entry as in Stable, with entries 3 and 4 raised from 5 and 8 to 200
            // and 250.
            u.Onuse[User.FirstStaff * 5] = new List<string> { "331", "0", "99", "200", "250", "0", "0", "0", "2", "24" };
            u.Advanture[32] = Enumerable.Repeat("0", 22).ToList();
            u.advchoice[0] = 4;
        }, 3);
        Assert.Contains("Meadow Tyrant", Game.Play(Table, Area, Go) + Watch(300));
        Assert.Contains("Unlocked: <color=#00ff00ff>Whisper Forest</color>", Game.Play(Table, "wait 2", "look"));
        Game.Play("press Advanture_result close", "key F5");
        // The unlock is saved as a row at Advanture[33].
        Assert.NotNull(Game.Saved().Advanture[33]);
    }

    [Fact]
    public void AShieldInTheRightHandStrikesBack()
    {
        // no weapon, a shield in the right hand and its strike-back skill (256): the shield is all he hits with
        Game.InShop(u =>
        {
            Stable(u);
            u.Stuff[User.FirstStaff][13] = "256";
            u.Onuse[User.FirstStaff * 5] = null;
            // The shield goes in the slot after the emptied weapon slot.
            u.Onuse[User.FirstStaff * 5 + 1] = new List<string> { "501", "0", "99", "5", "8", "0", "0", "0", "2", "24" };
        }, 3);
        string shown = Game.Play(Table, Area, Go) + Watch(300);
        Assert.Contains("Blackwater</color> strikes back with a shield!", shown);
        // Any Meadow enemy taking damage shows that the shield strike landed.
        Assert.Matches("<color=#ff0000ff>Meadow [A-Za-z]*</color> takes", shown);
    }
}
