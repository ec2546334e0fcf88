/*
 * Plays crafting at the shop's tables through console commands: crafting and refining, refusals,
 * taking items out of the queue, auto-crafting, enchanting, and upgrading a table. Shop and
 * ShopWithSwords prepare the save that is handed to Game.InShop. Several tests call InShop more
 * than once, and each call starts a new world from a new save. Game time passes only through
 * "wait" commands, and results are read from a fresh load of the save made by SavedNow.
 */
using System.Collections.Generic;
using Xunit;

// Crafting at the tables (JOBS J02-J06), played on the console: craft and refine, take out of the
// queue, auto-craft, enchant, upgrade a table.
public class CraftTests
{
    // A shop past the tutorial: furnace, forge, craft table and magic table in slot 0 with the staff
    // 2, 3, 4 and 6, a chest of 10, money, ore (4) and bronze ingots (201).
    static void Shop(User u)
    {
        u.tutorial = 100;
        u.money = 5000;
        u.storage = 10;
        u.ShopItem[0] = new List<string> { "1", "1", "1", "1", "0", "1", "2", "3", "4", "6", "0", "0", "0" };
        foreach (int id in new[] { 3, 4, 6 })
        {
            // Each staff gets a new list copied from the first staff's row, so renaming it leaves
            // the first staff unchanged. Cell 0 holds the name that the "StaffN crafted" messages
            // print.
            u.Stuff[id] = new List<string>(u.Stuff[User.FirstStaff]);
            u.Stuff[id][0] = "Staff" + id;
        }
        u.Material[4] = 9;
        u.Material[201] = 4;
    }

    // The shop with n common bronze swords (ATK 6-8, by staff 3) in the chest and the ice element
    // materials (50, 47) for n enchants.
    static void ShopWithSwords(User u, int n)
    {
        Shop(u);
        for (int i = 0; i < n; i++)
        {
            // A stored gear row: gear 331 at cell 0, crafter 3 at cell 8, and 24 at cell 9, the
            // cell that MainControlTests' StoredGear fills with the price.
            u.Storage.Add(new List<string> { "331", "8", "0", "6", "8", "0", "0", "0", "3", "24" });
        }
        u.Material[50] = n;
        u.Material[47] = n;
    }

    // Opens the forge and picks its first gear, the bronze sword (331: 2 bronze ingots, cost 10).
    static readonly string[] PickSword = { "press ShopItemButtons[4] click", "press DisplayingGearButton(Clone)#0 DisplayGearDetail" };

    /// <summary>
    /// F5 goes through Play, which first waits out any running autosave. Saved then waits again and
    /// loads the slot named by the "Player" preference, so the result comes from the save on disk
    /// rather than from AF.User.
    /// </summary>
    static User SavedNow()
    {
        Game.Play("key F5");
        return Game.Saved();
    }

    [Fact]
    public void ForgeCraftsGearAndFurnaceRefinesOre()
    {
        Game.InShop(Shop);
        // The furnace's first item is clicked twice: the second click on the same gear queues it,
        // as MainControlTests shows for the craft table.
        Game.Play("press ShopItemButtons[0] click", "press DisplayingGearButton(Clone)#0 DisplayGearDetail", "press DisplayingGearButton(Clone)#0 DisplayGearDetail");
        Game.Play(PickSword);
        // This second click on the sword queues it at the forge.
        Assert.Contains("GearName: Bronze Sword", Game.Play("press DisplayingGearButton(Clone)#0 DisplayGearDetail", "look"));
        string done = Game.Play("wait 40", "look");
        Assert.Contains("Staff3 crafted", done);
        Assert.Contains("Blackwater crafted", done);
        User u = SavedNow();
        Assert.Equal(5000 - 10 - 10, u.money);
        // The refine took 3 ore, so 9 - 3 = 6 remain.
        Assert.Equal(9 - 3, u.Material[4]);
        // The sword took 2 of the 4 ingots, so more than 2 left means the furnace added at least
        // one.
        Assert.True(u.Material[201] > 4 - 2);
        Assert.Equal(new[] { "331", "3" }, new[] { u.Storage[0][0], u.Storage[0][8] });
        // EXP: 2 for the sword (STR 10 -> 12), 1 for the ingot (VIT 10 -> 11); a level costs 1 EXP here
        Assert.Equal("12", u.Stuff[3][3]);
        Assert.Equal("11", u.Stuff[User.FirstStaff][9]);
    }

    [Fact]
    public void RefusedWithoutMoneyOrMaterialsAndAFullChestKeepsTheGear()
    {
        Game.InShop(u => { Shop(u); u.money = 5; });
        Game.Play(PickSword);
        // Money of 5 is short of the cost of 10, so the craft is refused and the save keeps both
        // the money and the 4 ingots.
        Assert.Contains("OverallText: Not enough money!", Game.Play("press Craft_UI PutThingIntoCraftList", "look"));
        User saved = SavedNow();
        Assert.Equal(5, saved.money);
        Assert.Equal(4, saved.Material[201]);

        Game.InShop(u => { Shop(u); u.Material[201] = 1; });
        Game.Play(PickSword);
        // One ingot is held against the 2 the sword needs; after 40 seconds nothing has been made
        // or charged.
        Game.Play("press Craft_UI PutThingIntoCraftList", "wait 40");
        saved = SavedNow();
        Assert.Equal(5000, saved.money);
        Assert.Equal(1, saved.Material[201]);
        Assert.Empty(saved.Storage);

        Game.InShop(u => { Shop(u); u.storage = 0; });
        Game.Play(PickSword);
        Assert.Contains("The chest is full!", Game.Play("press Craft_UI PutThingIntoCraftList", "wait 40", "look"));
        saved = SavedNow();
        Assert.Empty(saved.Storage);
        // With no room in the chest, the finished sword waits in Temp[0].
        Assert.Equal("331", saved.Temp[0][0]);
        // a new chest makes room: the waiting gear goes in
        Game.Play("press UI_shop ButtonShop", "press Shop_item_purchase Purchase 6");
        saved = SavedNow();
        Assert.Equal("331", Assert.Single(saved.Storage)[0]);
        Assert.Null(saved.Temp[0]);
    }

    [Fact]
    public void TakingAQueuedItemOutReturnsItsMaterials()
    {
        // craftnumber 2 lets two swords be queued, and together they use all 4 ingots.
        Game.InShop(u => { Shop(u); u.craftnumber = 2; });
        Game.Play(PickSword);
        Game.Play("press Craft_UI PutThingIntoCraftList", "press Craft_UI PutThingIntoCraftList");
        Assert.Equal(0, SavedNow().Material[201]);
        // Taking out the second queued sword gives back its 2 ingots and clears its gear cell, but
        // its cost of 10 stays spent.
        Game.Play("press CraftingFrame[1] OnMouseDown");
        User u = SavedNow();
        Assert.Equal(2, u.Material[201]);
        Assert.Equal("0", u.CraftList[1][4]);
        Assert.Equal(5000 - 20, u.money);

        // a queued enchant: the gear goes back to the chest with both element materials
        Game.InShop(user => { ShopWithSwords(user, 2); user.craftnumber = 2; });
        // ShopItemButtons[12] opens the magic table, element 1 is picked, and the first sword is
        // queued. The next line queues the second sword and takes it out again.
        Game.Play("press ShopItemButtons[12] click", "press DisplayingGearButton(Clone)#0 DisplayGearDetail", "press element Button_DisplayElement 1", "press Craft_UI PutThingIntoCraftList");
        Game.Play("press DisplayingGearButton(Clone)#0 DisplayGearDetail", "press Craft_UI PutThingIntoCraftList", "press CraftingFrame[1] OnMouseDown");
        u = SavedNow();
        // Only the removed sword returns, since the first is still in the queue. Of the 2 of each
        // material, each enchant took 1 and the removal gave 1 back, leaving 1.
        Assert.Single(u.Storage);
        Assert.Equal(1, u.Material[50]);
        Assert.Equal(1, u.Material[47]);

        // with no room in the chest the enchant stays in the queue, its materials spent
        Game.InShop(user => { ShopWithSwords(user, 2); user.craftnumber = 2; user.storage = 0; });
        Game.Play("press ShopItemButtons[12] click", "press DisplayingGearButton(Clone)#0 DisplayGearDetail", "press element Button_DisplayElement 1", "press Craft_UI PutThingIntoCraftList");
        Game.Play("press DisplayingGearButton(Clone)#0 DisplayGearDetail", "press Craft_UI PutThingIntoCraftList", "press CraftingFrame[1] OnMouseDown");
        u = SavedNow();
        // The enchant's cell 12 stays set and its ice material is not returned.
        Assert.NotEqual("0", u.CraftList[1][12]);
        Assert.Equal(0, u.Material[50]);
    }

    [Fact]
    public void AutoCraftKeepsCraftingWhileMaterialsLast()
    {
        Game.InShop(u => { Shop(u); u.CraftList[10][12] = "1"; });
        Game.Play(PickSword);
        Assert.Contains("AutoButton: Auto ON", Game.Play("press Craft_UI SetAuto", "look"));
        // 90 seconds is enough for two swords. The 4 ingots run out at 2 swords, so crafting stops
        // there, charging 20.
        Game.Play("wait 90");
        User u = SavedNow();
        Assert.Equal(2, u.Storage.Count);
        Assert.Equal(0, u.Material[201]);
        Assert.Equal(5000 - 20, u.money);
        Assert.Equal("331", u.CraftList[10][4]);
    }

    [Fact]
    public void MagicTableEnchantsAStoredGear()
    {
        Game.InShop(u => ShopWithSwords(u, 1));
        Game.Play("press ShopItemButtons[12] click", "press DisplayingGearButton(Clone)#0 DisplayGearDetail");
        Assert.Contains("display: Ice Enchant I", Game.Play("press element Button_DisplayElement 1", "look"));
        Game.Play("press Craft_UI PutThingIntoCraftList");
        // Queueing the enchant takes the sword out of the chest until the enchant is done.
        Assert.Empty(SavedNow().Storage);
        Assert.Contains("Staff6 enchanted", Game.Play("wait 60", "look"));
        User u = SavedNow();
        List<string> sword = Assert.Single(u.Storage);
        Assert.Equal("331", sword[0]);
        // The enchanted sword keeps its ID 331. Cell 5 becomes 2, cell 7 goes above 0, and the
        // price in cell 9 rises above 24.
        Assert.Equal("2", sword[5]);
        Assert.True(int.Parse(sword[7]) > 0);
        Assert.True(int.Parse(sword[9]) > 24);
        Assert.Equal(0, u.Material[50]);
        Assert.Equal(5000 - 10, u.money);
    }

    [Fact]
    public void UpgradingATableTakesItsPriceUpToTheTopLevel()
    {
        Game.InShop(u =>
        {
            Shop(u);
            u.money = 7000;
            foreach (int m in new[] { 201, 279, 203, 281 })
            {
                u.Material[m] = 5;
            }
            u.Material[209] = 2;
            u.Material[211] = 3;
        });
        Game.Play("press ShopItemButtons[0] click", "press Craft_UI ShowShopItemUpgradeUI", "press Buttons[0] click");
        // Buttons[0] in the upgrade panel raised the furnace to Good Furnace.
        Assert.Contains("text_title: Good Furnace", Game.Play("press ShopItemButtons[0] click", "look"));
        Game.Play("press Craft_UI ShowShopItemUpgradeUI", "press Buttons[2] click");
        string top = Game.Play("press ShopItemButtons[0] click", "look");
        Assert.Contains("text_title: Lucky Furnace", top);
        Assert.Contains("UpgradeButton: Max level", top);
        // At the top level the upgrade panel stays off. Host.Execute, called directly without
        // Play's error check, then finds no Buttons[2] to press.
        Assert.Contains("is off", Game.Play("press Craft_UI ShowShopItemUpgradeUI"));
        Assert.Contains("no active object", Host.Execute("press Buttons[2] click"));
        User u = SavedNow();
        Assert.Equal("4", u.ShopItem[0][0]);
        Assert.Equal("2", u.ShopItem[0][6]);
        // The two upgrades cost 1000 and 5000, leaving 1000 of the 7000.
        Assert.Equal(7000 - 1000 - 5000, u.money);
        // The two upgrades spent every unit of materials 201, 209, 203 and 211.
        Assert.Equal(0, u.Material[201] + u.Material[209] + u.Material[203] + u.Material[211]);
    }
}
