/*
 * Drives the shop's mission window through scripted presses, key presses and waits, then checks
 * the text that "look" prints and the saved User or PlayerPrefs values. Each test first seeds a
 * save through Game.InShop (directly or via OreMission) and only then plays, so the seed is what
 * the window opens on. Random requests keep their timers and done flags in PlayerPrefs keys
 * (RMTime, RMFinished, and the same names ending in 2 for the second request). Tests backdate
 * these keys to force a renewal without waiting minutes of play. Shown reaches a listed mission's
 * component so its button state can be read directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Missions (J21) and the story events that missions lead to (J36), played from the shop's mission window.
public class MissionTests
{
    // A save past the tutorial, the first mission done, and the ore mission (G4@N5, tab 1) open.
    static void OreMission(int ore)
    {
        Game.InShop(u =>
        {
            u.tutorial = 100;
            u.Mission[0] = 2;
            u.Mission[3] = 1;
            // The ore count is the held value shown against the five asked: 2 prints "2/5", 4
            // leaves the mission undeliverable, and 5 lets it be delivered.
            u.Material[4] = ore;
        });
    }

    static Mission Shown(int n)
    {
        // Takes the first object found under the indexed clone name, so n picks the same entry
        // that the "Mission(Clone)#n" presses use.
        return Host.Find("Mission(Clone)#" + n)[0].GetComponent<Mission>();
    }

    [Fact]
    public void MissionsShowGiverTextHeldAgainstAskedAndRewardAndTheRandomOnesRenew()
    {
        OreMission(2);
        string seen = Game.Play("press UI_shop ButtonMission", "press Mission_UI Reset 1", "look");
        Assert.Contains("MissionName: Rolf:Ore supply", seen);
        Assert.Contains("MissionDetail: Bring five pieces of bronze ore.", seen);
        Assert.Contains("Value: 2/5", seen);
        Assert.Contains("Reward: Reward:Antidote x 2,Pickaxe x 1", seen);
        // the two random missions come first, each with its timer
        Assert.Equal(3, Host.Find("Mission(Clone)").Count);
        // Only the random requests print a "Time: " line, so two of the three listed missions
        // carry one.
        Assert.Equal(2, seen.Split('\n').Count(l => l.StartsWith("Time: ")));

        // the first one's 5 minutes are over: a new one is drawn
        PlayerPrefs.SetString("RMTime", DateTime.Now.AddMinutes(-6).ToString());
        // With the timer six minutes back, past its five minutes, and the request marked finished,
        // the next frame must draw a new one; the checks below expect the flag cleared and the
        // time reset to within the last minute.
        PlayerPrefs.SetInt("RMFinished", 1);
        Game.Play("wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("RMFinished"));
        Assert.True(Convert.ToDateTime(PlayerPrefs.GetString("RMTime")) > DateTime.Now.AddMinutes(-1));
    }

    [Fact]
    public void DeliveringAMetMissionPaysItMarksItDoneAndRenewsTheList()
    {
        OreMission(5);
        // Opens the window, switches to tab 1, delivers the third listed mission, then saves with
        // F5 and waits a second for the save.
        Game.Play("press UI_shop ButtonMission", "press Mission_UI Reset 1", "press Mission(Clone)#2 Deliver", "key F5", "wait 1");
        User saved = Game.Saved();
        // Mission state 2 marks mission 3 as done, and mission 6 now reads 1, open.
        Assert.Equal(2, saved.Mission[3]);
        Assert.Equal(1, saved.Mission[6]);
        // All five ore are taken, leaving none, and the reward's items are stored as two of one
        // and one of the other.
        Assert.Equal(0, saved.Material[4]);
        Assert.Equal(2, saved.Material[729]);
        Assert.Equal(1, saved.Material[737]);
        Assert.DoesNotContain("Ore supply", Game.Play("look"));
    }

    [Fact]
    public void AMissionNotMetCannotBeDelivered()
    {
        OreMission(4);
        Game.Play("press UI_shop ButtonMission", "press Mission_UI Reset 1");
        Assert.Contains("Value: 4/5", Game.Play("look"));
        // Holding 4 of 5 leaves the deliver button not interactable.
        Assert.False(Shown(2).deliver.interactable);
        // its deliver button is off: the press is refused, nothing taken or paid
        Assert.Contains("is off", Game.Play("press Mission(Clone)#2 Deliver"));
        Assert.Equal(4, AF.User.user.Material[4]);
        Assert.Equal(1, AF.User.user.Mission[3]);
    }

    [Fact]
    public void DeliveringGearTakesOnlyTheGearsThatFitAndARandomOneRenewedMeanwhileCanBeDelivered()
    {
        // Builds a ten-cell storage entry with the id in cell 0 and the ATK in cells 3 and 4; for
        // example gear(331, 9) gives "331","0","0","9","9",... and the final check reads cell 4.
        Func<int, int, List<string>> gear = (id, atk) =>
            new List<string> { id + "", "0", "0", atk + "", atk + "", "0", "0", "0", "0", "10" };
        Game.InShop(u =>
        {
            u.tutorial = 100;
            u.Mission[0] = 2;
            u.Mission[4] = 1;               // a bronze sword with ATK 8 or more
            u.money = 0;
            // A fresh all-false array of the same length clears every craft flag, so only the one
            // set below is open.
            u.CraftAvailable = new bool[u.CraftAvailable.Length];
            u.CraftAvailable[301] = true;   // random requests ask for wooden swords
            u.Storage.Add(gear(331, 5));
            // Only the ATK 9 sword meets the rule of ATK 8 or more, so the ATK 5 one must stay in
            // storage.
            u.Storage.Add(gear(331, 9));
            // Five wooden swords at ATK 3, enough for whatever count the renewed request asks.
            for (int i = 0; i < 5; i++)
            {
                u.Storage.Add(gear(301, 3));
            }
        });
        // the second random request was done and its 30 minutes run out while the window is open
        PlayerPrefs.SetInt("RMNPC2", 3);
        // Thirty-one minutes back is past the request's thirty, so opening the window renews it.
        PlayerPrefs.SetString("RMTime2", DateTime.Now.AddMinutes(-31).ToString());
        PlayerPrefs.SetInt("RMFinished2", 1);
        Game.Play("press UI_shop ButtonMission", "press Mission_UI Reset 1", "wait 0.1");
        // The requirement is read as in the "G4@N5" form: the part after '@' loses its first
        // character, so "N3" becomes 3, the number of wooden swords asked.
        int asked = int.Parse(PlayerPrefs.GetString("RMRequirement2").Split('@')[1].Substring(1));
        // The stored price is parsed after dropping its first character.
        int price = int.Parse(PlayerPrefs.GetString("RMPrice2").Substring(1));
        string seen = Game.Play("press Mission(Clone)#1 Deliver", "press Mission(Clone)#2 Deliver", "look");
        Assert.Contains("MissionDetail: Done! A new request comes soon.", seen);
        // Money started at 0, so the total must be the random request's price plus 800 from the
        // other delivery.
        Assert.Equal(price + 800, AF.MC.getmoney());
        // Left in storage: the ATK 5 bronze sword first, then the wooden swords the request did
        // not take.
        Assert.Equal(new[] { "331:5" }.Concat(Enumerable.Repeat("301:3", 5 - asked)),
            AF.User.user.Storage.Select(g => g[0] + ":" + g[4]));
    }

    [Fact]
    public void AMissionWithAnEventPlaysTheStoryAndTheEventPaysTheReward()
    {
        Game.InShop(u =>
        {
            u.tutorial = 100;
            u.Mission[0] = 2;
            u.Mission[5] = 1;
            u.money = 1000;
        });
        // The delivery starts the story; two seconds let its first line show.
        Game.Play("press UI_shop ButtonMission", "press Mission(Clone) Deliver", "wait 2");
        Assert.Contains("Owen: Show a wanderer", Game.Play("look"));
        Assert.True(AF.EC.Onevent);
        // Twenty more seconds let the story end before F5 saves the result.
        Game.Play("wait 20", "key F5", "wait 1");
        Assert.False(AF.EC.Onevent);
        Assert.Equal(2, Game.Saved().Mission[5]);
        // The event's reward shows up as a filled Stuff[3] entry.
        Assert.NotNull(Game.Saved().Stuff[3]);
    }

    [Fact]
    public void ShowDetailSaysWhereAMissingThingComesFrom()
    {
        OreMission(0);
        Game.Play("press UI_shop ButtonMission", "press Mission_UI Reset 1", "press Mission(Clone)#2 ShowDetail");
        // With no ore held, the detail lists both places the ore comes from.
        Assert.Contains("OverallText: Green Meadow Easy / Green Meadow Normal", Game.Play("look"));
    }
}
