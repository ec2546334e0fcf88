using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The session around the play (JOBS J26-J35): save, autosave, pause and quit, game speed, the tutorial,
// the pet and the owner, the info pop-ups, the screenshot button and the customer's voice.
public class SessionTests
{
    // A shop past the tutorial: a craft table with the first staff at work, a chest holding two swords.
    static void Shop(User u)
    {
        u.tutorial = 100;
        u.money = 1000;
        u.storage = 10;
        // Cells 2 and 5 at level 1 (the craft table and the chest opened by button 20), with staff
        // 2 at cell 8.
        u.ShopItem[0] = new List<string> { "0", "0", "1", "0", "0", "1", "0", "0", "2", "0", "0", "0", "0" };
        // The price is 20, so each sale pays 20.
        u.Storage.Add(new List<string> { "301", "0", "99", "5", "6", "0", "0", "0", "2", "20" });
        u.Storage.Add(new List<string> { "301", "0", "99", "5", "6", "0", "0", "0", "2", "20" });
    }

    static bool Shown(string name)
    {
        return Host.Find(name).Count > 0;
    }

    // Whether menu button i (UI_shop.MyGameobjects) can be clicked.
    static bool Open(int i)
    {
        return Host.Find("MyGameobjects[" + i + "]")[0].GetComponent<Button>().interactable;
    }

    // Opens the chest and sells its first gear: the customer pays and shows up.
    const string Sell = "press ShopItemButtons[20] click|wait 1|press CraftResult ButtonClicked";

    // Closes the message panel.
    const string Ok = "press OverallButton_frame Press|";

    static string Play(string lines)
    {
        return Game.Play(lines.Split('|'));
    }

    [Fact]
    public void F5_and_the_pause_menu_save_the_game_and_a_new_start_continues_from_it()
    {
        Game.InShop(Shop);
        Play(Sell);
        // A sale alone does not save: the saved money is still 1000.
        Assert.Equal(1000, Game.Saved().money);
        Game.Play("key F5");
        // 1000 + 20.
        Assert.Equal(1020, Game.Saved().money);
        // One of the two swords is left.
        Assert.Single(Game.Saved().Storage);

        Play(Sell);
        Assert.Contains("SaveText: Saved!", Play("press UI_shop ButtonPurse|press Purse_UI Save|wait 1|look"));
        // 1040 after the second sale, saved from the pause menu and loaded by Continue.
        Assert.Contains("money: 1040", Play("scene Start|press Continue Press|wait 1|look"));
    }

    [Fact]
    public void Autosave_runs_every_ten_minutes_of_play_unless_turned_off()
    {
        // at 3x, ten minutes of play pass in 200 seconds
        Game.InShop(Shop);
        // 195 s at 3x is 585 s of play, under the 600 of ten minutes; after 10 s more it is 615.
        Play(Sell + "|key Alpha3|wait 195");
        Assert.Equal(1000, Game.Saved().money);
        Game.Play("wait 10");
        Assert.Equal(1020, Game.Saved().money);

        Game.Begin();
        // "Auto" at 1 turns autosave off; it is set before the shop scene loads and reads it.
        PlayerPrefs.SetInt("Auto", 1);
        MyDbpass_User db = new MyDbpass_User(0);
        Shop(db.user);
        db.SaveAll();
        Play("scene AF|" + Sell + "|key Alpha3|wait 205");
        // 205 s at 3x is 615 s of play, with no save.
        Assert.Equal(1000, Game.Saved().money);
    }

    [Fact]
    public void Pause_closes_the_top_window_first_resumes_and_asks_before_quitting_or_exiting()
    {
        Game.InShop(Shop);
        // Speed 2, then Esc pauses: the pause menu opens and time stops.
        Play("key Alpha2|key Escape");
        Assert.True(Shown("Purse_UI"));
        Assert.Equal(0, Time.timeScale);
        // Esc closes the window on top first and leaves the pause menu open.
        Play("press UI_shop ButtonMission|key Escape");
        Assert.False(Shown("Mission_UI"));
        Assert.True(Shown("Purse_UI"));
        Play("key Escape");
        Assert.False(Shown("Purse_UI"));
        // Resuming brings back speed 2, not 1.
        Assert.Equal(2, Time.timeScale);

        Play("press UI_shop ButtonPurse|press Purse_UI ActAsk 0");
        // ActAsk 0 asks question 0 only.
        Assert.True(Shown("Questions[0]"));
        Assert.False(Shown("Questions[1]"));
        Play("press Ask No");
        Assert.False(Shown("Ask"));
        Assert.Contains("Title: Weapon Shop Fantasy", Play("press Purse_UI ActAsk 0|press Ask Yes|look"));
        // The answer to question 0 goes back to the title scene.
        Assert.Equal("Start", SceneManager.ActiveScene);

        Play("scene AF|press UI_shop ButtonPurse|press Purse_UI ActAsk 1|press Ask Yes");
        // The answer to question 1 quits, with AllowQuiting set.
        Assert.True(Application.isQuitting);
        Assert.True(AF.MC.AllowQuiting);
    }

    [Fact]
    public void Speed_keys_make_crafting_run_that_much_faster()
    {
        Game.InShop(Shop);
        Play("press ShopItemButtons[8] click|press DisplayingGearButton(Clone)#0 DisplayGearDetail");
        float normal = CraftSeconds();
        Play("key Alpha3");
        Assert.Equal(3, AF.MC.currentspeed);
        Assert.Equal(3, Time.timeScale);
        float fast = CraftSeconds();
        // A range rather than exactly 3, as time is counted in 0.1 s steps.
        Assert.InRange(normal / fast, 2.5f, 3.5f);
    }

    // Crafts the gear shown at the open table; the seconds of play until it is done.
    static float CraftSeconds()
    {
        // The count of "crafted" in the page; the craft is done when it changes.
        int done = Host.Look().Split("crafted").Length;
        Play("press DisplayingGearButton(Clone)#0 DisplayGearDetail");
        float t = 0;
        // Capped at 60 seconds, so a craft that never ends cannot hang the test.
        for (; Host.Look().Split("crafted").Length == done && t < 60; t += 0.1f)
        {
            Play("wait 0.1");
        }
        return t;
    }

    [Fact]
    public void The_tutorial_pages_follow_the_first_steps_and_open_the_menu_buttons()
    {
        Game.InShop(u => { });
        Assert.Contains("Welcome", Play("look"));
        // Button 4 is open from the start; button 2 is not yet.
        Assert.True(Open(4));
        Assert.False(Open(2));
        // the page names the table as the shop sells it
        string shop = Regex.Replace(Play("press UI_shop ButtonShop|look"), "<[^>]*>", "");
        Assert.Contains("Buy a Craft Table", shop);
        Assert.Contains("Descriptions[2]: Craft Table", shop);
        Play("press Shop_item_purchase Purchase 2");
        Assert.Contains("buy a <color", Play("look"));
        Play("press Shop_item_purchase Purchase 5");
        // Buying the chest opens button 2.
        Assert.True(Open(2));
        Play("press UI_shop ButtonStuff|press StuffBrief(Clone) workButton|press ShopItemButtons[8] click");
        Assert.Contains("This is the craft menu", Play("look"));
        // ResetTutor -1 goes back one page.
        Assert.Contains("Your staff is at the table", Play("press Tutor_UI ResetTutor -1|look"));
        Play("press DisplayingGearButton(Clone)#0 DisplayGearDetail|press DisplayingGearButton(Clone)#0 DisplayGearDetail|wait 30");
        Assert.Contains("A customer is waiting", Play("look"));
        Assert.True(Open(5));
        // The tutorial is at step 4 once a customer is waiting.
        Assert.Equal(4, AF.User.user.tutorial);

        Play("press Tutor_UI Close");
        Assert.False(Shown("Tutor_UI"));
        Assert.True(Open(6));
        // out of the tutorial the keys work: Esc closes the staff list left open, then pauses
        Play("key Escape");
        Assert.False(Shown("Stuff_Overview"));
        Play("key Escape");
        Assert.True(Shown("Purse_UI"));
    }

    [Fact]
    public void A_save_in_the_tutorial_opens_it_again_at_its_step_and_the_keys_answer_once_it_is_closed()
    {
        Game.InShop(u => { });
        Play("press UI_shop ButtonShop|press Shop_item_purchase Purchase 2|press Shop_item_purchase Purchase 5");
        // Saved during the tutorial, then the shop scene is loaded again.
        Play("press UI_shop ButtonPurse|press Purse_UI Save|wait 1|scene Start|scene AF");
        Assert.Contains("Good! Open the", Play("look"));
        Assert.True(Open(2));
        // After the reload button 2 is open and button 4 is not.
        Assert.False(Open(4));

        Play("press Tutor_UI Close|key Escape");
        Assert.True(Shown("Purse_UI"));
    }

    [Fact]
    public void The_pet_now_and_then_drops_a_coin_else_it_barks()
    {
        Game.InShop(Shop, 3);
        string seen = "";
        bool coin = false;
        // Ten clicks under seed 3.
        for (int i = 0; i < 10; i++)
        {
            seen += Play("press UI_shop PetOnClick|wait 0.3|look");
            coin |= Shown("PetCoin(Clone)");
        }
        // 1..2 money a coin, and not every click a coin
        Assert.True(coin);
        // At least one coin, and at least one bark, so at most 9 coins of 1..2 money: 1000 + 1 to
        // 1000 + 18.
        Assert.InRange(AF.MC.getmoney(), 1001, 1018);
        Assert.Contains("Woof!", seen);
    }

    [Fact]
    public void Tags_in_a_tutorial_page_and_in_the_pets_bark_wrap_each_letter_and_a_second_bark_starts_clean()
    {
        Game.Worded(MyDbpass_Sys.instance.Tutorial()[0], "Press <b>F5</b>, the <color=#ffff00ff>Shop</color> or <color=#00ff00ff>Go</color>!", () =>
        {
            Game.InShop(u => { });
            string page = Play("look");
            Assert.Contains("<b>F</b><b>5</b>,", page);
            // "Shop" is wrapped letter by letter, so its last letter sits in its own tag.
            Assert.Contains("<color=#ffff00ff>p</color> or", page);
            Assert.Contains("<color=#00ff00ff>G</color><color=#00ff00ff>o</color>!", page);
        });
        Game.Worded(MyDbpass_Sys.instance.Language()[279], "<b>Woof</b>, woof, woof!", () =>
        {
            // two barks, no coin: the second click comes while the first bark is still typed
            Game.InShop(Shop, 1);
            string bark = Play("press UI_shop PetOnClick|wait 0.1|press UI_shop PetOnClick|wait 1|look");
            Assert.Equal(1000, AF.MC.getmoney());
            // The bark appears once and whole: the second bark does not carry letters over from
            // the first.
            Assert.Contains("<b>W</b><b>o</b><b>o</b><b>f</b>, woof, woof!", bark);
        });
    }

    [Fact]
    public void The_owner_says_a_line_when_clicked()
    {
        Game.InShop(Shop);
        string said = Play("press UI_shop ShowBossClicked|wait 1|look");
        // The owner's lines are strings 226 to 231.
        Assert.Contains(Enumerable.Range(226, 6), n => said.Contains(AF.MC.GetString(n)));
    }

    [Fact]
    public void Info_popups_show_what_the_code_puts_in_the_message_panel()
    {
        Game.InShop(u =>
        {
            // a stable with a second staff, who met the meadow's first monster; the first staff knows skill 1
            Shop(u);
            // Cell 4 at level 1 (the stable), with staff 3 at cell 10.
            u.ShopItem[0][4] = "1";
            u.ShopItem[0][10] = "3";
            u.Stuff[3] = new List<string>(u.Stuff[User.FirstStaff]);
            u.Onuse[3 * 5] = new List<string> { "331", "0", "99", "5", "8", "0", "0", "0", "2", "24" };
            // The first monster of area 0 is marked as met.
            u.Advanture[0][15] = "1";
            u.Stuff[User.FirstStaff][13] = "1";
            // A row for every staff, all "0", so skill 1 shows EXP 0.
            u.StuffSkill[1] = Enumerable.Repeat("0", User.StaffCount).ToList();
        });
        Play("press ShopItemButtons[8] click|press DisplayingGearButton(Clone)#0 DisplayGearDetail|press Craft_UI DisplayMaterialResource 0");
        Assert.Contains("OverallText: Green Meadow Easy", Play("look"));
        Assert.Contains("OverallTitle: Double Strike", Play(Ok + "press Craft_UI ShowSkillInfo|look"));
        Assert.Contains("OverallText: DEX makes handwork gear stronger.", Play(Ok + "press Craft_UI ShowSignTutor 1|look"));
        // a monster of an adventure area, at the stable
        Play(Ok + "press Craft_UI close|press ShopItemButtons[16] click|press Craft_UI Button_AdvantureDetail 0");
        Assert.Contains("OverallTitle: Meadow Slime", Play("press Advanture_enemy[0]_frame ShowDetail|look"));
        // a skill of a staff
        Play(Ok + "press Craft_UI close|press UI_shop ButtonStuff|press StuffBrief(Clone)#0 ShowStuffDetail");
        Assert.Contains("OverallText: Melee skill: Triple Strike. / EXP 0 / 22", Play("press SkillButtons[0] ShowSkillInfo|look"));
        // an item brought home from an adventure (at 3x)
        Play(Ok + "key Alpha3|press ShopItemButtons[16] click|press Craft_UI Button_AdvantureDetail 0|press Craft_UI GotoAdvanture|wait 100|press ShopItemButtons[16] click|wait 4");
        // The return may open several message panels; each is closed before the item is pressed.
        while (Shown("OverallUI"))
        {
            Play(Ok);
        }
        int item = Host.Find("itemPrefab(Clone)")[0].GetComponent<ItemResultShowName>().itemID;
        Assert.Contains("OverallText: " + AF.Sys.Gear()[item][1], Play("press itemPrefab(Clone)#0 ShowInfo|look"));
        // the screenshot button works on a phone only (PlatFormSwitch.CapturePic): here the press does nothing
        Play("press UI_shop Picture_cap");
    }

    [Fact]
    public void A_customer_says_one_of_his_lines_when_his_voice_is_clicked()
    {
        Game.InShop(Shop);
        Assert.Contains("Line: +20 G", Play(Sell + "|look"));
        string line = Play("press NPC Click|look");
        Assert.Contains(new[] { "I'm ", "Work, work.", "Any adventure today?" }, l => line.Contains("Line: " + l));
    }

    [Fact]
    public void Refused_keys_in_the_tutorial_pages_not_reached_esc_in_the_settings_an_absent_customer()
    {
        // in the tutorial the keys do nothing; its pages go back, and forward only as far as the player got
        Game.InShop(u => { });
        Play("key F5|key Escape|key Alpha3|press UI_shop ButtonShop|press Tutor_UI ResetTutor -1");
        // F5 did nothing in the tutorial: the save still has 0 money.
        Assert.Equal(0, Game.Saved().money);
        Assert.False(Shown("Purse_UI"));
        // Alpha3 did nothing either: the time scale stays 1.
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("Welcome", Play("look"));
        // Three steps forward stop at page 2, the furthest the player reached.
        Play("press Tutor_UI ResetTutor 1|press Tutor_UI ResetTutor 1|press Tutor_UI ResetTutor 1");
        Assert.Equal(2, AF.UI_s.Tutor_UI.GetComponent<TutorUI>().ID);

        // Esc leaves the pause menu alone while its settings are open; nobody there, no voice
        Game.InShop(Shop);
        // With the settings open, Esc leaves the pause menu up; with no customer, a click gives no
        // line.
        Play("key Escape|press Purse_UI Setting|key Escape|press NPC Click");
        Assert.True(Shown("Purse_UI"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(string.IsNullOrEmpty(AF.MC.NPC.Line.text));
        // closed, the settings let Esc resume
        Play("press UI_setting/Close Press|key Escape");
        Assert.False(Shown("Purse_UI"));
        // Resumed at 1, since no speed key was pressed.
        Assert.Equal(1, Time.timeScale);
    }
}
