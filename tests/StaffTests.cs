using System.Collections.Generic;
using System.Linq;
using Xunit;

// The chest and the staff (issue 9): sell from the chest, equip gear and skills, the roster, a staff
// member's page and moving staff between tables, played through the shop's console.
public class StaffTests
{
    // A shop past the tutorial: furnace (Blackwater), forge and handwork table, a chest of `capacity`, the
    // gear given in storage, and Ironfist (staff 5, STR 20) resting.
    static void Shop(int capacity, int[] gear, System.Action<User> more = null)
    {
        Game.InShop(u =>
        {
            u.tutorial = 60;
            u.money = 100;
            u.storage = capacity;
            // Cell 6 holds Blackwater's id 2 at the furnace; cells 7 and 8 are the forge and the
            // handwork table, "0" meaning nobody works there.
            u.ShopItem[0] = new List<string> { "1", "1", "1", "0", "0", "1", "2", "0", "0", "0", "0", "0", "0" };
            // Fields 13 to 17 are skill slots, "999" meaning empty.
            u.Stuff[5] = new List<string> { "Ironfist", "120", "0", "20", "0", "6", "0", "4", "0", "14", "0", "8", "0", "999", "999", "999", "999", "999", "2" };
            for (int i = 0; i < gear.Length; i++)
            {
                // Gear i is priced 30 + 10 × i: 30, 40, 50, 60 for the first four.
                u.Storage.Add(Gear(gear[i], 30 + 10 * i));
            }
            more?.Invoke(u);
        });
    }

    static List<string> Gear(int id, int price)
    {
        // Fields 3 and 4 are the range shown as "5 - 8" on the staff page; the last field is the
        // selling price.
        return new List<string> { id.ToString(), "1", "99", "5", "8", "0", "0", "0", "2", price.ToString() };
    }

    static List<string> Ids(List<List<string>> gear) => gear.Select(g => g[0]).ToList();

    [Fact]
    public void SellingFromTheChestPaysAndLetsWaitingGearIn()
    {
        // full chest: 301 (30), 331 (40), 301 (50), 381 (60); a finished 351 waits at the forge
        Shop(4, new[] { 301, 331, 301, 381 }, u => u.Temp[0] = Gear(351, 70).Append("1").ToList());
        // Resort orders the chest by id, which fixes the button indices pressed below.
        Game.Play("press ShopItemButtons[20] click", "wait 2", "press SortButton(Clone) Resort");
        // sorted: 301, 301, 331, 381; the Bronze Sword sold, then both Wooden Swords at once
        Game.Play("press StorageButton(Clone)#2 DisplayGearResult", "press CraftResult ButtonClicked");
        // 100 + 40 for the Bronze Sword + 30 + 50 for both Wooden Swords = 220; the freed room
        // lets the waiting 351 in behind the 381.
        Game.Play("press StorageButton(Clone)#0 DisplayGearResult", "press CraftResult SecondButtonClicked", "key F5", "wait 1");
        Assert.Contains("money: 220", Game.Play("look"));
        User saved = Game.Saved();
        Assert.Equal(220, saved.money);
        Assert.Equal(new[] { "381", "351" }, Ids(saved.Storage));
        Assert.Null(saved.Temp[0]);

        // sold from a staff's weapon list: the list's last weapon goes, the shield stays
        Shop(4, new[] { 501, 301 });
        // The sold 301 was priced 40, so money goes from 100 to 140.
        Game.Play("press UI_shop ButtonStuff", "press StuffBrief(Clone)#0 ShowStuffDetail", "press GearButtons[0] button", "press CraftResult SecondButtonClicked");
        Assert.Equal(new[] { "501" }, Ids(AF.User.user.Storage));
        Assert.Equal(140, AF.User.user.money);
    }

    [Fact]
    public void TheChestRefusesToSellInTheTutorialAndSaysWhenEmpty()
    {
        // At tutorial 10 both sell buttons do nothing and money stays 100.
        Shop(4, new[] { 301 }, u => u.tutorial = 10);
        Game.Play("press ShopItemButtons[20] click", "wait 2", "press CraftResult ButtonClicked", "press CraftResult SecondButtonClicked");
        Assert.Single(AF.User.user.Storage);
        Assert.Equal(100, AF.User.user.money);

        Shop(4, new int[0]);
        Assert.Contains("OverallText: The chest is empty.", Game.Play("press ShopItemButtons[20] click", "wait 2", "look"));
    }

    [Fact]
    public void GearEquippedGivesItsFiguresAndItsSkillGoesWithIt()
    {
        Shop(10, new[] { 301 });
        Game.Play("press UI_shop ButtonStuff", "press StuffBrief(Clone)#0 ShowStuffDetail", "press GearButtons[0] button", "press CraftResult ButtonClicked");
        Assert.Contains("ElementValue[12]: 5 - 8", Game.Play("press Stuff_detail ElementDetailDisplay", "look"));
        // the sword's skill, Double Strike, set in the first slot
        Assert.Contains("SkillText[0]: Double Strike", Game.Play("press Stuff_detail ElementDetailDisplay", "press SkillButtons[0] Click", "press Skill_UI ChangeSkill", "look"));
        // Slot 13 holds the set skill, "0", and must return to "999" once the gear is off.
        Assert.Equal("0", AF.User.user.Stuff[2][13]);
        string page = Game.Play("press GearButtons[0] unequip", "look", "key F5", "wait 1");
        Assert.Contains("EquipText[0]: Empty", page);
        Assert.Contains("SkillText[0]: No skill", page);
        User saved = Game.Saved();
        // Onuse[10] is the first gear slot of staff 2 (2 × 5); unequipping empties it and returns
        // the sword to the chest.
        Assert.Null(saved.Onuse[10]);
        Assert.Equal(new[] { "301" }, Ids(saved.Storage));
        Assert.Equal("999", saved.Stuff[2][13]);
    }

    [Fact]
    public void EmilAnselAndFayeShowTheirOwnGearBonus()
    {
        // Emil (37) strikes 10% harder with a two-handed weapon, Ansel (57) with a one-handed one; Faye (38)
        // guards with a tenth more of her shield's defence
        Shop(4, new int[0], u =>
        {
            foreach (int id in new[] { 37, 38, 57 })
            {
                u.Stuff[id] = new List<string> { "Hired", "120", "0", "10", "0", "10", "0", "10", "0", "10", "0", "10", "0", "999", "999", "999", "999", "999", "2" };
            }
            // Gear slots start at id × 5. The 10 - 20 weapons show as 11 - 22 with a tenth more;
            // the 50 - 60 shield shows as 55 - 66.
            u.Onuse[37 * 5] = new List<string> { "381", "1", "99", "10", "20", "0", "0", "0", "2", "30" };
            u.Onuse[57 * 5] = new List<string> { "301", "1", "99", "10", "20", "0", "0", "0", "2", "30" };
            u.Onuse[38 * 5] = new List<string> { "501", "1", "99", "50", "60", "0", "0", "0", "2", "30" };
        });
        Game.Play("press UI_shop ButtonStuff", "press StuffBrief(Clone)#0 ShowStuffDetail", "press Stuff_detail NextStuff");
        Assert.Contains("ElementValue[12]: 11 - 22", Game.Play("press Stuff_detail NextStuff", "press Stuff_detail ElementDetailDisplay", "look"));
        Assert.Contains("ElementValue[13]: 55 - 66", Game.Play("press Stuff_detail NextStuff", "press Stuff_detail ElementDetailDisplay", "look"));
        Assert.Contains("ElementValue[12]: 11 - 22", Game.Play("press Stuff_detail NextStuff", "press Stuff_detail ElementDetailDisplay", "look"));
    }

    [Fact]
    public void TwoHandsPushTheShieldOffAndAFullChestKeepsGearOn()
    {
        // a shield on, then the two-handed Bronze Axe: the shield goes back into the chest
        Shop(2, new[] { 516, 381 });
        // The shield 516 goes into Onuse[11], the second slot, before the axe is put on.
        Game.Play("press UI_shop ButtonStuff", "press StuffBrief(Clone)#0 ShowStuffDetail", "press GearButtons[1] button", "press CraftResult ButtonClicked");
        Game.Play("press GearButtons[0] button", "press CraftResult ButtonClicked");
        Assert.Equal("381", AF.User.user.Onuse[10][0]);
        Assert.Null(AF.User.user.Onuse[11]);
        Assert.Equal(new[] { "516" }, Ids(AF.User.user.Storage));

        // the chest full again: taking the axe off is refused
        AF.User.user.Storage.Add(Gear(301, 10));
        Assert.Contains("OverallText: The chest is full!", Game.Play("press GearButtons[0] unequip", "look"));
        Assert.Equal("381", AF.User.user.Onuse[10][0]);
        Assert.Equal(2, AF.User.user.Storage.Count);
    }

    [Fact]
    public void MasteredSkillsAreSetOnceAndTakenOff()
    {
        Shop(4, new int[0], u =>
        {
            // Both skills carry "999" at index 2, the place of staff 2, whose page is opened.
            u.StuffSkill[0] = Enumerable.Repeat("0", 58).ToList();
            u.StuffSkill[1] = Enumerable.Repeat("0", 58).ToList();
            u.StuffSkill[0][2] = "999";
            u.StuffSkill[1][2] = "999";
        });
        Game.Play("press UI_shop ButtonStuff", "press StuffBrief(Clone)#0 ShowStuffDetail");
        Game.Play("press SkillButtons[0] Click", "press Buttons[0] Click", "press DisplaySkillButton(Clone)#0 Click", "press Skill_UI ChangeSkill");
        // the same skill in a second slot is refused; the other one is taken
        string refused = Game.Play("press SkillButtons[1] Click", "press DisplaySkillButton(Clone)#0 Click", "press Skill_UI ChangeSkill", "look");
        Assert.Contains("OverallText: This skill is already set.", refused);
        Game.Play("press AF CloseOverallUI", "press DisplaySkillButton(Clone)#1 Click", "press Skill_UI ChangeSkill");
        Assert.Contains("SkillText[1]: <color=#ffff00ff>", Game.Play("press SkillButtons[0] TakeOffSkill", "look", "key F5", "wait 1"));
        // Slot 13 is empty again, slot 14 holds skill 1 and slot 15 was never touched.
        Assert.Equal(new[] { "999", "1", "999" }, Game.Saved().Stuff[2].Skip(13).Take(3));
    }

    [Fact]
    public void TheRosterPutsAStaffToWorkAndTakesHimOff()
    {
        // a Bronze Sword queued at the free forge
        Shop(10, new int[0], u => u.CraftList[0][4] = "331");
        // Reset 1 puts Ironfist ahead of Blackwater, so brief #0 is Ironfist here.
        string roster = Game.Play("press UI_shop ButtonStuff", "press Stuff_Overview Reset 1", "look");
        Assert.True(roster.IndexOf("Ironfist") < roster.IndexOf("Blackwater"));
        Assert.Contains("Info: Ironfist crafted", Game.Play("press StuffBrief(Clone)#0 workButton", "wait 30", "look"));
        // Cell 7, the forge, now holds Ironfist's id 5.
        Assert.Equal("5", AF.User.user.ShopItem[0][7]);
        Assert.Contains("StuffDetail[5]: No job", Game.Play("press StuffBrief(Clone)#0 workButton", "look", "key F5", "wait 1"));
        // Taken off, the forge cell returns to "0" and the sword he made is in the chest.
        Assert.Equal("0", Game.Saved().ShopItem[0][7]);
        Assert.Equal(new[] { "331" }, Ids(Game.Saved().Storage));
    }

    [Fact]
    public void TheStaffPageBrowsesAndRenamesOnceTheOwnerMayRename()
    {
        // 0 at index 5 means the owner's rename skill is owned; the default leaves the name field
        // locked.
        Shop(4, new int[0], u => u.bossskills[5] = 0);
        string page = Game.Play("press UI_shop ButtonStuff", "press StuffBrief(Clone)#0 ShowStuffDetail", "look");
        Assert.Contains("attribute[3]: 10", page);
        // Blackwater's attribute[3] is 10, Ironfist's STR 20.
        Assert.Contains("attribute[3]: 20", Game.Play("press Stuff_detail NextStuff", "look"));
        Assert.Contains("ElementText[12]: Physical ATK", Game.Play("press Stuff_detail ElementDetailDisplay", "look"));
        Game.Play("press Stuff_detail LastStuff", "type Inputf Smith", "key F5", "wait 1");
        Assert.Equal("Smith", Game.Saved().Stuff[2][0]);

        // without the owner's skill the name field takes no typing
        Shop(4, new int[0]);
        Game.Play("press UI_shop ButtonStuff", "press StuffBrief(Clone)#0 ShowStuffDetail");
        Assert.Contains("error:", Host.Execute("type Inputf Smith"));
        Assert.Equal("Blackwater", AF.User.user.Stuff[2][0]);
    }

    [Fact]
    public void DraggingStaffSwapsThemOrMovesToAFreeTable()
    {
        // Ironfist at the forge, which has a Bronze Sword queued; screen pixels of the tables' spots:
        // forge (454, 691), handwork (454, 556)
        Shop(10, new int[0], u =>
        {
            u.ShopItem[0][7] = "5";
            u.CraftList[0][4] = "331";
        });
        // Two drag presses and a short wait before the release stand for a held mouse button.
        string[] Drag(string who, int x, int y) => new[] { "mouse " + x + " " + y, "press " + who + " OnMouseDrag", "press " + who + " OnMouseDrag", "wait 0.2", "press " + who + " OnMouseUp" };
        Game.Play("press UI_shop DragModeStart");
        Game.Play(Drag("Char_prefab[2](Clone)", 454, 691));
        // Blackwater dropped on the occupied forge swaps with Ironfist, who goes to the furnace:
        // cells 6 to 8 read 5, 2, 0.
        Assert.Equal(new[] { "5", "2", "0" }, AF.User.user.ShopItem[0].Skip(6).Take(3));
        Game.Play(Drag("Char_prefab[5](Clone)", 454, 556));
        string after = Game.Play("press UI_shop DragModeStart", "wait 30", "look", "key F5", "wait 1");
        Assert.Contains("Info: Blackwater crafted", after);
        // Ironfist moved to the free handwork table leaves the furnace empty, and Blackwater at
        // the forge crafts the queued sword within the 30 seconds.
        Assert.Equal(new[] { "0", "2", "5" }, Game.Saved().ShopItem[0].Skip(6).Take(3));

        // dragged over Ironfist's table, then dropped on the floor: he goes back to his own
        Game.Play("press UI_shop DragModeStart", "mouse 454 556", "press Char_prefab[2](Clone) OnMouseDrag", "press Char_prefab[2](Clone) OnMouseDrag", "wait 0.2");
        // The point 700, 1000 lies on no table, so the drop is undone.
        Game.Play(Drag("Char_prefab[2](Clone)", 700, 1000));
        Assert.Equal(new[] { "0", "2", "5" }, AF.User.user.ShopItem[0].Skip(6).Take(3));
    }
}
