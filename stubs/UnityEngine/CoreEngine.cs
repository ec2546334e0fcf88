// Stand-in for Unity's engine core, not the real thing: the player loop (Engine: Start, Update, coroutines,
// 2D collision messages, end-of-frame destroys, scene loads), the message calls, Instantiate's deep copy,
// coroutines and their yield instructions, and SceneManager. Engine and SceneManager.Register are for hosts.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Waits each frame while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public void Reset()
        {
        }
    }

    // A running coroutine: a stack of IEnumerators (a yielded IEnumerator runs to its end before the outer one resumes).
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int readyFrame;
        internal float readyTime;
        internal bool done;
    }

    public static class Engine
    {
        // Host: seconds of one frame (unscaled); Time.deltaTime is this times Time.timeScale.
        public static float FrameSeconds = 0.05f;

        // Exceptions thrown by the game's message methods and coroutines (also logged to stderr).
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        private static readonly ConcurrentDictionary<(Type, string), MethodInfo> methods = new ConcurrentDictionary<(Type, string), MethodInfo>();
        internal static bool inFrame;
        private static bool endOfFrame;
        internal static int loading;        // a scene builder runs: Awake waits until it is done
        private static bool sceneBusy;
        internal static string pendingScene;

        // Host: every live object, the scene's and those kept by DontDestroyOnLoad.
        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed).ToArray();

        // Host: runs frames covering that many unscaled seconds (stops early once Application.Quit was called).
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameSeconds - 1e-4);
            for (int i = 0; i < frames && !Application.isQuitting; i++)
            {
                Frame();
            }
        }

        // Host: one frame.
        public static void Frame()
        {
            try
            {
                RunFrame();
            }
            finally
            {
                inFrame = false;
                endOfFrame = false;
            }
            LoadPending();
        }

        private static void RunFrame()
        {
            inFrame = true;
            Time.Advance(FrameSeconds);
            Input.BeginFrame();
            var behaviours = new List<MonoBehaviour>();
            var colliders = new List<Collider2D>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour m)
                    {
                        behaviours.Add(m);
                    }
                    else if (c is Collider2D col)
                    {
                        colliders.Add(col);
                    }
                }
            }
            // Start and Update are the only per-frame messages sent. FixedUpdate and LateUpdate,
            // which Unity calls every frame, never run here.
            foreach (MonoBehaviour m in behaviours)
            {
                if (m.live && !m.started && !m.destroyed)
                {
                    m.started = true;
                    Call(m, "Start");
                }
            }
            Collisions(colliders);
            foreach (MonoBehaviour m in behaviours)
            {
                if (m.live && m.started && !m.destroyed)
                {
                    Call(m, "Update");
                }
            }
            ResumeCoroutines();
            endOfFrame = true;
            ResumeCoroutines();
            endOfFrame = false;
            FlushDestroys();
            Input.EndFrame();
        }

        // Host: forget every object (scene builders stay registered); time, input, errors and quitting back to the start.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            awakeQueue.Clear();
            contacts.Clear();
            pendingScene = null;
            loading = 0;
            sceneBusy = false;
            inFrame = false;
            endOfFrame = false;
            SceneManagement.SceneManager.ActiveScene = null;
            Time.Restart();
            Input.Clear();
            Application.Restart();
            lock (Errors)
            {
                Errors.Clear();
            }
        }

        // ---- messages ----

        // A method by name declared on the type or a base class, at any access level.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            return methods.GetOrAdd((type, name), key =>
            {
                for (Type t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (mi.Name == key.Item2 && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition)
                        {
                            return mi;
                        }
                    }
                }
                return null;
            });
        }

        // Calls a message method if the script has one; an exception is logged and collected, and the frame goes on.
        internal static void Call(MonoBehaviour m, string message, object arg = null)
        {
            MethodInfo mi = FindMethod(m.GetType(), message);
            if (mi == null)
            {
                return;
            }
            try
            {
                object[] args = mi.GetParameters().Length == 1 ? new[] { arg } : null;
                if (mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
                {
                    m.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Report(e, m.GetType().Name + "." + message);
            }
        }

        internal static void Report(Exception e, string where)
        {
            lock (Errors)
            {
                Errors.Add(e);
            }
            Debug.LogError("Exception in " + where + ": " + e);
        }

        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour m) || m.destroyed || !m.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!m.awoken)
            {
                if (loading > 0)
                {
                    awakeQueue.Add(m);
                    return;
                }
                m.awoken = true;
                Call(m, "Awake");
            }
            if (m.enabledFlag && !m.live && !m.destroyed && m.gameObject.activeInHierarchy)
            {
                m.live = true;
                Call(m, "OnEnable");
            }
        }

        internal static void Deactivate(Component c, bool stopCoroutines)
        {
            if (c is MonoBehaviour m)
            {
                if (stopCoroutines)
                {
                    StopCoroutines(m);
                }
                if (m.live)
                {
                    m.live = false;
                    Call(m, "OnDisable");
                }
            }
        }

        // The object became active (or inactive) in the hierarchy: down the children that are themselves active.
        internal static void Propagate(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (active)
                {
                    Activate(c);
                }
                else
                {
                    Deactivate(c, true);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.owner.activeFlag)
                {
                    Propagate(child.owner, active);
                }
            }
        }

        // ---- destroy and scenes ----

        internal static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
            objects.RemoveAll(g => g.destroyed);
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Propagate(go, false);
                }
                var tree = go.GetComponentsInChildren<Transform>(true);
                foreach (Transform t in tree)
                {
                    foreach (Component c in t.owner.components.ToArray())
                    {
                        if (c is MonoBehaviour m && m.awoken && !m.destroyed)
                        {
                            Call(m, "OnDestroy");
                        }
                    }
                }
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
                foreach (Transform t in tree)
                {
                    t.owner.destroyed = true;
                    t.owner.components.ForEach(c => c.destroyed = true);
                }
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead");
                o.doomed = false;
            }
            else if (o is Component c)
            {
                Deactivate(c, true);
                if (c is MonoBehaviour m && m.awoken)
                {
                    Call(m, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                o.destroyed = true;
            }
        }

        // Ends the scene's objects (not those kept by DontDestroyOnLoad) and runs the new scene's builder;
        // the Awake / OnEnable of what the builder makes run once it is done, as after a scene file is read.
        internal static void LoadScene(string name)
        {
            if (!builders.TryGetValue(name, out Action build))
            {
                Report(new ArgumentException("Scene '" + name + "' couldn't be loaded: no builder registered"), "SceneManager.LoadScene");
                return;
            }
            sceneBusy = true;
            FlushDestroys();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentTransform == null && !go.keep)
                {
                    DestroyNow(go);
                }
            }
            FlushDestroys();
            contacts.Clear();
            SceneManagement.SceneManager.ActiveScene = name;
            loading++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Report(e, "building scene " + name);
            }
            finally
            {
                loading--;
            }
            MonoBehaviour[] queued = awakeQueue.ToArray();
            awakeQueue.Clear();
            foreach (MonoBehaviour m in queued)
            {
                Activate(m);
            }
            sceneBusy = false;
        }

        internal static void LoadPending()
        {
            while (pendingScene != null && !inFrame && !sceneBusy)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == (object)owner)
                {
                    co.done = true;
                }
            }
        }

        // Runs the coroutine up to its next wait.
        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    co.done = true;
                    foreach (Coroutine waiting in coroutines.ToArray())
                    {
                        if (waiting.wait == co && !waiting.done)
                        {
                            Step(waiting);  // `yield return StartCoroutine(...)` resumes as soon as the inner one ends
                        }
                    }
                    break;
                }
                IEnumerator top = co.stack.Peek();
                object current;
                try
                {
                    if (!top.MoveNext())
                    {
                        co.stack.Pop();
                        continue;
                    }
                    current = top.Current;
                }
                catch (Exception e)
                {
                    Report(e, "coroutine of " + co.owner.GetType().Name);
                    co.done = true;
                    break;
                }
                if (current is Coroutine inner && inner.done)
                {
                    continue;
                }
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = current;
                co.readyFrame = Time.frameCount + 1;
                if (current is WaitForEndOfFrame && inFrame && !endOfFrame)
                {
                    co.readyFrame = Time.frameCount;
                }
                co.readyTime = current is WaitForSeconds w ? Time.time + w.seconds : 0f;
                return;
            }
        }

        private static bool Ready(Coroutine co)
        {
            if (co.wait is WaitForEndOfFrame)
            {
                return endOfFrame && Time.frameCount >= co.readyFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (co.wait is Coroutine other)
            {
                return other.done;
            }
            return Time.frameCount >= co.readyFrame && Time.time >= co.readyTime - 1e-5f;
        }

        private static void ResumeCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && Ready(co))
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        // ---- 2D collisions: overlapping enabled box colliders on active objects ----

        private static void Collisions(List<Collider2D> colliders)
        {
            // Any two overlapping enabled colliders on different bodies exchange OnCollision*2D
            // messages, with no Rigidbody2D needed. Unity sends collision messages only when a
            // Rigidbody2D is involved.
            colliders.RemoveAll(c => !c.enabledFlag || c.destroyed || !c.gameObject.activeInHierarchy);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!Related(a.transform, b.transform) && !Related(b.transform, a.transform) && a.Overlaps(b))
                    {
                        now.Add((a, b));
                        if (!contacts.Contains((a, b)))
                        {
                            Touch(a, b, "OnCollisionEnter2D");
                        }
                        Touch(a, b, "OnCollisionStay2D");
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in contacts)
            {
                if (!now.Contains((a, b)) && !a.destroyed && !b.destroyed)
                {
                    Touch(a, b, "OnCollisionExit2D");
                }
            }
            contacts = now;
        }

        // The same object or one inside the other: parts of one body, which do not touch.
        private static bool Related(Transform a, Transform b)
        {
            for (Transform t = b; t != null; t = t.parentTransform)
            {
                if (t == (object)a)
                {
                    return true;
                }
            }
            return false;
        }

        private static void Touch(Collider2D a, Collider2D b, string message)
        {
            foreach (MonoBehaviour m in a.gameObject.GetComponents<MonoBehaviour>())
            {
                if (m.awoken && !m.destroyed)
                {
                    Call(m, message, new Collision2D { collider = b, otherCollider = a });
                }
            }
            foreach (MonoBehaviour m in b.gameObject.GetComponents<MonoBehaviour>())
            {
                if (m.awoken && !m.destroyed)
                {
                    Call(m, message, new Collision2D { collider = a, otherCollider = b });
                }
            }
        }

        // ---- Instantiate ----

        // A deep copy of the object and its children: every component's fields copied, references into the
        // copied tree pointing at the copies; then Awake / OnEnable on the copies that are active.
        internal static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // An Object that is neither a GameObject nor a Component is copied with every
                // field as it stands, including its name, so it gets no "(Clone)" suffix as Unity
                // gives it.
                return (T)CopyObject(original, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CopyTree(source, map, pairs);
            root.name = source.name + "(Clone)";
            foreach ((Component from, Component to) in pairs)
            {
                CopyFields(from, to, from.GetType(), map);
                if (from is Behaviour b)
                {
                    ((Behaviour)to).enabledFlag = b.enabledFlag;
                }
            }
            if (parent != null)
            {
                root.transform.parentTransform = parent;
                parent.children.Add(root.transform);
            }
            if (place)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            else if (parent == null)
            {
                root.transform.position = source.transform.position;
                root.transform.rotation = source.transform.rotation;
            }
            if (root.activeInHierarchy)
            {
                Propagate(root, true);
            }
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform) { tag = source.tag, activeFlag = source.activeFlag };
            copy.transform.CopyLocal(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component cc = copy.Attach(c.GetType());
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CopyTree(child.owner, map, pairs);
                cc.transform.parentTransform = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        // The fields declared below the engine's own base classes.
        private static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            // Every instance field of the script's own classes is copied, whether private, public
            // or [NonSerialized]. Unity's Instantiate carries over only serialized fields, so
            // non-serialized ones start from their initial values there but keep the original's
            // values here.
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        // Objects in the copied tree map to their copies; lists and arrays are new collections of copied values;
        // instances of [Serializable] classes (not the framework's) are copied as Unity's serializer does; the rest is shared.
        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType || value is Delegate)
            {
                return value;
            }
            if (map.TryGetValue(value, out object known))
            {
                return known;
            }
            if (value is Object)
            {
                return value;
            }
            Type type = value.GetType();
            if (value is Array array && array.Rank == 1)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
            {
                return CopyObject(value, map);
            }
            return value;
        }

        private static object CopyObject(object value, Dictionary<object, object> map)
        {
            object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
            // Recording the copy in the map means a plain object reached through two fields
            // becomes one shared copy. Unity's serializer, without [SerializeReference], gives
            // each field its own separate copy.
            map[value] = copy;
            for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(copy, t == typeof(Object) ? f.GetValue(value) : CopyValue(f.GetValue(value), map));
                }
            }
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Host: the name of the scene loaded last.
        public static string ActiveScene { get; internal set; }

        // Host: the builder that makes a scene's objects.
        public static void Register(string sceneName, Action build) => Engine.builders[sceneName] = build;

        // From a script the load happens at the end of the frame; from the host at once.
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
            Engine.LoadPending();
        }
    }
}
