using System.Collections.Generic;
using Xunit;

// MainControl, NPCClass and RollSkill at work, through the jobs that call them (story events: MissionTests).
public class MainControlTests
{
    // a shop row: the given table levels (ItemCode -> level) and staff (ItemCode -> staff ID)
    static List<string> Row(params (int code, string value)[] cells)
    {
        var row = new List<string>();
        // Every shop row has 13 cells, all "0" unless a cell is given.
        for (int i = 0; i < 13; i++)
        {
            row.Add("0");
        }
        foreach (var c in cells)
        {
            // The ItemCode is the index into the row.
            row[c.code] = c.value;
        }
        return row;
    }

    static List<string> StoredGear(int gearID, int price)
    {
        // A chest row: the gear ID at [0] and its price at [9], which is what a sale pays.
        return new List<string> { gearID.ToString(), "0", "0", "5", "5", "0", "0", "0", "2", price.ToString() };
    }

    [Fact]
    public void SellingAGearFromTheChestPaysItsPriceThroughTheCustomer()
    {
        Game.InShop(u =>
        {
            u.tutorial = 100;
            u.money = 50;
            u.ShopItem[0] = Row((5, "1"));
            u.storage = 10;
            u.Storage.Add(StoredGear(331, 120));
        });
        string shown = Game.Play("press ShopItemButtons[20] click", "wait 1.5",
            "press StorageButton(Clone) DisplayGearResult", "press CraftResult ButtonClicked", "look");
        // 50 + 120 = 170.
        Assert.Equal(170, AF.User.user.money);
        Assert.Empty(AF.User.user.Storage);
        Assert.Contains("money: 170", shown);
        Assert.Contains("Line: +120", shown);
        // clicked, the customer says one of his lines
        Assert.DoesNotContain("Line: +120", Game.Play("press NPC VoiceClicked", "look"));
    }

    [Fact]
    public void DeliveringAMissionPaysCashGearAndAreasAndOpensTheNext()
    {
        // mission 182: one kill of enemy 7 by anyone; pays C1000, the sword 331 and areas 2..4, opens 205
        Game.InShop(u =>
        {
            u.tutorial = 100;
            u.money = 0;
            u.Mission[0] = 2;
            u.Mission[182] = 1;
            u.ShopItem[0] = Row((5, "1"));
            u.storage = 10;
            // enemy 7 met in a fight (which writes both rows) and beaten once by staff 2
            u.EnemyAvailable[7] = new List<string> { "0", "0", "0", "0" };
            // 58 cells, indexed by staff ID: only staff 2 has one kill.
            u.StuffEnemy[7] = new List<string>(new string[58]);
            for (int i = 0; i < 58; i++)
            {
                u.StuffEnemy[7][i] = i == 2 ? "1" : "0";
            }
        });
        Game.Play("press UI_shop ButtonMission", "press Mission(Clone) Deliver", "wait 1");
        // 0 + 1000.
        Assert.Equal(1000, AF.User.user.money);
        Assert.Equal(2, AF.User.user.Mission[182]);
        Assert.Equal(1, AF.User.user.Mission[205]);
        // Area 4 is the last of the areas 2..4 the reward opens.
        Assert.NotNull(AF.User.user.Advanture[4]);
        // the sword lands in the chest, and shows with a crafter
        string shown = Game.Play("press ShopItemButtons[20] click", "wait 1.5", "press StorageButton(Clone) DisplayGearResult", "look");
        Assert.Equal("331", AF.User.user.Storage[0][0]);
        Assert.Contains("Blackwater", shown);
    }

    [Fact]
    public void CraftingTakesTheRecipesMaterialsAndRefusesWhenTheyLack()
    {
        // a craft table (ItemCode 2) with Blackwater at it; the Wooden Sword (301) needs 2 wood
        Game.InShop(u =>
        {
            u.tutorial = 100;
            u.money = 100;
            // Cell 2 holds the craft table at level 1; cell 8 holds staff 2, Blackwater.
            u.ShopItem[0] = Row((2, "1"), (8, "2"));
            u.Material[1] = 1;
        });
        // The first click only shows the gear's detail.
        Game.Play("press ShopItemButtons[8] click", "press DisplayingGearButton(Clone)#0 DisplayGearDetail");
        Assert.Equal(301, AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().DisplayingGearID);
        // One wood against the two needed, so the recipe is not available.
        Assert.Equal(new[] { false }, AF.MC.CheckCraftAvailable(new List<int> { 301 }));

        // one wood: the second click on the gear crafts, but nothing is taken
        Game.Play("press DisplayingGearButton(Clone)#0 DisplayGearDetail");
        Assert.Equal(1, AF.User.user.Material[1]);
        Assert.Equal(100, AF.User.user.money);
        // The table's slot stays "0": no craft was started.
        Assert.Equal("0", AF.User.user.CraftList[0][8]);

        // three: two are taken with the cost, and the sword is at work
        AF.User.user.Material[1] = 3;
        string shown = Game.Play("press DisplayingGearButton(Clone)#0 DisplayGearDetail", "look");
        Assert.Equal(1, AF.User.user.Material[1]);
        // 3 - 2 = 1 wood, 100 - 10 = 90 money.
        Assert.Equal(90, AF.User.user.money);
        Assert.Equal("301", AF.User.user.CraftList[0][8]);
        Assert.Contains("money: 90", shown);
    }

    [Fact]
    public void AStatusTicksDownInBattleUnlessAWardSkillRefusesIt()
    {
        // Blackwater fighting with a burn (status 8) for 3 turns, as an enemy's skill puts it
        Game.InShop(u => u.tutorial = 100);
        StaffClass sc = new StaffClass();
        AF.StaffDB.PutDBinStaff(ref sc, 2);
        int hp = sc.HP;
        // Three renewals for three turns; the burn is at 0 after the third.
        Assert.True(AF.RS.PutStatusIntoStuffClass(ref sc, 8, 3));
        for (int turn = 0; turn < 3; turn++)
        {
            AF.RS.RenewStatusInStuffClass(ref sc);
        }
        Assert.Equal(0, sc.Status[8]);
        Assert.True(sc.HP < hp);
        int after = sc.HP;
        // A fourth renewal, with the status already at 0, takes no more HP.
        AF.RS.RenewStatusInStuffClass(ref sc);
        Assert.Equal(after, sc.HP);

        // with the ward of burn (skill 273 + 8) in a skill slot, it is refused
        AF.User.user.Stuff[2][13] = "281";
        // Reloaded, so the new skill slot takes effect.
        AF.StaffDB.PutDBinStaff(ref sc, 2);
        Assert.False(AF.RS.PutStatusIntoStuffClass(ref sc, 8, 3));
        Assert.Equal(0, sc.Status[8]);
    }
}
