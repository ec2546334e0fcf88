/*
 * Checks the shop menu's enemy, material and achievement books, and the unlocking of achievements
 * during play. Each test starts a fresh world with Game.InShop and edits the new save first. It
 * then plays console commands with Game.Play and reads the printed "look" text. The achievement
 * tests also read PlayerPrefs keys, the Animator "Show" flag on AF.ach, and
 * SteamUserStats.Achievements, which Game.Begin clears for each world.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

// The books of the shop's menu (J22 enemies, J23 materials, J24 achievements) and the unlocking of
// achievements in play with the platform hearing of them (J25).
public class BookTests
{
    /// <summary>
    /// Builds a row of the given number of "0" cells, so that a single index such as 16 can then be
    /// set.
    /// </summary>
    static List<string> Row(int cells)
    {
        return Enumerable.Repeat("0", cells).ToList();
    }

    [Fact]
    public void EnemyBookListsTheEnemiesMetByDifficultyWithTheDropsFound()
    {
        Game.InShop(u =>
        {
            u.tutorial = 100;
            u.Advanture[0][15] = "3";       // Meadow Slimes beaten on Easy
            u.Advanture[2] = Row(22);
            u.Advanture[2][16] = "1";       // a Strong Meadow Rabbit on Hard
            // Enemy 2 gets its second flag set; the assertions below expect a named drop at
            // enemy_texts[3] and ??? at enemy_texts[4].
            u.EnemyAvailable[2] = new List<string> { "0", "1", "0", "0" };
        });
        string easy = Game.Play("press UI_shop ButtonEnemy", "look");
        Assert.Contains("Label: Easy", easy);
        Assert.Contains("Label: Hard", easy);
        Assert.Contains("SkillName: Meadow Slime", easy);
        // The rabbit was beaten only on Hard, so the Easy page, which opens first, leaves it out.
        Assert.DoesNotContain("SkillName: Meadow Rabbit", easy);
        Assert.Contains("enemy_texts[0]: Meadow Slime", easy);
        Assert.Contains("enemy_texts[3]: Meadow Hide", easy);
        Assert.Contains("enemy_texts[4]: ???", easy);

        // Buttons[6] switches the book to the Hard page, which lists the rabbit and no longer
        // shows the slime.
        string hard = Game.Play("press Buttons[6] Click", "look");
        Assert.Contains("SkillName: Strong Meadow Rabbit", hard);
        Assert.DoesNotContain("SkillName: Meadow Slime", hard);
    }

    [Fact]
    public void MaterialsHeldAreListedWithTheirCounts()
    {
        Game.InShop(u =>
        {
            u.tutorial = 100;
            u.Material[4] = 7;
        });
        string seen = Game.Play("press UI_shop ButtonMaterial", "look");
        // Joining the printed lines with " / " lets a name and the count on the line after it be
        // matched as one string.
        Assert.Contains("name: Bronze Ore / number: 7", string.Join(" / ", seen.Split('\n')));
        Assert.Equal(2, seen.Split('\n').Count(l => l.StartsWith("name: ")));
    }

    [Fact]
    public void AchievementListShowsEachDoneOrItsProgress()
    {
        Game.InShop(u =>
        {
            u.tutorial = 100;
            u.money = 5000;
        });
        // With AchCraft at 12, that achievement should print its progress as 12/100. ACHPE40 set
        // to 0 marks achievement 40 as held, the same key form a delivery writes for achievement
        // 0.
        PlayerPrefs.SetInt("AchCraft", 12);
        PlayerPrefs.SetInt("ACHPE40", 0);
        string seen = string.Join(" / ", Game.Play("press AchievementButton Press", "look").Split('\n'));
        // Money of 5000 prints as progress against the 10,000 goal.
        Assert.Contains("achname: Small Business / achdetail: Have 10,000 gold at once. / Finished: 5000/10000", seen);
        Assert.Contains("Finished: Completed / achname: ", seen);
        Assert.Contains("Finished: 12/100", seen);
        Assert.Contains("Finished: Not yet", seen);
    }

    [Fact]
    public void AchievementUnlockedInPlayShowsIsKeptAndReachesSteamAlsoAtTheNextStart()
    {
        Game.InShop(u =>
        {
            u.tutorial = 100;
            u.money = 9800;
        });
        // the first order pays 300: the shop holds 10,000 gold
        Game.Play("press UI_shop ButtonMission", "press Mission(Clone) Deliver");
        Assert.Contains("text_name: Small Business", Game.Play("look"));
        // Right after the unlock the popup shows, ACHPE0 holds 0 (the -1 default would mean it was
        // never set), and the platform has wsfach0.
        Assert.True(AF.ach.GetComponent<Animator>().GetBool("Show"));
        Assert.Equal(0, PlayerPrefs.GetInt("ACHPE0", -1));
        Assert.Contains("wsfach0", SteamUserStats.Achievements);
        Game.Play("wait 4");
        Assert.False(AF.ach.GetComponent<Animator>().GetBool("Show"));

        // Steam missed it (offline): the next start sends it
        SteamUserStats.Achievements.Clear();
        // Engine.Reset followed by loading Start acts as a new launch. The list then holding
        // exactly wsfach0 shows that the start sends the held achievement again.
        Engine.Reset();
        Game.Play("scene Start");
        Assert.Equal(new[] { "wsfach0" }, SteamUserStats.Achievements);
    }

    [Fact]
    public void AnAchievementQueuedBehindAnotherShowsItsFullTimeAfterIt()
    {
        Game.InShop(u =>
        {
            u.tutorial = 100;
            u.money = 9800;
        }, 2);
        // 99 plus this click's gain makes the 100 that unlocks Lucky Pet I.
        PlayerPrefs.SetInt("AchPetMoney", 99);
        // 10,000 gold, and two seconds later the pet's coin makes 100 from the pet: that popup waits its turn
        Game.Play("press UI_shop ButtonMission", "press Mission(Clone) Deliver", "wait 2", "press UI_shop PetOnClick");
        Assert.Equal(100, PlayerPrefs.GetInt("AchPetMoney"));
        Assert.Contains("text_name: Small Business", Game.Play("look"));
        // At 4.5 seconds after the delivery, the second popup is up. Had it counted its three
        // seconds from its unlock at 2 seconds, it would be gone by 5 and would not still show at
        // 6.5.
        Assert.Contains("text_name: Lucky Pet I", Game.Play("wait 2.5", "look"));
        Assert.True(AF.ach.GetComponent<Animator>().GetBool("Show"));
        // its three seconds are its own
        Game.Play("wait 2");
        Assert.True(AF.ach.GetComponent<Animator>().GetBool("Show"));
        Game.Play("wait 1.5");
        Assert.False(AF.ach.GetComponent<Animator>().GetBool("Show"));
    }

    [Fact]
    public void AnAchievementAlreadyHeldShowsNoPopupAgain()
    {
        Game.InShop(u =>
        {
            u.tutorial = 100;
            u.money = 9800;
        });
        PlayerPrefs.SetInt("ACHPE0", 0);
        Game.Play("press UI_shop ButtonMission", "press Mission(Clone) Deliver");
        Assert.DoesNotContain("text_name:", Game.Play("look"));
        Assert.False(AF.ach.GetComponent<Animator>().GetBool("Show"));
        // the platform is told all the same
        Assert.Contains("wsfach0", SteamUserStats.Achievements);
    }

    [Fact]
    public void OnWeGameTheLaunchCheckQuitsTheGame()
    {
        Game.Begin();
        Engine.Reset();
        GameObject go = new GameObject("PlatFormSwitch");
        // Adding both components while the object is inactive lets _platform be set to wegame
        // before their startup runs on SetActive(true).
        go.SetActive(false);
        go.AddComponent<PlatFormSwitch>()._platform = PlatFormSwitch.platform.wegame;
        go.AddComponent<PlatFormPointer>();
        go.SetActive(true);
        Assert.True(Application.isQuitting);
        Assert.Empty(Engine.Errors);
    }
}
