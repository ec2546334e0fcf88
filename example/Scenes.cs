using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The game's scenes, built in code as the scene files would hold them: "Start" (title, the
// objects kept across scenes), "NewGame" (name, sex and pet, the intro) and "AF" (the shop).
// Objects are named after the fields that point at them; list entries are "Field[i]".
// Prefabs live under an inactive "Prefabs" object, so they never run and tag searches skip them.
public static partial class Scenes
{
    static Transform prefabs;
    static readonly List<GameObject> roots = new List<GameObject>();
    // Fires an InputField's end-edit (the console's "type" command), as the scene wires it.
    public static readonly Dictionary<InputField, Action> EndEdit = new Dictionary<InputField, Action>();

    public static void Register()
    {
        SceneManager.Register("Start", BuildStart);
        SceneManager.Register("NewGame", BuildNewGame);
        SceneManager.Register("AF", BuildShop);
    }

    //----------------------------------Start----------------------------------

    static void BuildStart()
    {
        Begin();
        // the title screen runs at normal speed, even when the pause menu left the game stopped
        Time.timeScale = 1;
        EnsurePlatform();
        GameObject canvas = Root("Canvas");
        canvas.AddComponent<RectTransform>();
        Label("Title", canvas.transform, "Weapon Shop Fantasy");
        // a new game, or the saved one
        Loading loading = Child("Loading", canvas.transform).AddComponent<Loading>();
        Label("Label", Button("NewGame", canvas.transform, () => loading.Onload("NewGame")), "New game");
        Label("Label", Button("Continue", canvas.transform, () => loading.Onload("AF")), "Continue");
        End();
    }

    // The platform object (steam, the enum's first value) with the bad-word filter, kept across
    // scenes; made once, whichever scene comes first.
    static void EnsurePlatform()
    {
        if (UnityEngine.Engine.Objects.Any(g => g && g.GetComponent<PlatFormSwitch>() != null))
        {
            return;
        }
        var go = new GameObject("PlatFormSwitch");
        go.SetActive(false);
        PlatFormSwitch ps = go.AddComponent<PlatFormSwitch>();
        ps._platform = PlatFormSwitch.platform.steam;
        ps.version = "1.0";
        go.AddComponent<PlatFormPointer>();
        go.AddComponent<BWTest>();
        roots.Add(go);
    }

    //----------------------------------NewGame----------------------------------

    static void BuildNewGame()
    {
        Begin();
        EnsurePlatform();
        Blank.Sizes["Petchoose.PetSprites"] = 8;

        GameObject map = Root("map");
        map.AddComponent<SpriteRenderer>();

        GameObject root = Root("ShowControl");
        ShowControl sc = root.AddComponent<ShowControl>();
        sc.map = map;
        GameObject canvas = Child("Canvas", root.transform);
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<Animator>();
        sc.Canvas = canvas;

        // page 0: name and sex; page 1: the pet
        GameObject page0 = Child("Pages[0]", canvas.transform);
        GameObject page1 = Child("Pages[1]", canvas.transform);
        page1.SetActive(false);
        sc.Pages = new List<GameObject> { page0, page1 };
        // the labels are Language rows 209..215: name prompt, male, female, OK; pet prompt, random, start
        sc.texts = new List<Text>();
        sc.texts.Add(Label("texts[0]", page0.transform, ""));
        GameObject input = Child("inputfield", page0.transform);
        sc.inputfield = input.AddComponent<InputField>();
        input.AddComponent<Image>();
        Label("Placeholder", input.transform, "");
        Label("Text", input.transform, "");
        EndEdit[sc.inputfield] = sc.CheckInput;
        sc.SexFrame = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            // a sex button shows its frame and hides the other's
            Transform button = Button("SexButton[" + i + "]", page0.transform);
            sc.texts.Add(Label("texts[" + (1 + i) + "]", button, ""));
            GameObject frame = Child("SexFrame[" + i + "]", button);
            frame.AddComponent<Image>();
            frame.SetActive(i == 0);
            sc.SexFrame.Add(frame);
            int mine = i;
            button.GetComponent<Button>().onClick.AddListener(() =>
            {
                sc.SexFrame[mine].SetActive(true);
                sc.SexFrame[1 - mine].SetActive(false);
            });
        }
        sc.texts.Add(Label("texts[3]", Button("OK", page0.transform, sc.SelectSex), ""));
        sc.texts.Add(Label("texts[4]", page1.transform, ""));
        Petchoose pc = page1.AddComponent<Petchoose>();
        sc.PC = pc;
        pc.Pet = Child("Pet", page1.transform).AddComponent<Image>();
        Button("PetLeft", page1.transform, () => pc.SetPet(-1));
        Button("PetRight", page1.transform, () => pc.SetPet(1));
        sc.texts.Add(Label("texts[5]", Button("Random", page1.transform, pc.SetRandomPet), ""));
        sc.texts.Add(Label("texts[6]", Button("Start", page1.transform, sc.SelectPet), ""));

        // the skip button's label; its parent is hidden until the intro starts
        sc.t = Label("t", Button("Skip", canvas.transform, sc.Skip), "");

        GameObject image = Child("Image", canvas.transform);
        sc.Image = image.AddComponent<Image>();
        image.AddComponent<Animator>();

        // the floating intro lines
        GameObject text = Prefab("Text");
        text.AddComponent<Text>();
        text.AddComponent<Self_moveup>();
        sc.Text = text;

        GameObject lines = LinePrefab("Lines");
        GameObject stuff = Character("Stuff", root.transform, false);
        stuff.AddComponent<Speak>().Lines = lines;
        sc.Stuff = stuff;
        sc.Boss = new List<GameObject> { Character("Boss[0]", prefabs, true), Character("Boss[1]", prefabs, true) };
        sc.CSs = new List<Speak>();
        for (int i = 0; i < 3; i++)
        {
            GameObject speaker = Child("CSs[" + i + "]", root.transform);
            speaker.AddComponent<SpriteRenderer>();
            Speak s = speaker.AddComponent<Speak>();
            s.Lines = lines;
            sc.CSs.Add(s);
        }
        sc.Particals = new List<GameObject>();
        for (int i = 0; i < 6; i++)
        {
            GameObject p = Child("Particals[" + i + "]", root.transform);
            p.AddComponent<ParticleSystem>();
            p.SetActive(false);
            sc.Particals.Add(p);
        }
        GameObject loading = Child("Loading", canvas.transform);
        loading.AddComponent<Loading>();
        loading.SetActive(false);
        sc.Loading = loading;
        End();
    }

    //----------------------------------building blocks----------------------------------

    static void Begin()
    {
        roots.Clear();
        EndEdit.Clear();
        Blank.Sizes.Clear();
        Blank.LeaveNull.Clear();
        Blank.LeaveNull.UnionWith(new[]
        {
            "CraftControl.staff", "MainControl.Boss", "StuffDrag.Onuse", "StuffDrag.newItem", "StuffDrag.oldItem",
            "CharacterSpeak.g", "CharacterSpeak.t", "ShowControl.boss", "AdvantureControl.MyStaffStatus", "AdvantureControl.Partical"
        });
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        prefabs = holder.transform;
    }

    // Blank the unset fields, then wake the scene's roots in order.
    static void End()
    {
        Blank.Fill(prefabs.gameObject);
        foreach (GameObject r in roots)
        {
            Blank.Fill(r);
        }
        foreach (GameObject r in roots)
        {
            r.SetActive(true);
        }
        roots.Clear();
    }

    // A scene root, asleep until the scene is complete.
    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    public static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Prefab(string name)
    {
        return Child(name, prefabs);
    }

    public static Text Label(string name, Transform parent, string text)
    {
        Text t = Child(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // A button object (image + button) for a scene's own clickable parts, wired as in the scene file.
    static Transform Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick = null)
    {
        GameObject go = Child(name, parent);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        if (onClick != null)
        {
            b.onClick.AddListener(onClick);
        }
        return go.transform;
    }

    // A speech bubble: LineLocator.Text is the child "Text" (Text + AudioSource); "End" is the
    // bouncing mark shown when the line is complete.
    static GameObject LinePrefab(string name)
    {
        GameObject g = Prefab(name);
        g.AddComponent<RectTransform>();
        g.AddComponent<Image>();
        GameObject text = Child("Text", g.transform);
        Text t = text.AddComponent<Text>();
        text.AddComponent<AudioSource>();
        GameObject end = Child("End", g.transform);
        end.AddComponent<Image>();
        end.AddComponent<Self_jumping>().enabled = false;
        LineLocator ll = g.AddComponent<LineLocator>();
        Set(ll, "Text", text, t);
        return g;
    }

    // A character (staff, owner, pet): sprite, animator with its sprite lists and the four
    // hand objects (Weaponwave + a held sprite), speech bubble, mover and outline.
    static GameObject Character(string name, Transform parent, bool boss)
    {
        GameObject go = Child(name, parent);
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(16, 24);
        go.AddComponent<SpriteOutline>().enabled = false;
        go.AddComponent<Self_randommove>();
        CharacterAnimator ca = go.AddComponent<CharacterAnimator>();
        ca.SR = sr;
        ca.RegulatSpeed = 0.1f;
        ca.boss = boss;
        ca.Sprites = new List<SpriteRenderer> { sr };
        ca.LeftHandWeapon = Hand("LeftHandWeapon", go.transform, false);
        ca.RightHandWeapon = Hand("RightHandWeapon", go.transform, false);
        ca.LeftleftHandWeapon = Hand("LeftleftHandWeapon", go.transform, true);
        ca.LeftRightHanfWeapon = Hand("LeftRightHanfWeapon", go.transform, true);
        go.AddComponent<CharacterSpeak>();
        return go;
    }

    // A hand is the held item's sprite itself (the scripts reach it with GetComponentInChildren while the
    // hand is hidden, which finds the object's own components); hidden until an animation shows it.
    static GameObject Hand(string name, Transform parent, bool left)
    {
        GameObject hand = Child(name, parent);
        hand.AddComponent<SpriteRenderer>();
        hand.AddComponent<SpriteOutline>().enabled = false;
        Weaponwave w = hand.AddComponent<Weaponwave>();
        w.left = left;
        hand.SetActive(false);
        return hand;
    }

    //----------------------------------reflection helpers----------------------------------

    // Sets a field of a class written elsewhere; with several candidates, the first one that
    // fits the field's type (e.g. a GameObject or its Text).
    public static void Set(object target, string field, params object[] candidates)
    {
        FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (f == null)
        {
            throw new MissingFieldException(target.GetType().Name, field);
        }
        foreach (object c in candidates)
        {
            if (c == null || f.FieldType.IsInstanceOfType(c))
            {
                f.SetValue(target, c);
                return;
            }
        }
        throw new ArgumentException(target.GetType().Name + "." + field + " is a " + f.FieldType.Name);
    }

    // Sets a List<T> or T[] field from items.
    public static void SetList(object target, string field, IEnumerable items)
    {
        FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (f == null)
        {
            throw new MissingFieldException(target.GetType().Name, field);
        }
        Type t = f.FieldType;
        Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
        foreach (object o in items)
        {
            list.Add(o);
        }
        if (t.IsArray)
        {
            Array a = Array.CreateInstance(e, list.Count);
            list.CopyTo(a, 0);
            f.SetValue(target, a);
        }
        else
        {
            f.SetValue(target, list);
        }
    }

    static IEnumerable<Sprite> Sprites(string name, int count)
    {
        for (int i = 0; i < count; i++)
        {
            yield return Sprite.Create(name + "[" + i + "]");
        }
    }
}
