/*
 * Checks buying tables, chests and owner skills and choosing decorations by pressing through the
 * shop window, then reading both "look" output and the save written by F5 or the purse menu's
 * Save. Row builds the thirteen-cell ShopItem rows that tests seed and compare, so expected rows
 * state only their non-zero cells. Prices and money are checked before and after each purchase,
 * which traces how each owned item raises the next price. Refused purchases are checked to leave
 * money, rows and storage unchanged.
 */
using System.Collections.Generic;
using Xunit;

// Growing the shop (JOBS J07-J09): buy tables and chests, buy the owner's skills, decorate.
public class ShopTests
{
    /// <summary>
    /// Starts with thirteen "0" cells and overwrites the listed ones, a later pair winning for a
    /// repeated cell; for example Row((2, "1"), (5, "1")) has "1" at indices 2 and 5 and "0"
    /// elsewhere.
    /// </summary>
    static List<string> Row(params (int cell, string value)[] cells)
    {
        List<string> row = new List<string>();
        for (int i = 0; i < 13; i++)
        {
            row.Add("0");
        }
        foreach ((int cell, string value) in cells)
        {
            row[cell] = value;
        }
        return row;
    }

    [Fact]
    public void ANewGameBuysTheTutorialsCraftTableAndChest()
    {
        // 300 is exactly the 200 table plus the 100 chest, so both tutorial buys leave 0.
        Game.InShop(u => u.money = 300);
        string shown = Game.Play("press UI_shop ButtonShop", "look");
        Assert.Contains("Prices[2]: 200", shown);
        Assert.Contains("Prices[5]: 100", shown);

        // Buys the table (item 2), then the chest (item 5), looks at the spawned objects and saves
        // from the purse menu.
        shown = Game.Play("press Shop_item_purchase Purchase 2", "press Shop_item_purchase Purchase 5", "look",
            "look ShopItemGenerator/handwork[0](Clone)", "look ShopItemGenerator/chest[0](Clone)",
            "press UI_shop ButtonPurse", "press Purse_UI Save");
        Assert.Contains("money: 0", shown);
        Assert.Contains("handwork[0](Clone): handwork[0]", shown);
        Assert.Contains("chest[0](Clone): chest[0]", shown);
        // The tutorial page shown after the buys wraps each letter in its own colour tag.
        Assert.Contains("<color=#ffff00ff>S</color><color=#ffff00ff>t</color>", shown);

        User saved = Game.Saved();
        // The two tutorial buys move the tutorial to step 2.
        Assert.Equal(2, saved.tutorial);
        Assert.Equal(Row((2, "1"), (5, "1")), saved.ShopItem[0]);
        // A first chest level gives a capacity of 10.
        Assert.Equal(10, saved.storage);
        Assert.Equal(0, saved.money);
    }

    [Fact]
    public void PricesGrowWithEachOneOwnedAChestLevelHoldsTenMoreAndNoMoneyIsRefused()
    {
        Game.InShop(u =>
        {
            u.tutorial = 50;
            u.money = 700;
            u.storage = 10;
            // One table owned, the chest at level 1, and cell 8 at 2.
            u.ShopItem[0] = Row((2, "1"), (5, "1"), (8, "2"));
            // Ten entries fill the capacity of 10, so the waiting gear has no room.
            for (int i = 0; i < 10; i++)
            {
                u.Storage.Add(new List<string> { "301", "0", "0", "2", "3", "0", "0", "0", "2", "10" });
            }
            // a gear made at the craft table, waiting for room in the full chest
            u.Temp[4] = new List<string> { "351", "0", "0", "2", "3", "0", "0", "0", "2", "12", "1" };
        });
        string shown = Game.Play("press UI_shop ButtonShop", "look");
        // With one of each owned, the table costs 400 against its base 200 and the chest 200
        // against 100.
        Assert.Contains("Prices[2]: 400", shown);
        Assert.Contains("Prices[5]: 200", shown);

        shown = Game.Play("press Shop_item_purchase Purchase 2", "press Shop_item_purchase Purchase 5", "look",
            "look ShopItemGenerator/handwork[0](Clone)", "look ShopItemGenerator/chest[1](Clone)");
        // 700 − 400 − 200 leaves 100.
        Assert.Contains("money: 100", shown);
        // Each buy raises its price again: the table to 600, the chest to 400.
        Assert.Contains("Prices[2]: 600", shown);
        Assert.Contains("Prices[5]: 400", shown);
        // Carriage returns are dropped so the two table lines match on "\n" alone.
        Assert.Contains("handwork[0](Clone): handwork[0]\nhandwork[0](Clone): handwork[0]", shown.Replace("\r", ""));
        Assert.Contains("chest[1](Clone): chest[1]", shown);

        // not enough money: nothing bought, nothing taken
        shown = Game.Play("press Shop_item_purchase Purchase 5", "press Shop_item_purchase Purchase 3", "look", "key F5");
        // The chest at 400 and item 3 are both refused with 100 in hand, so money stays put.
        Assert.Contains("money: 100", shown);

        User saved = Game.Saved();
        Assert.Equal(100, saved.money);
        // Row 0 keeps one table and moves the chest to level 2, while the second table is recorded
        // in row 1.
        Assert.Equal(Row((2, "1"), (5, "2"), (8, "2")), saved.ShopItem[0]);
        Assert.Equal(Row((2, "1")), saved.ShopItem[1]);
        // Level 2 holds 20, so the waiting gear moves in as the eleventh entry and its Temp slot
        // is cleared.
        Assert.Equal(20, saved.storage);
        Assert.Equal(11, saved.Storage.Count);
        Assert.Equal("351", saved.Storage[10][0]);
        Assert.Null(saved.Temp[4]);
    }

    [Fact]
    public void OwnerSkillsCostTheirLevelsPriceAndTakeEffect()
    {
        Game.InShop(u =>
        {
            u.tutorial = 50;
            u.money = 9000;
        });
        Game.Play("press UI_shop ButtonStuff", "press StuffBrief(Clone) ShowStuffDetail");
        // Host.Execute is used directly so the refusal text comes back before the rename skill is
        // bought.
        Assert.Contains("takes no typing", Host.Execute("type Inputf Rex"));

        // Opens the skills tab and buys skill 0 twice, then skills 4, 5 and 6.
        string shown = Game.Play("press UI_shop ButtonShop", "press ShopUpgradeUI SetTab 1",
            "press Shop_Boss_skills Purchase 0", "press Shop_Boss_skills Purchase 0", "press Shop_Boss_skills Purchase 4",
            "press Shop_Boss_skills Purchase 5", "press Shop_Boss_skills Purchase 6", "look");
        // 9000 − 500 means the five purchases took 8500.
        Assert.Contains("money: 500", shown);
        Assert.Contains("Skill_name[1]: Bargain III", shown);
        Assert.Contains("Price[1]: 3000", shown);
        Assert.Contains("Skill_name[0]: Long Queue II", shown);
        // A skill already at its top level shows "Max level" instead of a price.
        Assert.Contains("Price[5]: Max level", shown);
        Assert.Contains("Price[6]: 3000", shown);

        // the rename skill lets the staff's name be typed
        Game.Play("press UI_shop ButtonStuff", "press StuffBrief(Clone) ShowStuffDetail", "type Inputf Rex", "key F5");
        User saved = Game.Saved();
        Assert.Equal(500, saved.money);
        // Skill 0 reaches level 1 after two buys, skills 4 and 5 reach 0, and the rest stay at −1.
        Assert.Equal(new[] { 1, -1, -1, -1, 0, 0 }, saved.bossskills);
        Assert.Equal(2, saved.craftnumber);
        Assert.Equal("0", saved.CraftList[10][12]);
        // Once the skill is bought, the typed name is kept for the first staff member.
        Assert.Equal("Rex", saved.Stuff[User.FirstStaff][0]);
    }

    [Fact]
    public void DecoratingChangesTheShopAndIsKept()
    {
        Game.InShop(u => u.tutorial = 50);
        // Nothing but the tutorial step is seeded, so the wall starts at style 0.
        Assert.Contains("Shop_Background[0]: Walls[0]", Game.Play("look Shop_Background[0]"));

        // Picks wall style 1, rug style 2 and fence style 2, looks at four backgrounds, then
        // saves.
        string shown = Game.Play("press UI_shop ButtonShop", "press ShopUpgradeUI SetTab 2",
            "press DecorationDisplay[0] Click 1", "press DecorationDisplay[4] Click 2", "press DecorationDisplay[7] Click 2",
            "look Shop_Background[0]", "look Shop_Background[4]", "look Shop_Background[7]", "look Shop_Background[8]", "key F5");
        Assert.Contains("Shop_Background[0]: Walls[1]", shown);
        Assert.Contains("Shop_Background[4]: Rug[2]", shown);
        // Slot 7 sets two backgrounds at once, fence0 and fence1.
        Assert.Contains("Shop_Background[7]: fence0[2]", shown);
        Assert.Contains("Shop_Background[8]: fence1[2]", shown);

        User saved = Game.Saved();
        // One chosen style per slot across eight slots, slot 7 holding the fence pick.
        Assert.Equal(new[] { 1, 0, 0, 0, 2, 0, 0, 2 }, saved.decoration);
        // Decorations is indexed by style, then slot, and a chosen one is marked "1".
        Assert.Equal("1", saved.Decorations[1][0]);
        Assert.Equal("1", saved.Decorations[2][7]);

        // the shop opens again with the chosen wall
        Assert.Contains("Shop_Background[0]: Walls[1]", Game.Play("scene AF", "look Shop_Background[0]"));
    }
}
