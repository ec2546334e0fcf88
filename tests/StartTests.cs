using Xunit;

// The start as a player meets it: the console's scenes built by the example, from a clean save.
public class StartTests
{
    [Fact]
    public void TheNewGamePageShowsItsTexts()
    {
        Game.Begin();
        string shown = Game.Play("press NewGame Press", "wait 1", "look");
        Assert.Contains("texts[0]: Enter your name", shown);
        Assert.Contains("texts[3]: OK", shown);
    }

    [Fact]
    public void TheShopShowsTheMoneyAndRunsHalfAMinute()
    {
        // Each test starts from a clean save, so the starting money comes from the game itself.
        Game.Begin();
        string shown = Game.Play("scene AF", "wait 2", "look");
        Assert.Contains("money: " + AF.User.user.money, shown);
        Assert.True(AF.User.user.money > 0);
        Assert.Contains("T: Tutorial / Welcome to your new weapon shop!", shown);
        // Half a minute of play must pass without any step failing.
        Game.Play("wait 30");
    }
}
