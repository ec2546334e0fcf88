using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Starts the game as the host does, in a world of its own: the save and settings in a new folder,
// the example's scenes registered, "Start" loaded; then plays a player's commands through the host.
public static class Game
{
    static bool registered;

    public static void Begin(int seed = 1)
    {
        // Clears the objects left over from the previous test's world.
        Engine.Reset();
        // A new folder for each run, so no save or setting from another test is read.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "wsf-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        // Seeded, so the same seed gives the same rolls each run.
        UnityEngine.Random.InitState(seed);
        Steamworks.SteamUserStats.Achievements.Clear();
        // the game's statics, as a new run of the program has them
        AF.OnAdvanturePage = false;
        AF.Dragable = false;
        // registered is static: scenes are registered once per process, not once per Begin.
        if (!registered)
        {
            Host.RegisterScenes();
            registered = true;
        }
        Play("scene Start");
    }

    // Begins a world whose save (slot 0) is a new game changed by prepare, then opens the shop.
    public static void InShop(Action<User> prepare, int seed = 1)
    {
        Begin(seed);
        MyDbpass_User db = new MyDbpass_User(0);
        prepare(db.user);
        db.SaveAll();
        Play("scene AF");
    }

    // Runs the commands; a script error or a failed command fails the test. Returns what they printed.
    public static string Play(params string[] lines)
    {
        string all = "";
        foreach (string line in lines)
        {
            if (line == "key F5")
            {
                WaitForSave(); // as a player waits while the autosave's icon shows
            }
            string output = Host.Execute(line);
            // The host reports a script error as text; any "error:" in the output fails the test
            // here.
            Assert.DoesNotContain("error:", output);
            all += output + "\n";
        }
        return all;
    }

    // Plays with the English text of a table's row worded otherwise, as a translation may word it.
    public static void Worded(List<string> row, string text, Action play)
    {
        string old = row[0];
        row[0] = text;
        try
        {
            play();
        }
        finally
        {
            // Restored in finally, because the table rows are shared through MyDbpass_Sys.instance
            // and a failed assert would otherwise leave the changed text for later tests.
            row[0] = old;
        }
    }

    public static User Saved()
    {
        WaitForSave();
        // Reads the slot the game is playing, as stored under "Player".
        return new MyDbpass_User(PlayerPrefs.GetInt("Player")).user;
    }

    // the autosave writes on a thread of its own
    static void WaitForSave()
    {
        // Waits at most 1000 x 10 ms = 10 seconds, then returns even if saving is still set.
        for (int i = 0; i < 1000 && AF.User != null && AF.User.saving; i++)
        {
            System.Threading.Thread.Sleep(10);
        }
    }
}
