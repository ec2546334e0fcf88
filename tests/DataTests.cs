using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using Xunit;

// The tables in data/ as the jobs read them (MyDbpass_Sys), and the save of a slot (MyDbpass_User).
public class DataTests
{
    [Fact]
    public void AnEnemyRowFillsTheFightersFigures()
    {
        // enemy 2, the Meadow Slime of the Green Meadow, as AdvantureControl.FightPreparation loads it
        Game.InShop(u => u.tutorial = 100);
        StaffClass slime = new StaffClass();
        AF.StaffDB.PutDBinEnemy(ref slime, 2);
        Assert.Equal("<color=#ff0000ff>Meadow Slime</color>", slime.Name);
        Assert.Equal(30, slime.HP);
        Assert.Equal(new[] { 30, 5, 5, 5, 5, 5 }, slime.Attribute);
        Assert.Equal(4, slime.ATKmin0);
        Assert.Equal(1, slime.DEFmin);
        Assert.False(slime.Staff);
    }

    [Fact]
    public void ReadLineNewAndReadIDAnswerAsTheirCallersExpect()
    {
        MyDbpass_Sys sys = MyDbpass_Sys.instance;
        // the row with its ID in front: Mission.Deliver reads the event at [11], the requirement at [10]
        List<string> mission = sys.ReadLineNew(5, sys.Mission());
        Assert.Equal("5", mission[0]);
        Assert.Equal(sys.Mission()[5][9], mission[10]);
        Assert.Equal("1", mission[11]);
        // The ID one past the last row gives null rather than throwing.
        Assert.Null(sys.ReadLineNew(sys.Mission().Length, sys.Mission()));
        // the missions of event 1 (EventControl), the areas whose enemies include the slime (Mission.ShowDetail)
        Assert.Equal(new List<int> { 5 }, sys.readID(sys.Mission(), 10, "1"));
        Assert.Contains(0, sys.readID(sys.Adv(), 4, "2"));
        // No matching row gives an empty list, not null.
        Assert.Empty(sys.readID(sys.Mission(), 10, "no such event"));
    }

    [Fact]
    public void ASavedUserLoadsAgainEqualAlsoWhenSavedOnAThread()
    {
        Game.Begin();
        // Without IncludeFields the serializer skips public fields, so the two saves would compare
        // equal even if none of their fields matched.
        var options = new JsonSerializerOptions { IncludeFields = true };
        MyDbpass_User db = new MyDbpass_User(3);
        db.user.playerName = "Tester";
        db.user.money = 1234;
        db.user.Material[4] = 7;
        db.user.Storage.Add(new List<string> { "331", "0", "0", "5", "6", "0", "0", "0", "2", "24" });
        db.user.Mission[5] = 2;
        db.SaveAll();
        Assert.Equal(JsonSerializer.Serialize(db.user, options), JsonSerializer.Serialize(new MyDbpass_User(3).user, options));
        // Slot 4 was never saved, so it loads as a new game: slots do not share a file.
        Assert.Equal(0, new MyDbpass_User(4).user.money);

        // as AutoSave runs it: saving set, SaveAll on a thread; saving is false at its end
        db.user.money = 99;
        db.saving = true;
        Thread thread = new Thread(new ThreadStart(db.SaveAll));
        thread.Start();
        // Joined before the asserts, so the thread's write and its reset of saving have happened.
        thread.Join();
        Assert.False(db.saving);
        Assert.Equal(99, new MyDbpass_User(3).user.money);
    }
}
