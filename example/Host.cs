/*
 * Runs the game from text commands, standing in for a player's mouse and keyboard. Execute trims a
 * line and hands it to Run, which splits it into at most four words and dispatches on the first.
 * Most handlers advance exactly one engine frame afterwards, and any errors the engine recorded in
 * the meantime are appended to what the command printed. Objects are named through Find, which
 * filters the depth-first Hierarchy by a slash path read from its last name upward, with an
 * optional #N pick. Press calls a method by reflection, but first asks Clickable whether any
 * button the scene wired to that call is usable. The quit and exit commands set Quitting for the
 * caller's read loop to poll.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part, what a player's mouse and keyboard do: one command a line (see Usage).
public static class Host
{
    /// <summary>
    /// The help command prints this text unchanged; the verbatim string doubles each quote mark to
    /// print one.
    /// </summary>
    public const string Usage =
@"Commands, one a line:
  scene NAME                 load a scene (Start, NewGame, AF) and run a frame
  press OBJECT METHOD [ARG]  call METHOD (ARG as int, float, bool or text) on the first component of the
                             active object OBJECT that has it, as a click on a button wired to it would
                             (also OnMouseDown and the other mouse messages); then run a frame.
                             OBJECT is a name, or a path a/b/c (its last names), and #N picks the N-th
                             (from 0) of the objects that match, in hierarchy order: DisplayingGearButton(Clone)#2.
                             While the buttons that the scene wires to METHOD are all off (not interactable or
                             not active), it says so and calls nothing
  type OBJECT TEXT           set the text of the InputField on OBJECT and end the edit; then run a frame
  key NAME                   press a key (KeyCode name: F5, Escape, Space, Alpha1 ...) or a mouse button
                             (mouse0, mouse1, mouse2) for one frame
  mouse X Y                  move the mouse to screen pixel X, Y (0 0 is the bottom left of 1920 x 1080);
                             then run a frame
  wait SECONDS               run frames for that much unscaled time
  look                       print ""name: text"" for every active object that shows a text (a Text or an
                             InputField), in hierarchy order; line breaks print as "" / ""
  look OBJECT                print ""name: sprite"" for the picture (Image or SpriteRenderer) of OBJECT
  help                       this text
  quit                       end";

    /// <summary>
    /// Only the quit and exit commands set this, and nothing here clears it, so once true it stays
    /// true for the rest of the process.
    /// </summary>
    public static bool Quitting { get; private set; }

    public static void RegisterScenes()
    {
        // Run this before the first scene command, so that Start, NewGame and AF each have a
        // builder when LoadScene is called.
        Scenes.Register();
    }

    // Runs one command line and returns what it prints: its output, "error: ..." if it threw, and then the
    // errors that the game's scripts raised meanwhile (Engine.Errors, cleared).
    public static string Execute(string line)
    {
        var output = new StringBuilder();
        try
        {
            Run(line.Trim(), output);
        }
        catch (Exception e)
        {
            // Press calls game methods through MethodInfo.Invoke, which wraps whatever the method
            // throws; unwrapping reports the game's own exception and message rather than the
            // wrapper.
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            // ArgumentException is what this class throws for bad input (usage, unknown command,
            // no such object), so it prints the message alone; any other exception also gets its
            // first stack frame.
            output.AppendLine("error: " + e.GetType().Name + ": " + e.Message + (e is ArgumentException ? "" : Where(e)));
        }
        // The error list is read and cleared inside one lock, so an error added under the same
        // lock cannot slip in between the loop and Clear and be lost.
        lock (UnityEngine.Engine.Errors)
        {
            foreach (Exception e in UnityEngine.Engine.Errors)
            {
                output.AppendLine("error: " + e.GetType().Name + ": " + e.Message + Where(e));
            }
            UnityEngine.Engine.Errors.Clear();
        }
        // Dropping the trailing newline left by AppendLine means a command with no output returns
        // "", which Program.Print skips.
        return output.ToString().TrimEnd('\n', '\r');
    }

    static string Where(Exception e)
    {
        // Takes the first non-blank line of the stack trace. An exception that was never thrown
        // has a null trace, which yields no frame and therefore no parentheses.
        string frame = (e.StackTrace ?? "").Split('\n').Select(s => s.Trim()).FirstOrDefault(s => s.Length > 0);
        return frame == null ? "" : " (" + frame + ")";
    }

    static void Run(string line, StringBuilder output)
    {
        // Blank lines and lines starting with # act as comments in a command script: they print
        // nothing and run no frame.
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        // A null separator array splits on whitespace. A count of 4 keeps everything after the
        // third word as one piece, spaces included, so "press Obj Say hello world" gives ARG
        // "hello world".
        string[] words = line.Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
        // Only the command word ignores case; object names, method names and arguments are
        // compared exactly.
        string command = words[0].ToLowerInvariant();
        switch (command)
        {
            case "scene":
                Need(words, 2, "scene NAME");
                SceneManager.LoadScene(words[1]);
                UnityEngine.Engine.Frame();
                break;
            case "press":
                Need(words, 3, "press OBJECT METHOD [ARG]");
                Press(words[1], words[2], words.Length > 3 ? words[3] : null, output);
                UnityEngine.Engine.Frame();
                break;
            case "type":
                // The type command splits again with a count of 3 so that TEXT keeps all its
                // words: "type Inputf Sir Rob" gives "Sir Rob". With no text the field is set to
                // "".
                string[] t = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
                Need(t, 2, "type OBJECT TEXT");
                Type(t[1], t.Length > 2 ? t[2] : "");
                UnityEngine.Engine.Frame();
                break;
            case "key":
                Need(words, 2, "key NAME");
                Key(words[1]);
                UnityEngine.Engine.Frame();
                break;
            case "mouse":
                Need(words, 3, "mouse X Y");
                // Coordinates are parsed with the invariant culture, so "12.5" works whatever the
                // machine's locale. No range check is made here.
                Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
                UnityEngine.Engine.Frame();
                break;
            case "wait":
                Need(words, 2, "wait SECONDS");
                // Wait advances by time rather than by a fixed frame count, and it runs no extra
                // Frame afterwards.
                UnityEngine.Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "look":
                // Look, help and quit run no frame, so look reports the state exactly as the
                // previous command left it.
                output.Append(words.Length > 1 ? LookAt(words[1]) : Look());
                break;
            case "help":
                output.AppendLine(Usage);
                break;
            case "quit":
            case "exit":
                Quitting = true;
                break;
            default:
                // Being an ArgumentException, this prints in Execute without a stack frame.
                throw new ArgumentException("unknown command '" + words[0] + "' (help lists them)");
        }
    }

    static void Need(string[] words, int count, string form)
    {
        // The count includes the command word, so "scene" alone has one word, which is fewer than
        // 2, and fails with the usage form.
        if (words.Length < count)
        {
            throw new ArgumentException("usage: " + form);
        }
    }

    //----------------------------------objects----------------------------------

    // Every live object in hierarchy order: the roots as made, each followed by its children.
    public static List<GameObject> Hierarchy()
    {
        var list = new List<GameObject>();
        // Inactive objects are included here; Find and Look filter them out. A walk starts only
        // from objects without a parent, so each child is listed once, under its root.
        foreach (GameObject go in UnityEngine.Engine.Objects)
        {
            if (go.transform.parent == null)
            {
                Walk(go.transform, list);
            }
        }
        return list;
    }

    static void Walk(Transform t, List<GameObject> list)
    {
        list.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++)
        {
            Walk(t.GetChild(i), list);
        }
    }

    // The active objects that a name, a path "a/b" or either with "#N" means, in hierarchy order.
    public static List<GameObject> Find(string spec)
    {
        // An index of -1 means "every match". A # at position 0, or a suffix that is not an
        // integer ("a#b"), is left as part of the name.
        int index = -1;
        int hash = spec.LastIndexOf('#');
        // For example, "DisplayingGearButton(Clone)#2" gives index 2 and the name
        // "DisplayingGearButton(Clone)".
        if (hash > 0 && int.TryParse(spec.Substring(hash + 1), out int n))
        {
            index = n;
            spec = spec.Substring(0, hash);
        }
        string[] path = spec.Split('/');
        var found = Hierarchy().Where(g => g.activeInHierarchy && Matches(g.transform, path)).ToList();
        if (index >= 0)
        {
            // An out-of-range pick returns an empty list, which Press and Type then report as no
            // such object.
            found = index < found.Count ? new List<GameObject> { found[index] } : new List<GameObject>();
        }
        return found;
    }

    static bool Matches(Transform t, string[] path)
    {
        // Names are compared from the last path element up through the parents. "a/b" matches any
        // b whose parent is named a, whatever lies above a; running out of parents first fails the
        // match.
        for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
        {
            if (t == null || t.name != path[i])
            {
                return false;
            }
        }
        return true;
    }

    static void Press(string objectName, string methodName, string arg, StringBuilder output)
    {
        List<GameObject> objects = Find(objectName);
        if (objects.Count == 0)
        {
            throw new ArgumentException("no active object named '" + objectName + "'");
        }
        int argCount = arg == null ? 0 : 1;
        // Objects are tried in hierarchy order, and each object's components in GetComponents
        // order. The first component with a matching method wins, even when Clickable then refuses
        // the call.
        foreach (GameObject go in objects)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                MethodInfo method = FindMethod(c.GetType(), methodName, argCount);
                if (method == null)
                {
                    continue;
                }
                // The one argument is converted to the type of the found method's first parameter,
                // so the same text can become an int for one method and a string for another.
                object[] args = argCount == 0 ? null : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
                if (!Clickable(c, methodName, args))
                {
                    output.AppendLine("the button for " + methodName + " on '" + objectName + "' is off: nothing happens");
                    // A refused press invokes nothing and stops the search, but Run still advances
                    // a frame afterwards.
                    return;
                }
                object result = method.Invoke(c, args);
                // Calling an iterator method runs none of its body. Handing the returned
                // enumerator to StartCoroutine makes the body actually run over the following
                // frames.
                if (result is System.Collections.IEnumerator routine && c is MonoBehaviour m)
                {
                    m.StartCoroutine(routine);
                }
                else if (method.ReturnType != typeof(void) && result != null)
                {
                    output.AppendLine(result.ToString());
                }
                return;
            }
        }
        // Reached only when no component on any matched object has a method with this name and
        // this number of parameters.
        throw new ArgumentException("no component of '" + objectName + "' has a method " + methodName + " taking " + argCount + " argument" + (argCount == 1 ? "" : "s"));
    }

    // False when the scene wires buttons to this call and none of them can be clicked now (on, on an active object).
    static bool Clickable(Component c, string method, object[] args)
    {
        // Collects the Wired markers from all objects that name this component, this method and an
        // equal argument. A press without ARG has null args, which matches only markers with a
        // null arg; boxed values are compared with object.Equals.
        List<Wired> wires = UnityEngine.Engine.Objects.SelectMany(g => g.GetComponents<Wired>())
            .Where(w => w.target == c && w.method == method && Equals(w.arg, args?[0])).ToList();
        // A method no button is wired to always passes. Otherwise at least one of its buttons must
        // be interactable and active and enabled. For example, Purchase 4 is refused while the one
        // skill button wired to it is switched off.
        return wires.Count == 0 || wires.Any(w => w.GetComponent<Button>().interactable && w.GetComponent<Button>().isActiveAndEnabled);
    }

    public static MethodInfo FindMethod(System.Type type, string name, int argCount)
    {
        // Walks from the component's own type up to, but not including, object. DeclaredOnly keeps
        // each level from repeating inherited members, so a derived declaration wins and private
        // base-class methods are still found.
        for (System.Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Generic method definitions are skipped because they cannot be invoked without
                // type arguments. Among same-name overloads with equal parameter counts, the first
                // one GetMethods returns is taken.
                if (mi.Name == name && mi.GetParameters().Length == argCount && !mi.IsGenericMethodDefinition)
                {
                    return mi;
                }
            }
        }
        return null;
    }

    static object Convert(string text, System.Type type)
    {
        if (type == typeof(string))
        {
            return text;
        }
        if (type == typeof(int))
        {
            // Numbers use the invariant culture, like the mouse and wait commands. A text that
            // does not parse throws FormatException, which reaches Execute.
            return int.Parse(text, CultureInfo.InvariantCulture);
        }
        if (type == typeof(float))
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
        if (type == typeof(bool))
        {
            return bool.Parse(text);
        }
        if (type.IsEnum)
        {
            // The enum name is matched ignoring case.
            return Enum.Parse(type, text, true);
        }
        // Any other parameter type goes through ChangeType, which throws for types that cannot be
        // converted from a string.
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Type(string objectName, string text)
    {
        List<GameObject> objects = Find(objectName);
        // GetComponentInChildren also finds a field on the named object itself, so "type Inputf
        // ..." works on the field's own object. The first matched object that has a field is used.
        InputField field = objects.Select(g => g.GetComponentInChildren<InputField>()).FirstOrDefault(f => f != null);
        if (field == null)
        {
            throw new ArgumentException("no active input field named '" + objectName + "'");
        }
        // Unlike Press, a field that takes no input is an error rather than a printed notice.
        if (!field.interactable)
        {
            throw new ArgumentException("the input field on '" + objectName + "' takes no typing now");
        }
        field.text = text;
        // Setting text alone does not fire the scene's end-edit action. Fields registered in
        // Scenes.EndEdit (the new-game name field, the staff rename field) run it now; any other
        // field just keeps the text.
        if (Scenes.EndEdit.TryGetValue(field, out Action endEdit))
        {
            endEdit();
        }
    }

    static void Key(string name)
    {
        string lower = name.ToLowerInvariant();
        // "mouse0" through "mouse2" press mouse buttons: the digits after the first five letters
        // give the button number.
        if (lower.StartsWith("mouse") && int.TryParse(lower.Substring(5), out int button))
        {
            Input.PressMouse(button);
        }
        else if (Enum.TryParse(name, true, out KeyCode key) && !int.TryParse(name, out _))
        {
            Input.Press(key);
        }
        else
        {
            Input.Press(name);
        }
    }

    // "name: sprite" for each active object that spec means and that shows a picture.
    static string LookAt(string spec)
    {
        var output = new StringBuilder();
        foreach (GameObject go in Find(spec))
        {
            Image image = go.GetComponent<Image>();
            SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
            // An Image takes precedence: an object whose Image has no sprite prints nothing, even
            // if it also has a SpriteRenderer with a sprite.
            Sprite sprite = image != null ? image.sprite : renderer != null ? renderer.sprite : null;
            if (sprite != null)
            {
                output.AppendLine(go.name + ": " + sprite.name);
            }
        }
        return output.ToString();
    }

    // "name: text" for every enabled, not transparent Text (and InputField) with something to show on an active object;
    // a text's line breaks print as " / ".
    public static string Look()
    {
        var output = new StringBuilder();
        foreach (GameObject go in Hierarchy())
        {
            // Hierarchy already lists children separately, so an inactive parent is skipped here
            // and each of its children is skipped on its own check.
            if (!go.activeInHierarchy)
            {
                continue;
            }
            foreach (Text t in go.GetComponents<Text>())
            {
                // Disabled, fully transparent, empty or whitespace-only texts are left out.
                // Carriage returns are removed and newlines become " / ", so each object prints on
                // one line.
                if (t.enabled && t.color.a > 0 && !string.IsNullOrEmpty(t.text) && t.text.Trim().Length > 0)
                {
                    output.AppendLine(go.name + ": " + t.text.Replace("\r", "").Replace("\n", " / "));
                }
            }
            foreach (InputField f in go.GetComponents<InputField>())
            {
                // Input fields are only checked for being enabled and having text; there is no
                // alpha or whitespace check as there is for Text.
                if (f.enabled && !string.IsNullOrEmpty(f.text))
                {
                    output.AppendLine(go.name + ": " + f.text.Replace("\r", "").Replace("\n", " / "));
                }
            }
        }
        return output.ToString();
    }
}
