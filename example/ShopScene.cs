/*
 * Builds the shop scene AF in code. BuildShop resets the shared registries with Begin, records
 * list lengths with Sizes, and creates the hub root (AF with the controllers it hands out), the
 * camera, the shop floor, the pet, the NPC and the UI_shop canvas. Each script's fields are set
 * from child objects made for them, or from prefabs made under the inactive Prefabs holder. End
 * then has Blank fill whatever is still unset and activates the roots in the order Root made them,
 * so the scripts wake only after their references are in place. Wiring runs after End, because the
 * buttons it reaches (MyGameobjects, Price, Button_text) are not set in this file and must exist
 * by then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The main scene "AF": the AF hub object with the shop's controllers, the UI_shop canvas with
// every panel, the shop floor (ShopItemGenerator with its table, chest and staff prefabs), the
// pet, the customer NPC and the adventure page.
public static partial class Scenes
{
    // Decoration options: 4 groups of 3 (DecorationDisplay.Decoration0..3); every decoration
    // sprite list in ItemList has one sprite per option.
    const int DecoGroup = 3;
    /// <summary>
    /// Twelve options in all: each of the seven decoration sprite lists in ItemListAssets gets 12
    /// sprites, and each DecorationDisplay holds 4 groups of 3 option objects.
    /// </summary>
    const int DecoOptions = 4 * DecoGroup;
    // Mission tabs (MissionDisplay.Buttons, Mission column 14).
    const int MissionTabs = 4;

    static void BuildShop()
    {
        // Begin clears EndEdit and the Blank registries left by the previous scene and makes a
        // fresh Prefabs holder. This must run first, because everything below registers into
        // those.
        Begin();
        // When the game reaches AF from Start, the platform object already exists and is reused;
        // when AF is the first scene loaded, it is made here.
        EnsurePlatform();
        // The sizes must be recorded before End, where Blank fills the list fields.
        Sizes();

        // the hub: AF and the controllers it hands out
        GameObject hub = Root("AF");
        // AF and the controllers all share one object, and AF keeps a reference to each, so
        // scripts can reach a controller through AF.
        AF af = hub.AddComponent<AF>();
        MainControl mc = hub.AddComponent<MainControl>();
        mc.AdvantureAuto = true; // the auto-repeat adventure button is offered
        ItemList il = hub.AddComponent<ItemList>();
        fomula fo = hub.AddComponent<fomula>();
        StuffDBmanager db = hub.AddComponent<StuffDBmanager>();
        EventControl ec = hub.AddComponent<EventControl>();
        AudioControl ac = hub.AddComponent<AudioControl>();
        hub.AddComponent<Animator>();
        Achievement ach = hub.AddComponent<Achievement>();
        // The save panel is handed to AutoSave further down, once that panel exists.
        AutoSave autoSave = hub.AddComponent<AutoSave>();
        af.usingFomula = fo;
        af.usingItemlist = il;
        af.MainControl = mc;
        af.usingStuffdbmanager = db;
        af.eventcontrol = ec;
        af.usingAC = ac;
        af.usingach = ach;

        GameObject cam = Root("Main Camera");
        // Tagged MainCamera so that lookups of the main camera by tag find it. Its CameraSizeAuto
        // is given the canvas once the canvas is made.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        CameraSizeAuto csa = cam.AddComponent<CameraSizeAuto>();

        // the shop floor and the characters on it
        GameObject floor = Root("ShopItemGenerator");
        ShopItemGenerator sig = floor.AddComponent<ShopItemGenerator>();
        GameObject pet = Root("Pet");
        pet.AddComponent<SpriteRenderer>();
        pet.AddComponent<CharacterSpeak>();
        mc.Pet = pet;
        // The NPC root carries NPCClass and its VoiceControl. The customer it shows (face and
        // line) is a child that starts hidden.
        GameObject npcObject = Root("NPC");
        NPCClass npc = npcObject.AddComponent<NPCClass>();
        npcObject.AddComponent<VoiceControl>().nc = npc;
        GameObject customer = Child("Customer", npcObject.transform);
        customer.SetActive(false);
        npc.Customer = customer;
        npc.Face = Blank.Object("Face", customer.transform).GetComponent<Image>();
        npc.Line = Blank.Object("Line", customer.transform).AddComponent<Text>();
        mc.NPC = npc;

        // the canvas
        GameObject canvas = Root("UI_shop");
        canvas.AddComponent<RectTransform>();
        UI_shop us = canvas.AddComponent<UI_shop>();
        af.Shop_UI = us;
        csa.UIs = new List<GameObject> { canvas };
        Transform ui = canvas.transform;

        // Both helpers only add prefabs under the inactive holder and fill fields of ItemList and
        // ShopItemGenerator; they put nothing on the canvas.
        ItemListAssets(il);
        BuildFloor(sig);

        us.ShopItemGenerator = floor;
        us.money = Label("money", ui, "");
        us.Info = Label("Info", ui, "");
        us.timer = Label("timer", ui, "");
        // Popups are effect prefabs carrying Lifetime, so each copy removes itself after
        // Lifetime.seconds (3 by default).
        us.ItemPlusPrefab = Popup("ItemPlusPrefab");
        us.ItemPlusPrefab.AddComponent<SpriteOutline>().enabled = false;
        us.line_prefab = LinePrefab("line_prefab");
        us.PetCoin = Popup("PetCoin");
        us.ShopItemButtons = new List<Button>();
        // There are 24 shop item buttons, each with its own ShopItemButton ID from 0 to 23 and a
        // listener on its click. No Wired marker is added, so Host.Press calls click whether or
        // not the button can be clicked.
        for (int i = 0; i < 24; i++)
        {
            GameObject b = Child("ShopItemButtons[" + i + "]", ui);
            b.AddComponent<Image>();
            Button button = b.AddComponent<Button>();
            ShopItemButton sib = b.AddComponent<ShopItemButton>();
            sib.ID = i;
            button.onClick.AddListener(sib.click);
            us.ShopItemButtons.Add(button);
        }

        // the panels; each starts hidden
        GameObject mission = MissionPanel(ui);
        GameObject craft = CraftPanel(ui, us);
        GameObject upgrade = Panel("ShopItemUpgrade", ui);
        ShopItemUpgrade siu = upgrade.AddComponent<ShopItemUpgrade>();
        siu.Upgrades = new List<GameObject>();
        siu.Buttons = new List<Button>();
        // Three upgrade options, one line each, with the buy button a child of the line.
        for (int i = 0; i < 3; i++)
        {
            // an option's line holds its buy button: Reset shows only the options that apply
            GameObject line = Child("Upgrades[" + i + "]", upgrade.transform);
            siu.Upgrades.Add(line);
            GameObject b = Blank.Object("Buttons[" + i + "]", line.transform);
            siu.Buttons.Add(b.GetComponent<Button>());
            ShopItemUpgrade_button sub = b.AddComponent<ShopItemUpgrade_button>();
            // option i builds table level i + 1 (gear 1102 + i: good, then fast or lucky)
            sub.level = i + 1;
        }
        GameObject overview = OverviewPanel(ui);
        GameObject detail = DetailPanel(ui);
        // The gear result window holds CraftResult, and CraftResult shares the DisplayStorage
        // built into the Storage panel. That is why the storage panel is built first.
        GameObject gearResult = Panel("Gear_result", ui);
        Child("Background", gearResult.transform).AddComponent<Image>();
        GameObject storage = Panel("Storage", ui);
        DisplayStorage ds = StoragePanel(storage);
        GameObject crObject = Child("CraftResult", gearResult.transform);
        crObject.AddComponent<RectTransform>();
        CraftResult cr = crObject.AddComponent<CraftResult>();
        cr.DS = ds;
        GameObject shown = Blank.Object("Display", crObject.transform);
        shown.AddComponent<SpriteOutline>().enabled = false;
        cr.Display = shown.GetComponent<SpriteRenderer>();
        GameObject skill = SkillPanel(ui);
        GameObject tutor = Panel("Tutor_UI", ui);
        tutor.AddComponent<TutorUI>();
        GameObject shopUpgrade = ShopUpgradePanel(ui);
        GameObject purse = Panel("Purse_UI", ui);
        GameObject setting = Panel("UI_setting", ui);
        // The settings window closes through a direct SetActive listener rather than a script
        // method.
        Label("Label", Button("Close", setting.transform, () => setting.SetActive(false)), "Close");
        GameObject material = Panel("UI_material", ui);
        DisplayAllMaterial dam = material.AddComponent<DisplayAllMaterial>();
        dam.prefab = Prefab("MaterialPrefab");
        dam.prefab.AddComponent<RectTransform>();
        dam.prefab.AddComponent<MaterialPrefab>();
        // The speed panel's three speed objects get an outline that stays enabled, unlike most
        // other outlines in this scene, which start disabled.
        GameObject speedSet = Panel("SpeedSet", ui);
        TimeControl tc = speedSet.AddComponent<TimeControl>();
        tc.sprites = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            GameObject s = Blank.Object("sprites[" + i + "]", speedSet.transform);
            s.AddComponent<SpriteOutline>();
            tc.sprites.Add(s);
        }
        GameObject save = Panel("Save", ui);
        GameObject achievements = AchievementPanel(ui);

        // the adventure page (moved off screen while the shop shows) and its result window
        GameObject adventure = Child("Advanture", ui);
        adventure.AddComponent<RectTransform>();
        // Moving the page up by one screen height places it above the visible area while the shop
        // is shown.
        adventure.transform.position = new Vector3(0, Screen.height, 0);
        GameObject advUI = Child("Adv_UI", adventure.transform);
        advUI.AddComponent<RectTransform>();
        UI_advanture ua = advUI.AddComponent<UI_advanture>();
        // One slot per adventure lane, four in all, starting empty. Mission_text below also has
        // four entries, one per lane.
        ua.ACs = new List<AdvantureControl> { null, null, null, null };
        ua.AutoCode = new int[] { -1, -1, -1, -1 }; // no lane on auto-repeat
        ua.Mission_text = new List<Text>();
        for (int i = 0; i < 4; i++)
        {
            GameObject m = Blank.Object("Mission_text[" + i + "]", advUI.transform);
            ua.Mission_text.Add(m.AddComponent<Text>());
            m.AddComponent<Outline>();
            m.AddComponent<MissionFianal>();
        }
        // The adventure result window lists items by copying itemPrefab: a clickable image with an
        // inner image and the component that shows the item's name.
        GameObject advResult = Panel("Advanture_result", ui);
        AdvantureResult ar = advResult.AddComponent<AdvantureResult>();
        ar.itemPrefab = Prefab("itemPrefab");
        ar.itemPrefab.AddComponent<RectTransform>();
        ar.itemPrefab.AddComponent<Image>();
        ar.itemPrefab.AddComponent<Button>();
        ar.itemPrefab.AddComponent<ItemResultShowName>();
        Child("Image", ar.itemPrefab.transform).AddComponent<Image>();

        // the pause menu
        Purse p = purse.AddComponent<Purse>();
        p.SettingUI = setting;
        p.AS = autoSave;
        p.Ask = Child("Ask", purse.transform);
        p.Ask.AddComponent<RectTransform>();
        p.Ask.AddComponent<QuitAsk>().purse = p;
        p.Ask.SetActive(false);
        p.SaveCom = Child("SaveCom", purse.transform);
        p.SaveCom.SetActive(false);
        p.SaveText = Label("SaveText", p.SaveCom.transform, "");
        autoSave.save = save;

        // Every panel made above is handed to UI_shop here, so UI_shop can open and close them by
        // field.
        us.Mission_UI = mission;
        us.Craft_UI = craft;
        us.ShopItemUpgrade = upgrade;
        us.Stuff_Overview = overview;
        us.Stuff_detail = detail;
        us.Gear_result = gearResult;
        us.Storage = storage;
        us.Skill_UI = skill;
        us.Tutor_UI = tutor;
        us.ShopUpgradeUI = shopUpgrade;
        us.Adv_UI = advUI;
        us.Purse_UI = purse;
        us.Advanture = adventure;
        us.Advanture_result = advResult;
        us.SpeedSet = speedSet;
        us.tc = tc;
        us.Save = save;
        us.UI_setting = setting;
        us.UI_material = material;
        // right-click / Esc close the first open one; [2] and [8] are closed by their scripts
        us.Windows = new List<GameObject> { skill, upgrade, gearResult, detail, overview, craft, mission, shopUpgrade, advResult, material, achievements };

        // the message box (MainControl.ShowOverallUI), above everything
        GameObject overall = Panel("OverallUI", ui);
        mc.OverallUI = overall;
        mc.OverallTitle = Label("OverallTitle", overall.transform, "");
        mc.OverallText = Label("OverallText", overall.transform, "");
        mc.OverallButton = Label("OverallButton", Button("OverallButton_frame", overall.transform, mc.CloseOverallUI), "");
        // End comes before the wiring below, so the lists the wiring reads already exist and all
        // roots are active.
        End();

        // the buttons that the game turns on and off, wired to what they call: the menu, the owner's skills,
        // the adventure lanes, the craft window's upgrade and staff detail, a mission's deliver
        string[] menu = { "ButtonStuff", "ButtonEnemy", "ButtonShop", "ButtonMission", "GotoAdvanture" };
        for (int i = 2; i <= 6; i++)
        {
            Wire(us.MyGameobjects[i].GetComponent<Button>(), us, menu[i - 2]);
        }
        Wire(us.button_move.GetComponent<Button>(), us, "DragModeStart");
        Shop_Boss_skills sbs = shopUpgrade.GetComponent<ShopUpgradeUI>().Frames[1].GetComponent<Shop_Boss_skills>();
        // This maps each Price slot to the skill code its button buys: slot 0 buys skill 4, slot 1
        // buys skill 0, and so on up to slot 6, which buys skill 6. Each button is the parent of
        // its price text.
        int[] skills = { 4, 0, 1, 2, 3, 5, 6 };
        for (int i = 0; i < skills.Length; i++)
        {
            Wire(sbs.Price[i].transform.parent.GetComponent<Button>(), sbs, "Purchase", skills[i]);
        }
        for (int i = 0; i < 4; i++)
        {
            // Lane i's result button is the closest Button at or above Button_text[i]; the true
            // argument lets the search include inactive objects.
            Wire(ua.Button_text[i].GetComponentInParent<Button>(true), ua, "CallAdvantureResult", i);
        }
        CraftUIControl cuc = craft.GetComponent<CraftUIControl>();
        // The upgrade button is the parent of the UpgradeButton text.
        Wire(cuc.UpgradeButton.transform.parent.GetComponent<Button>(), cuc, "ShowShopItemUpgradeUI");
        Wire(cuc.StuffDetail.GetComponentInParent<Button>(true), cuc, "Button_StuffDetail");
        // The deliver marker goes on the Mission prefab's deliver button and targets that prefab's
        // own Mission component.
        Mission order = mission.GetComponent<MissionDisplay>().prefab.GetComponent<Mission>();
        Wire(order.deliver, order, "Deliver");
    }

    // A button wired in the scene file to METHOD of target (with arg, if any).
    static void Wire(Button button, Component target, string method, object arg = null)
    {
        // This adds only a marker, not a listener: Host.Clickable reads these to decide whether a
        // press is allowed. The arg is boxed, so it must equal the value Host.Convert produces
        // from the typed argument. For example, the int 4 matches "press ... Purchase 4" only when
        // the parameter type is int.
        Wired w = button.gameObject.AddComponent<Wired>();
        w.target = target;
        w.method = method;
        w.arg = arg;
    }

    static void Sizes()
    {
        // Keys take the form "Type.field", and each value is a list length. Several lengths tie to
        // code elsewhere: MyGameobjects 7 covers indices 2 to 6 used by the wiring,
        // Shop_Boss_skills.Price 7 covers the seven skill codes, and MissionDisplay.Buttons uses
        // MissionTabs, which is 4.
        var s = Blank.Sizes;
        s["UI_shop.MyGameobjects"] = 7;
        s["UI_shop.lines"] = 0;
        s["UI_shop.Shop_Background"] = 9;
        s["UI_shop.movesIcon"] = 2;
        s["CraftUIControl.Attribute"] = 5;
        s["CraftUIControl.GearInfo"] = 7;
        s["CraftUIControl.Material"] = 3;
        s["CraftUIControl.MaterialNeed"] = 3;
        s["CraftUIControl.MaterialDis"] = 3;
        s["CraftUIControl.CraftTab_sprite"] = 11;
        s["CraftUIControl.Advanture_display"] = 9;
        s["CraftUIControl.Advanture_text"] = 6;
        s["CraftUIControl.Signs"] = 6;
        s["CraftUIControl.AdvantureAssistItems"] = 2;
        s["DisplayAvailableGear.Buttons"] = 0;
        s["DisplayStorage.Buttons"] = 0;
        s["DisplaySkills.Buttons"] = 0;
        s["DisplayStuffs.Prefabs"] = 0;
        s["ShopItemUpgrade.Texts"] = 18;
        s["ShopItemUpgrade.Sprites"] = 3;
        s["ShopItemUpgrade.Images"] = 12;
        s["UI_StuffDetail.attribute"] = 8;
        s["UI_StuffDetail.attribute_added"] = 6;
        s["UI_StuffDetail.attribute_exp"] = 6;
        s["UI_StuffDetail.EquipText"] = 5;
        s["UI_StuffDetail.SkillImage"] = 5;
        s["UI_StuffDetail.SkillText"] = 5;
        s["UI_StuffDetail.Skills"] = 5;
        s["UI_StuffDetail.GearSigns"] = 5;
        s["UI_StuffDetail.SkillSigns"] = 5;
        s["StuffOverview.btns"] = 6;
        s["StuffBrief.StuffDetail"] = 7;
        s["ShopUpgradeUI.tabs"] = 3;
        s["Shop_item_purchase.Descriptions"] = 9;
        s["Shop_item_purchase.Prices"] = 9;
        s["Shop_item_purchase.Buttons"] = 9;
        s["Shop_item_purchase.Displays"] = 4;
        s["Shop_Boss_skills.Skill_name"] = 7;
        s["Shop_Boss_skills.Skill_detail"] = 7;
        s["Shop_Boss_skills.Price"] = 7;
        s["Achievement.AchIcon"] = 131;
        s["AudioControl.ASs"] = 2;
        s["AudioControl.BGs"] = 2;
        s["AudioControl.AdvBGs"] = 4;
        s["AdvantureResult.Attribute"] = 6;
        s["AdvantureResult.AttributeExp"] = 6;
        s["AdvantureResult.AttributeAdd"] = 6;
        s["AdvantureResult.LevelUps"] = 6;
        s["AdvantureControl.GOs"] = 0;
        s["AdvantureControl.Prefabs"] = 0;
        s["AdvantureControl.AdvantureData"] = 0;
        s["MissionDisplay.Buttons"] = MissionTabs;
        s["SelfDisplayAdvanturePic.BGs"] = 3;
        s["QuitAsk.Questions"] = 2;
    }

    //----------------------------------panels----------------------------------

    static GameObject Panel(string name, Transform parent)
    {
        // Each panel is inactive from the start, so any script added to it stays asleep until the
        // game opens the window.
        GameObject go = Child(name, parent);
        go.AddComponent<RectTransform>();
        go.AddComponent<Image>();
        go.SetActive(false);
        return go;
    }

    static GameObject MissionPanel(Transform ui)
    {
        // The display's UI_Mission points at its own panel, and each mission is a copy of the
        // Mission prefab, whose deliver button is wired after End.
        GameObject panel = Panel("Mission_UI", ui);
        MissionDisplay md = panel.AddComponent<MissionDisplay>();
        md.UI_Mission = panel;
        md.prefab = Prefab("Mission");
        md.prefab.AddComponent<RectTransform>();
        md.prefab.AddComponent<Mission>();
        return panel;
    }

    // Craft and adventure window of a table: staff (Craft_stuff), gear detail (Craft_gear) and
    // adventure area detail (Craft_Advanture) frames, the queue and tabs (CraftUIthings), the
    // area buttons (AdvantureUIthings).
    static GameObject CraftPanel(Transform ui, UI_shop us)
    {
        // The three detail frames are stored on UI_shop as well as being children of this panel,
        // which is why UI_shop is passed in.
        GameObject panel = Panel("Craft_UI", ui);
        CraftUIControl cuc = panel.AddComponent<CraftUIControl>();
        Transform stuff = Child("Craft_stuff", panel.transform).transform;
        Transform gear = Child("Craft_gear", panel.transform).transform;
        Transform area = Child("Craft_Advanture", panel.transform).transform;
        us.Craft_stuff = stuff.gameObject;
        us.Craft_gear = gear.gameObject;
        us.Craft_Advanture = area.gameObject;
        cuc.CraftUIthings = Child("CraftUIthings", panel.transform);
        cuc.AdvantureUIthings = Child("AdvantureUIthings", panel.transform);
        Transform things = cuc.CraftUIthings.transform;
        Transform advThings = cuc.AdvantureUIthings.transform;

        cuc.text_title = Blank.Object("text_title", panel.transform).AddComponent<Text>();
        cuc.Shop_item = Blank.Object("Shop_item", panel.transform).GetComponent<SpriteRenderer>();
        cuc.UpgradeButton = Blank.Object("UpgradeButton", panel.transform).AddComponent<Text>();
        cuc.Bar = Blank.Object("Bar", panel.transform).GetComponent<Image>();

        cuc.CraftStuff = Blank.Object("CraftStuff", stuff).GetComponent<SpriteRenderer>();
        // Texts with a count of 1 makes a single, unindexed object, and [0] takes that one Text.
        cuc.StuffName = Texts("StuffName", stuff, 1)[0];
        cuc.Attribute = Texts("Attribute", stuff, 5);
        cuc.Cost = Texts("Cost", stuff, 1)[0];
        cuc.StuffDetail = Texts("StuffDetail", stuff, 1)[0];
        cuc.StuffExplain = Texts("StuffExplain", stuff, 1)[0];
        cuc.Raise = Blank.Object("Raise", stuff).GetComponent<Image>();

        cuc.GearSprite = Blank.Object("GearSprite", gear).GetComponent<SpriteRenderer>();
        cuc.SkillImage = Blank.Object("SkillImage", gear).GetComponent<Image>();
        cuc.GearInfo = Texts("GearInfo", gear, 7);
        cuc.Material = Texts("Material", gear, 3);
        cuc.MaterialNeed = Texts("MaterialNeed", gear, 3);
        // buttons that carry their own label (the scripts reach it with GetComponentInChildren)
        cuc.CraftButton = Blank.Object("CraftButton", gear);
        cuc.CraftButton.AddComponent<Text>();
        cuc.AutoButton = Blank.Object("AutoButton", gear);
        cuc.AutoButton.AddComponent<Text>();
        cuc.element = Blank.Object("element", gear);
        cuc.element.AddComponent<Element>();

        cuc.GearName = Texts("GearName", things, 1)[0];
        cuc.waitingBar = Blank.Object("waitingBar", things);
        cuc.CraftingFrame = new List<GameObject>();
        cuc.CraftingGear = new List<SpriteRenderer>();
        // Nine queue frames, each with a collider for clicks and an outlined gear sprite child,
        // whose outline starts disabled.
        for (int i = 0; i < 9; i++)
        {
            GameObject frame = Blank.Object("CraftingFrame[" + i + "]", things);
            frame.AddComponent<BoxCollider2D>();
            if (i > 0)
            {
                // the first frame shows the item in work, which the game gives nothing to take out
                frame.AddComponent<CraftingGearOnclick>().MyID = i;
            }
            cuc.CraftingFrame.Add(frame);
            GameObject g = Child("CraftingGear[" + i + "]", frame.transform);
            cuc.CraftingGear.Add(g.AddComponent<SpriteRenderer>());
            g.AddComponent<SpriteOutline>().enabled = false;
        }
        cuc.CraftTab = new List<GameObject>();
        // Eleven tabs, matching CraftTab_sprite's size of 11 in Sizes; each tab's Order is its
        // index.
        for (int i = 0; i < 11; i++)
        {
            GameObject tab = Blank.Object("CraftTab[" + i + "]", things);
            tab.AddComponent<CraftTabOnclick>().Order = i;
            cuc.CraftTab.Add(tab);
        }
        GameObject available = Child("AvailableGearDisplay", things);
        available.AddComponent<RectTransform>();
        cuc.AvailableGearDisplay = available.AddComponent<DisplayAvailableGear>();
        cuc.AvailableGearDisplay.prefab = GearButtonPrefab("DisplayingGearButton");

        // The counts 6 and 9 match the sizes recorded for Advanture_text and Advanture_display.
        cuc.Advanture_text = Texts("Advanture_text", advThings, 6);
        cuc.Advanture_display = Images("Advanture_display", advThings, 9);
        cuc.AdvButton0 = Blank.Object("AdvButton0", advThings);
        cuc.AdvButton1 = Blank.Object("AdvButton1", advThings);
        for (int i = 0; i < 8; i++)
        {
            // an area button: Craft_UI Button_AdvantureDetail(i)
            GameObject b = Blank.Object("AdvantureArea[" + i + "]", advThings);
            SelfDisplayAdvanturePic pic = b.AddComponent<SelfDisplayAdvanturePic>();
            pic.AdvCode = i;
            pic.MyImage = b.GetComponent<Image>();
        }

        cuc.Advanture_enemy = Images("Advanture_enemy", area, 7);
        cuc.Advanture_material = Images("Advanture_material", area, 14);
        foreach (Image im in cuc.Advanture_enemy)
        {
            im.transform.parent.gameObject.AddComponent<ID>().enemy = true;
        }
        foreach (Image im in cuc.Advanture_material)
        {
            im.transform.parent.gameObject.AddComponent<ID>();
        }
        cuc.NewAvailebleAdvanture = Blank.Object("NewAvailebleAdvanture", area);
        // The two buttons step the adventure level by -1 and +1 through the same component.
        Blank.Object("LevelDown", area).AddComponent<Button_AdvantureLevelSwitch>().valueChange = -1;
        Blank.Object("LevelUp", area).AddComponent<Button_AdvantureLevelSwitch>().valueChange = 1;
        return panel;
    }

    static List<Text> Texts(string name, Transform parent, int n)
    {
        var list = new List<Text>();
        for (int i = 0; i < n; i++)
        {
            // A count of 1 uses the plain name; otherwise names are indexed, so Texts("Attribute",
            // stuff, 5) makes Attribute[0] to Attribute[4].
            list.Add(Blank.Object(n == 1 ? name : name + "[" + i + "]", parent).AddComponent<Text>());
        }
        return list;
    }

    static List<Image> Images(string name, Transform parent, int n)
    {
        var list = new List<Image>();
        for (int i = 0; i < n; i++)
        {
            // Unlike Texts, this always indexes the name, even when n is 1.
            list.Add(Blank.Object(name + "[" + i + "]", parent).GetComponent<Image>());
        }
        return list;
    }

    // The gear buttons of the craft list and the storage: the icon (Child, with an image, a
    // sprite and an outline), the auto mark and the highlight.
    static GameObject GearButtonPrefab(string name)
    {
        // One builder serves both the craft list and the storage. The auto mark and the highlight
        // start hidden, and the icon's outline starts disabled.
        GameObject b = Prefab(name);
        b.AddComponent<RectTransform>();
        b.AddComponent<Image>();
        b.AddComponent<Button>();
        DisplayingGearButton dgb = b.AddComponent<DisplayingGearButton>();
        dgb.Child = Child("Child", b.transform);
        dgb.Child.AddComponent<Image>();
        dgb.Child.AddComponent<SpriteRenderer>();
        dgb.Child.AddComponent<SpriteOutline>().enabled = false;
        dgb.MyImage = Child("MyImage", b.transform).AddComponent<Image>();
        dgb.Auto = Child("Auto", b.transform).AddComponent<Image>();
        dgb.Auto.gameObject.SetActive(false);
        dgb.Highlight = Child("Highlight", b.transform).AddComponent<Image>();
        dgb.Highlight.gameObject.SetActive(false);
        return b;
    }

    static DisplayStorage StoragePanel(GameObject storage)
    {
        // The storage display is a child of the Storage panel, and it gets its own copy of the
        // gear button prefab plus a sort button prefab.
        GameObject go = Child("DisplayStorage", storage.transform);
        go.AddComponent<RectTransform>();
        DisplayStorage ds = go.AddComponent<DisplayStorage>();
        ds.prefab = GearButtonPrefab("StorageButton");
        ds.SortButton = Prefab("SortButton");
        ds.SortButton.AddComponent<RectTransform>();
        ds.SortButton.AddComponent<Button>();
        ds.SortButton.AddComponent<Sort>();
        return ds;
    }

    static GameObject OverviewPanel(Transform ui)
    {
        // The list object is its own display area. Each staff entry is a copy of the StuffBrief
        // prefab, with a labelled detail button.
        GameObject panel = Panel("Stuff_Overview", ui);
        StuffOverview so = panel.AddComponent<StuffOverview>();
        GameObject list = Child("DisplayStuffs", panel.transform);
        list.AddComponent<RectTransform>();
        DisplayStuffs dst = list.AddComponent<DisplayStuffs>();
        dst.DisplayArea = list;
        so.DS = dst;
        GameObject brief = Prefab("StuffBrief");
        brief.AddComponent<RectTransform>();
        StuffBrief sb = brief.AddComponent<StuffBrief>();
        sb.B_detail = Blank.Object("B_detail", brief.transform).GetComponent<Button>();
        Label("Label", sb.B_detail.transform, "");
        dst.Prefab_StuffBrief = brief;
        return panel;
    }

    static GameObject DetailPanel(Transform ui)
    {
        // The rename field is registered in EndEdit with ChangeName, so "type Inputf NAME" renames
        // the staff member shown.
        GameObject panel = Panel("Stuff_detail", ui);
        UI_StuffDetail sd = panel.AddComponent<UI_StuffDetail>();
        GameObject input = Blank.Object("Inputf", panel.transform);
        sd.Inputf = input.AddComponent<InputField>();
        Label("Placeholder", input.transform, "");
        Label("Text", input.transform, "");
        EndEdit[sd.Inputf] = sd.ChangeName;
        sd.ElementDetail = Child("ElementDetail", panel.transform);
        sd.ElementDetail.SetActive(false);
        // Fourteen element rows, each with a name text and a value text, held in an element detail
        // section that starts hidden.
        sd.ElementText = Texts("ElementText", sd.ElementDetail.transform, 14);
        sd.ElementValue = Texts("ElementValue", sd.ElementDetail.transform, 14);
        sd.EquipImage = new List<SpriteRenderer>();
        sd.GearButtons = new List<Button>();
        sd.SkillButtons = new List<Button>();
        // Five equipment slots. Slot i has an equip sprite, a gear switch button with code i and a
        // skill switch button with SkillPosition i.
        for (int i = 0; i < 5; i++)
        {
            GameObject e = Blank.Object("EquipImage[" + i + "]", panel.transform);
            e.AddComponent<SpriteOutline>().enabled = false;
            sd.EquipImage.Add(e.GetComponent<SpriteRenderer>());
            GameObject g = Blank.Object("GearButtons[" + i + "]", panel.transform);
            g.AddComponent<SwitchGearButton>().code = i;
            sd.GearButtons.Add(g.GetComponent<Button>());
            GameObject s = Blank.Object("SkillButtons[" + i + "]", panel.transform);
            s.AddComponent<SwitchSkillButton>().SkillPosition = i;
            sd.SkillButtons.Add(s.GetComponent<Button>());
        }
        return panel;
    }

    static GameObject SkillPanel(Transform ui)
    {
        GameObject panel = Panel("Skill_UI", ui);
        UI_Skill sk = panel.AddComponent<UI_Skill>();
        sk.enemyDisplay = Child("enemyDisplay", panel.transform);
        sk.skillDisplay = Child("skillDisplay", panel.transform);
        sk.enemy_texts = Texts("enemy_texts", sk.enemyDisplay.transform, 6);
        sk.enemy_images = Images("enemy_images", sk.enemyDisplay.transform, 4);
        Transform skills = sk.skillDisplay.transform;
        sk.skillName = Texts("skillName", skills, 1)[0];
        sk.skillCode = Texts("skillCode", skills, 1)[0];
        sk.skillDetail = Texts("skillDetail", skills, 1)[0];
        sk.skillExp = Texts("skillExp", skills, 1)[0];
        sk.skillImage = Blank.Object("skillImage", skills).GetComponent<Image>();
        sk.Buttons = new List<GameObject>();
        // Ten skill tabs with TabID values 0 to 9, each with an empty label.
        for (int i = 0; i < 10; i++)
        {
            GameObject b = Blank.Object("Buttons[" + i + "]", panel.transform);
            b.AddComponent<SkillTabButton>().TabID = i;
            Label("Label", b.transform, "");
            sk.Buttons.Add(b);
        }
        GameObject list = Child("DisplaySkills", panel.transform);
        list.AddComponent<RectTransform>();
        sk.DS = list.AddComponent<DisplaySkills>();
        GameObject entry = Prefab("DisplaySkillButton");
        entry.AddComponent<RectTransform>();
        entry.AddComponent<Image>();
        entry.AddComponent<Button>();
        entry.AddComponent<DisplaySkillButton>();
        sk.DS.prefab = entry;
        return panel;
    }

    // Shop upgrades: tables and chests, the owner's skills, the decorations.
    static GameObject ShopUpgradePanel(Transform ui)
    {
        // Frames[1] is the Shop_Boss_skills frame that BuildShop later reads to wire the skill
        // buttons; all three frames start hidden.
        GameObject panel = Panel("ShopUpgradeUI", ui);
        ShopUpgradeUI su = panel.AddComponent<ShopUpgradeUI>();
        GameObject purchase = Child("Shop_item_purchase", panel.transform);
        purchase.AddComponent<Shop_item_purchase>();
        GameObject bossSkills = Child("Shop_Boss_skills", panel.transform);
        bossSkills.AddComponent<Shop_Boss_skills>();
        GameObject decoration = Child("Shop_decoration", panel.transform);
        decoration.AddComponent<Shop_decoration>();
        su.Frames = new List<GameObject> { purchase, bossSkills, decoration };
        foreach (GameObject f in su.Frames)
        {
            f.SetActive(false);
        }
        for (int slot = 0; slot < 8; slot++)
        {
            // one list of options per decorated slot (0 wall, 1-3 floors, 4-6 rugs, 7 fence)
            GameObject go = Child("DecorationDisplay[" + slot + "]", decoration.transform);
            DecorationDisplay dd = go.AddComponent<DecorationDisplay>();
            dd.DecoID = slot;
            var groups = new List<GameObject>[4];
            for (int g = 0; g < 4; g++)
            {
                groups[g] = new List<GameObject>();
                // Options are named like Decoration2[1], group 2, option 1, and each has a "new"
                // marker child. Eight slots times 12 options gives 96 option objects.
                for (int i = 0; i < DecoGroup; i++)
                {
                    GameObject option = Blank.Object("Decoration" + g + "[" + i + "]", go.transform);
                    Child("new", option.transform).AddComponent<Image>();
                    groups[g].Add(option);
                }
            }
            dd.Decoration0 = groups[0];
            dd.Decoration1 = groups[1];
            dd.Decoration2 = groups[2];
            dd.Decoration3 = groups[3];
        }
        return panel;
    }

    static GameObject AchievementPanel(Transform ui)
    {
        GameObject panel = Panel("UI_achievement", ui);
        DisplayAllAchievements daa = panel.AddComponent<DisplayAllAchievements>();
        daa.Parent = panel;
        daa.prefab = Prefab("AchievementPrefab");
        daa.prefab.AddComponent<RectTransform>();
        daa.prefab.AddComponent<AchievementPrefab>();
        // the menu button that opens the list (an inspector SetActive in the game)
        GameObject open = Child("AchievementButton", ui);
        open.AddComponent<Image>();
        open.AddComponent<Button>().onClick.AddListener(() => panel.SetActive(true));
        return panel;
    }

    // A short-lived effect (particles, sound, popups): it removes itself after a while, as the
    // game's effect prefabs do.
    static GameObject Popup(string name)
    {
        // One prefab carries every effect component (sprite, sound, particles, text, plus a child
        // with text and sprite), so whichever one the game reaches for is present.
        GameObject go = Prefab(name);
        go.AddComponent<RectTransform>();
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<AudioSource>();
        go.AddComponent<ParticleSystem>();
        go.AddComponent<Text>();
        go.AddComponent<Lifetime>();
        GameObject child = Child("Text", go.transform);
        child.AddComponent<Text>();
        child.AddComponent<SpriteRenderer>();
        return go;
    }

    //----------------------------------the shop floor----------------------------------

    static void BuildFloor(ShopItemGenerator sig)
    {
        List<Vector3> Row(float y)
        {
            // Row gives four positions 60 units apart at height y; for example, Row(60) gives x
            // values -150, -90, -30 and 30.
            return Enumerable.Range(0, 4).Select(j => new Vector3(-150 + 60 * j, y, 0)).ToList();
        }
        sig.TablenameSys = "ShopItem";
        // Five station types with codes 0 to 4, each with four table levels. The code selects both
        // the animator and the tag in Tables.
        sig.furnace = Tables(0, 4);
        sig.forge = Tables(1, 4);
        sig.handwork = Tables(2, 4);
        sig.magic = Tables(3, 4);
        sig.horse = Tables(4, 4);
        sig.chest = new List<GameObject>();
        // Five chest levels are made, while chest_position further down holds four positions.
        for (int level = 0; level < 5; level++)
        {
            sig.chest.Add(Chest("chest[" + level + "]"));
        }
        sig.others = new List<GameObject>();
        // others[0] is the talking clock; others[1] and others[2] are plain sprites.
        GameObject clock = Prefab("Clock");
        clock.AddComponent<SpriteRenderer>();
        clock.AddComponent<CharacterSpeak>();
        clock.AddComponent<ClockSpeakControl>();
        sig.others.Add(clock);
        for (int i = 1; i < 3; i++)
        {
            Prefab("others[" + i + "]").AddComponent<SpriteRenderer>();
            sig.others.Add(prefabs.Find("others[" + i + "]").gameObject);
        }
        // Rows run downward from the furnace at y 60 to the horse at y -100, in steps of 40.
        sig.furnace_position = Row(60);
        sig.forge_position = Row(20);
        sig.handwork_position = Row(-20);
        sig.magic_position = Row(-60);
        sig.horse_position = Row(-100);
        // The chests stand in a column at x 150, with y values 60, 20, -20 and -60. The three
        // other items stand at y 120, with x values 0, 60 and 120.
        sig.chest_position = Enumerable.Range(0, 4).Select(j => new Vector3(150, 60 - 40 * j, 0)).ToList();
        sig.Others_position = Enumerable.Range(0, 3).Select(j => new Vector3(60 * j, 120, 0)).ToList();
    }

    // The table prefabs of one station type, a level each: CraftControl, the station's
    // animator, and for the horse table the adventure (AdvantureControl).
    static List<GameObject> Tables(int code, int levels)
    {
        var list = new List<GameObject>();
        for (int level = 0; level < levels; level++)
        {
            GameObject t = Prefab(AF.ItemName[code] + "[" + level + "]");
            // Horse tables are tagged "hay" and every other station "CraftItem"; the sprite is
            // named after the prefab.
            t.tag = code == 4 ? "hay" : "CraftItem";
            t.AddComponent<SpriteRenderer>().sprite = Sprite.Create(t.name);
            CraftControl cc = t.AddComponent<CraftControl>();
            cc.ItemCode = code;
            // LP is a child 10 units above the table, tagged LP, with a 24 by 24 collider that
            // starts disabled.
            cc.LP = Child("LP", t.transform);
            cc.LP.tag = "LP";
            cc.LP.transform.localPosition = new Vector3(0, 10, 0);
            BoxCollider2D spot = cc.LP.AddComponent<BoxCollider2D>();
            spot.size = new Vector2(24, 24);
            spot.enabled = false;
            // Two progress bars, bar and bar1, each with a rate sprite as its child.
            cc.bar = Child("bar", t.transform);
            cc.bar.AddComponent<SpriteRenderer>();
            cc.bar_rate = Child("bar_rate", cc.bar.transform);
            cc.bar_rate.AddComponent<SpriteRenderer>();
            cc.bar1 = Child("bar1", t.transform);
            cc.bar1.AddComponent<SpriteRenderer>();
            cc.bar1_rate = Child("bar1_rate", cc.bar1.transform);
            cc.bar1_rate.AddComponent<SpriteRenderer>();
            cc.AdvSuccess = Child("AdvSuccess", t.transform);
            cc.AdvSuccess.SetActive(false);
            cc.AdvFailed = Child("AdvFailed", t.transform);
            cc.AdvFailed.SetActive(false);
            GameObject display = Child("display", t.transform);
            cc.display = display.AddComponent<SpriteRenderer>();
            display.AddComponent<SpriteOutline>().enabled = false;
            cc.Base = Child("Base", t.transform);
            cc.Base.SetActive(false);
            // Each station code gets its own animator and parts; only code 4 also gets the
            // adventure controller.
            switch (code)
            {
                case 0:
                    FurnaceAnimator fa = t.AddComponent<FurnaceAnimator>();
                    fa.LeftObject = Blank.Object("LeftObject", t.transform);
                    fa.LeftObject.AddComponent<Self_resize>().enabled = false;
                    fa.RightObject = Blank.Object("RightObject", t.transform);
                    fa.RightObject.AddComponent<Self_resize>().enabled = false;
                    fa.Partical = Blank.Object("Partical", t.transform);
                    fa.Partical.SetActive(false);
                    break;
                case 1:
                    ForgeAnimator fg = t.AddComponent<ForgeAnimator>();
                    fg.CraftGear = Blank.Object("CraftGear", t.transform);
                    fg.CraftGear.SetActive(false);
                    break;
                case 2:
                    CraftTableAnimator ct = t.AddComponent<CraftTableAnimator>();
                    ct.Box = Blank.Object("Box", t.transform);
                    ct.Box.AddComponent<Self_resize>().enabled = false;
                    ct.Bottle = Blank.Object("Bottle", t.transform);
                    ct.Bottle.AddComponent<Self_resize>().enabled = false;
                    break;
                case 3:
                    MagicAnimator ma = t.AddComponent<MagicAnimator>();
                    ma.Partical0 = Blank.Object("Partical0", t.transform);
                    ma.Partical0.SetActive(false);
                    ma.Partical1 = Blank.Object("Partical1", t.transform);
                    ma.Partical1.SetActive(false);
                    ma.Crystal = Blank.Object("Crystal", t.transform);
                    ma.Crystal.AddComponent<Self_randommove>();
                    ma.Gear = Blank.Object("Gear", t.transform);
                    ma.Gear.AddComponent<SpriteOutline>().enabled = false;
                    ma.Gear.AddComponent<Self_randommove>();
                    ma.Gear.SetActive(false);
                    break;
                case 4:
                    HayAnimator ha = t.AddComponent<HayAnimator>();
                    ha.horse = Child("horse", t.transform);
                    ha.horse.AddComponent<SpriteRenderer>();
                    ha.horse.AddComponent<Animator>();
                    ha.horse.AddComponent<HorseAnimator>();
                    ha.horse.AddComponent<Self_randommove>();
                    // The horse and the staff share the same go-out offset, 40 units to the left.
                    ha.horse_goout = new Vector3(-40, 0, 0);
                    ha.Stuff_goout = new Vector3(-40, 0, 0);
                    AdvantureControl adv = t.AddComponent<AdvantureControl>();
                    // Fourteen item positions 40 apart, starting at x -100 and ending at x 420.
                    adv.ItemLocations = Enumerable.Range(0, 14).Select(i => new Vector3(-100 + 40 * i, 0, 0)).ToList();
                    adv.AdvObjects = new List<int>();
                    adv.Inventory = new List<int>();
                    adv.Item_prefab = Prefab("Item_prefab");
                    adv.Item_prefab.AddComponent<SpriteRenderer>();
                    adv.Item_prefab.AddComponent<Self_localLerp>();
                    break;
            }
            list.Add(t);
        }
        return list;
    }

    static GameObject Chest(string name)
    {
        GameObject c = Prefab(name);
        // Tagged Chest; the Full mark is a child that starts hidden.
        c.tag = "Chest";
        c.AddComponent<SpriteRenderer>().sprite = Sprite.Create(name);
        c.AddComponent<AudioSource>();
        c.AddComponent<Self_resize>().enabled = false;
        c.AddComponent<CharacterSpeak>();
        ChestOnclick co = c.AddComponent<ChestOnclick>();
        co.Full = Child("Full", c.transform);
        co.Full.SetActive(false);
        return c;
    }

    //----------------------------------ItemList: art, sounds and prefabs----------------------------------

    static void ItemListAssets(ItemList il)
    {
        // SetList builds a List or array of the field's element type. Sprite names are indexed, so
        // GearList gets GearList[0] to GearList[1125].
        SetList(il, "GearList", Sprites("GearList", 1126));
        SetList(il, "GearCode", Sprites("GearCode", 11));
        SetList(il, "Character", Sprites("Character", 58));
        SetList(il, "Enemys", Sprites("Enemys", 280));
        SetList(il, "Skills", Sprites("Skills", 600));
        SetList(il, "Raise", Sprites("Raise", 4));
        // The food sprite count follows the Food table's row count; see FoodRows.
        SetList(il, "Food", Sprites("Food", FoodRows()));
        foreach (string deco in new[] { "Walls", "Floor0", "Floor1", "Floor2", "Rug", "fence0", "fence1" })
        {
            // Each of the seven decoration lists gets DecoOptions sprites, which is 12.
            SetList(il, deco, Sprites(deco, DecoOptions));
        }
        Set(il, "sprite_unknow", Sprite.Create("sprite_unknow"));
        Set(il, "spriteMoney", Sprite.Create("spriteMoney"));

        var staff = new List<GameObject>();
        for (int i = 0; i < 58; i++)
        {
            // the staff: 0 and 1 are the owner's two looks
            GameObject c = Character("Char_prefab[" + i + "]", prefabs, i < 2);
            // The 58 staff prefabs match the 58 Character sprites. Each is tagged Player and can
            // be dragged.
            c.tag = "Player";
            c.AddComponent<StuffDrag>().Dragable = true;
            c.AddComponent<Self_shaking>();
            staff.Add(c);
        }
        SetList(il, "Char_prefab", staff);
        List<GameObject> enemies = Things("Enemy_prefab", 80, "enemy", typeof(EnemyAnimator), typeof(Self_shaking));
        for (int i = 0; i < enemies.Count; i++)
        {
            // the enemy each shows; 77-79 are the big bosses (79 is enemy 178)
            EnemyAnimator ea = enemies[i].GetComponent<EnemyAnimator>();
            ea.EnemyID = i == 79 ? 178 : i;
            ea.BigBoss = i >= 77;
        }
        SetList(il, "Enemy_prefab", enemies);
        // Mines and trees get 10 prefabs each and chests 2. The food prefab is a single object, so
        // it is set with Set and the first element.
        SetList(il, "Mine", Things("Mine", 10, "mine", typeof(MineAndTree), typeof(Self_shaking)));
        SetList(il, "Tree", Things("Tree", 10, "tree", typeof(MineAndTree), typeof(Self_shaking)));
        SetList(il, "Chest", Things("Chest", 2, "chest", typeof(Chest_Adv), typeof(Self_shaking)));
        Set(il, "Food_prefab", Things("Food_prefab", 1, "food", typeof(FoodID), typeof(Self_shaking))[0]);
        // The 51 backgrounds get only the common sprite and sound components, with no extra parts
        // and no tag.
        SetList(il, "BGs", Things("BGs", 51, "Untagged"));
        // Particle and sound effects are all Popups, so every copy removes itself after its
        // Lifetime.
        SetList(il, "ParticalAdvantureBG", Effects("ParticalAdvantureBG", 8));
        SetList(il, "Partical_Shop", Effects("Partical_Shop", 7));
        SetList(il, "Partical_Advanture", Effects("Partical_Advanture", 68));
        SetList(il, "AudioShop", Effects("AudioShop", 7));
        SetList(il, "AudioAdvanture", Effects("AudioAdvanture", 6));
        Set(il, "Shock", Popup("Shock"));
        Set(il, "Hit", Popup("Hit"));
        // Damage and miss popups also get an outline and a lerp mover.
        GameObject damage = Popup("Damage");
        damage.AddComponent<Outline>();
        damage.AddComponent<Self_moveLerp>();
        Set(il, "Damage", damage);
        GameObject miss = Popup("Miss");
        miss.AddComponent<Outline>();
        miss.AddComponent<Self_moveLerp>();
        Set(il, "Miss", miss);
        Set(il, "AttributeAdd", Popup("AttributeAdd"));
        // The status prefab is not a Popup, so it has no Lifetime.
        GameObject status = Prefab("Status_prefab");
        status.AddComponent<SpriteRenderer>();
        status.AddComponent<Self_showstatus>();
        status.AddComponent<Self_SizeUpFade>();
        Set(il, "Status_prefab", status);
    }

    // Sprite objects met on an adventure (tag as AdvantureControl reads it).
    static List<GameObject> Things(string name, int count, string tag, params Type[] parts)
    {
        var list = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            // Every prefab gets a SpriteRenderer and an AudioSource, then each listed part is
            // added in order through AddComponent(Type).
            GameObject go = Prefab(name + "[" + i + "]");
            go.tag = tag;
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<AudioSource>();
            foreach (Type t in parts)
            {
                go.AddComponent(t);
            }
            list.Add(go);
        }
        return list;
    }

    static List<GameObject> Effects(string name, int count)
    {
        var list = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            list.Add(Popup(name + "[" + i + "]"));
        }
        return list;
    }

    // One food sprite per row of the Food table (data/Food.txt).
    static int FoodRows()
    {
        // Counts the non-blank lines of Food.txt in the streaming assets folder. A missing file,
        // or one with no such lines, gives 1, so the Food list is never empty. For example, three
        // lines with one blank give 2.
        string path = Path.Combine(Application.streamingAssetsPath, "Food.txt");
        if (!File.Exists(path))
        {
            return 1;
        }
        return Math.Max(1, File.ReadAllLines(path).Count(l => l.Trim().Length > 0));
    }
}
