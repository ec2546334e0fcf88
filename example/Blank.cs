using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Blank stand-ins for what a loaded scene's inspector would have set: every serialized field
// (public, or marked SerializeField) of the game's components that a builder left unset gets
// a blank object of its type, named after the field. The builders set only the references
// between the game's own components, the list lengths and the prefabs.
public static class Blank
{
    // Lists that a builder did not size get this many blanks.
    public const int ListLength = 4;

    // "Type.field" -> length of that list (0 = leave it empty: the code fills it itself).
    public static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>();

    // "Type.field" of fields that the code itself sets while playing and tests against null: they
    // stay empty, as in the scene file.
    public static readonly HashSet<string> LeaveNull = new HashSet<string>();

    // Set when the host wants to see which game-type fields stayed null.
    public static Action<string> Report;

    /// <summary>
    /// Only types from the game's own assembly are walked and reported. The assembly is found
    /// through AF, so any game type would serve.
    /// </summary>
    static readonly Assembly Game = typeof(AF).Assembly;

    // Fill every component under root, inactive objects included (prefabs too).
    public static void Fill(GameObject root)
    {
        // The true argument includes inactive objects, so disabled parts and prefab children get
        // filled too.
        foreach (MonoBehaviour m in root.GetComponentsInChildren<MonoBehaviour>(true))
        {
            FillComponent(m);
        }
    }

    public static void FillComponent(MonoBehaviour m)
    {
        // Walks up the class chain and stops at the first engine base class, so MonoBehaviour's
        // own fields are never touched.
        for (Type t = m.GetType(); t != null && t.Assembly == Game; t = t.BaseType)
        {
            // DeclaredOnly makes each level list only its own fields, so an inherited private
            // field is seen once, at the class that declares it.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (Serialized(f))
                {
                    FillField(m, f);
                }
            }
        }
    }

    static bool Serialized(FieldInfo f)
    {
        // Readonly, const and NonSerialized fields are never filled, even when public.
        if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
        {
            return false;
        }
        if (f.IsPublic)
        {
            return true;
        }
        foreach (object a in f.GetCustomAttributes(false))
        {
            // Matched by name, so any attribute called SerializeField counts.
            if (a.GetType().Name == "SerializeField")
            {
                return true;
            }
        }
        return false;
    }

    static void FillField(MonoBehaviour owner, FieldInfo f)
    {
        Type type = f.FieldType;
        object value = f.GetValue(owner);
        // The key names the declaring class, so a field inherited from a base class goes into
        // Sizes and LeaveNull under the base class name.
        string key = f.DeclaringType.Name + "." + f.Name;
        // This is checked before the array and list branches, so a listed collection stays null
        // too.
        if (LeaveNull.Contains(key))
        {
            return;
        }
        if (type.IsArray && type.GetArrayRank() == 1)
        {
            Type e = type.GetElementType();
            var array = (Array)value;
            if (array == null)
            {
                // A missing array whose element type cannot be made gets length 0, not null. With
                // Sizes set to 0 the array is empty and the loop below does nothing.
                array = Array.CreateInstance(e, Fillable(e) ? Length(key) : 0);
                f.SetValue(owner, array);
            }
            for (int i = 0; i < array.Length; i++)
            {
                // An existing array keeps its length; only null or destroyed slots are replaced.
                if ((array.GetValue(i) == null || IsDeadObject(array.GetValue(i))) && Fillable(e))
                {
                    array.SetValue(Make(e, owner, f.Name + "[" + i + "]"), i);
                }
            }
            return;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            Type e = type.GetGenericArguments()[0];
            var list = (IList)value;
            if (list == null)
            {
                list = (IList)Activator.CreateInstance(type);
                f.SetValue(owner, list);
                // A new list is first padded with nulls so the loop below can fill each slot by
                // index.
                if (Fillable(e))
                {
                    int n = Length(key);
                    for (int i = 0; i < n; i++)
                    {
                        list.Add(null);
                    }
                }
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null && Fillable(e))
                {
                    list[i] = Make(e, owner, f.Name + "[" + i + "]");
                }
            }
            return;
        }
        // A destroyed engine object compares equal to null through the engine's operator, so it
        // counts as unset.
        if (value != null && !IsDeadObject(value))
        {
            return;
        }
        if (type == typeof(string))
        {
            f.SetValue(owner, "");
        }
        else if (type == typeof(AnimationCurve))
        {
            f.SetValue(owner, new AnimationCurve());
        }
        else if (Fillable(type))
        {
            f.SetValue(owner, Make(type, owner, f.Name));
        }
        else if (Report != null && typeof(Component).IsAssignableFrom(type))
        {
            // Engine types are filled above, so only the game's own component fields that no
            // builder wired reach this report.
            Report(owner.GetType().Name + "." + f.Name + " (" + type.Name + ") on " + owner.name + " left null");
        }
    }

    static int Length(string key)
    {
        return Sizes.TryGetValue(key, out int n) ? n : ListLength;
    }

    static bool IsDeadObject(object o)
    {
        return o is UnityEngine.Object u && u == null;
    }

    // Engine types only: the game's own components are wired by the builders.
    static bool Fillable(Type t)
    {
        if (t == typeof(GameObject) || t == typeof(Sprite) || t == typeof(AudioClip))
        {
            return true;
        }
        // Abstract engine components are skipped because AddComponent cannot create them.
        return typeof(Component).IsAssignableFrom(t) && t.Assembly != Game && !t.IsAbstract;
    }

    static object Make(Type t, MonoBehaviour owner, string name)
    {
        if (t == typeof(Sprite))
        {
            return Sprite.Create(name);
        }
        if (t == typeof(AudioClip))
        {
            return AudioClip.Create(name);
        }
        GameObject go = Object(name, owner.transform);
        if (t == typeof(GameObject))
        {
            return go;
        }
        if (t == typeof(Transform))
        {
            return go.transform;
        }
        if (t == typeof(RectTransform))
        {
            return go.AddComponent<RectTransform>();
        }
        // Reuses a part that Kit already put on the blank when its type fits, so no second
        // component of that type is added.
        Component c = go.GetComponents<Component>().FirstOrDefault(t.IsInstanceOfType) ?? go.AddComponent(t);
        if (c is InputField)
        {
            // An input field gets children named Placeholder and Text.
            Scenes.Label("Placeholder", go.transform, "");
            Scenes.Label("Text", go.transform, "");
        }
        return c;
    }

    // A blank object as a scene would hold it: inside its own frame (a button with an image),
    // so that code reaching for its parent finds one; the object carries the plain leaf parts.
    public static GameObject Object(string name, Transform parent)
    {
        // The frame holds an Image and a Button, and the blank sits under it, so a parent lookup
        // from the blank finds them.
        var frame = new GameObject(name + "_frame");
        // false keeps local coordinates, so the frame sits at its parent's origin.
        frame.transform.SetParent(parent, false);
        frame.AddComponent<Image>();
        frame.AddComponent<Button>();
        var go = new GameObject(name);
        go.transform.SetParent(frame.transform, false);
        Kit(go);
        return go;
    }

    // The leaf parts that the scripts look up on a plain scene object.
    public static void Kit(GameObject go)
    {
        go.AddComponent<RectTransform>();
        Add<SpriteRenderer>(go);
        Add<Image>(go);
        Add<Button>(go);
        Add<AudioSource>(go);
        Add<Animator>(go);
        Add<ParticleSystem>(go);
        Add<Scrollbar>(go);
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        // Returns the existing part when there is one, so calling Kit twice adds no duplicates.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }
}
