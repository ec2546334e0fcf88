using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// A new game in the "NewGame" scene (ShowControl, Petchoose): name, sex, pet, the intro, then the shop.
public class NewGameTests
{
    static string Line(int n)
    {
        return MyDbpass_Sys.instance.NewGameLines()[n][0];
    }

    static int ShownPet()
    {
        // The first object in the scene that has a Petchoose.
        return UnityEngine.Engine.Objects.Select(g => g.GetComponent<Petchoose>()).First(p => p != null).PetID;
    }

    [Fact]
    public void ANewGameSavesTheChoicesPlaysTheIntroAndOpensTheShop()
    {
        Game.Begin(3);
        Game.Play("scene NewGame", "type inputfield Aria", "press SexButton[1] Press", "press OK Press");
        // PetRight moves to the next of the 8 pets and wraps from 7 back to 0.
        int pet = (ShownPet() + 1) % 8;
        Game.Play("press PetRight Press", "press Start Press");

        User saved = Game.Saved();
        // SexButton[1] chose owner 1.
        Assert.Equal(1, saved.BossID);
        Assert.Equal("Aria", saved.playerName);
        Assert.Equal(pet, saved.PetID);
        Assert.Equal(0, saved.money);
        // A new game starts at tutorial step 0 with no money.
        Assert.Equal(0, saved.tutorial);

        // the intro's lines come one by one, every 4 seconds
        string first = Game.Play("wait 1", "look");
        Assert.Contains(Line(0), first);
        Assert.DoesNotContain(Line(1), first);
        Assert.Contains(Line(1), Game.Play("wait 4", "look"));
        string last = Game.Play("wait 90", "look");
        Assert.Contains(Line(11), last);
        Assert.DoesNotContain(Line(7), last);

        // its end opens the shop on the new save: the chosen owner, the purse for the tutorial's first buys
        string shop = Game.Play("wait 10", "look");
        Assert.Equal("AF", SceneManager.ActiveScene);
        Assert.Equal("Aria", AF.User.user.playerName);
        Assert.Equal(pet, AF.UI_s.petID);
        // The owner's prefab follows the saved BossID 1.
        Assert.StartsWith("Char_prefab[1]", AF.MC.Boss.name);
        Assert.Contains("money: " + AF.User.user.money, shop);
        Assert.True(AF.User.user.money > 0);
    }

    [Fact]
    public void TagsInAnIntroLineWrapEachOfItsLetters()
    {
        // the owner's first line in the intro, worded with tags as a translation may word it
        Game.Worded(MyDbpass_Sys.instance.NewGameLines()[12], "<b>Hi</b>, <color=#ffff00ff>Aria</color> and <color=#00ff00ff>Bo</color>!", () =>
        {
            Game.Begin();
            Game.Play("scene NewGame", "type inputfield Aria", "press OK Press", "press Start Press");
            string said = Game.Play("wait 40", "look");
            // Each letter gets its own copy of the tags around it; untagged text is left as it is.
            Assert.Contains("<b>H</b><b>i</b>, <color=#ffff00ff>A</color>", said);
            Assert.Contains("<color=#00ff00ff>B</color><color=#00ff00ff>o</color>!", said);
        });
    }

    [Fact]
    public void AnEmptyNameIsRefusedAndSkipEndsTheIntroAtOnce()
    {
        Game.Begin();
        Game.Play("scene NewGame");
        string page = Game.Play("look");
        // With an empty name the press changes nothing and no save is written.
        Game.Play("type inputfield ", "press OK Press");
        Assert.Equal(page, Game.Play("look"));
        Assert.Null(Game.Saved().playerName);

        Game.Play("type inputfield Bo", "press OK Press", "press Start Press", "press Skip Press", "wait 0.2");
        Assert.Equal("AF", SceneManager.ActiveScene);
        // No sex was chosen, so the owner stays 0.
        Assert.Equal(0, AF.User.user.BossID);
        Assert.Equal("Bo", Game.Saved().playerName);
    }
}
