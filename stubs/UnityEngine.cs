// Stand-in for the Unity engine's object model: objects, game objects, components, the script
// lifecycle, coroutines and the frame loop that the host (the example, the tests) drives.
// Only what the project's scripts call; behaviour as the engine documents it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        [NonSerialized] string m_Name = "";
        [NonSerialized] internal bool destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Unity writes the full type name with its namespace, as in "Cube
        /// (UnityEngine.GameObject)"; this gives the short name.
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Engine.pendingDestroy.Add(obj);
        }

        /// <summary>Clones a whole hierarchy with its components and their serialized fields;
        /// references into the cloned hierarchy point at the clones, others stay.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only game objects and components are handled; a Material or other Object gives a
            // NullReferenceException here, where Unity clones it.
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    Engine.CopyFields(from, (Component)pair.Value, map);
            if (clone.activeSelf) Engine.Propagate(clone, true);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { m_Active = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform)
                CloneTree(child.gameObject, map).transform.Reparent(go.transform);
            return go;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool m_Active = true;
        public Transform transform { get; }
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) Engine.Propagate(this, value);
        }

        internal Component Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Engine.behaviours.Add(b);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is Behaviour b && activeInHierarchy && !Engine.loading) b.Activate();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public void BroadcastMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options are passed on but never read: a message with no receiver is skipped,
            // where Unity logs an error under RequireReceiver.
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b) b.Call(methodName);
            foreach (Transform child in transform) child.gameObject.BroadcastMessage(methodName, options);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        [NonSerialized] internal bool awoken, started;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (awoken && gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;

        internal void Activate()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (m_Enabled && gameObject.activeInHierarchy && !destroyed) Call("OnEnable");
        }

        internal void Deactivate()
        {
            if (awoken && m_Enabled) Call("OnDisable");
            if (this is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a message method by name, as the engine does; an exception is logged and the
        /// frame goes on.</summary>
        internal object Call(string methodName, params object[] args)
        {
            var key = (GetType(), methodName);
            if (!methods.TryGetValue(key, out var m))
            {
                for (Type t = GetType(); m == null && t != typeof(Behaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(this, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done, failed;
        internal object waitFor;
        internal float resumeAt;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines) c.done = true;
            coroutines.Clear();
        }
    }

    /// <summary>The frame loop and the bookkeeping the engine keeps for it.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> pendingDestroy = new List<Object>();
        /// <summary>While true, building the scene runs no script; LoadScene then wakes it.</summary>
        public static bool loading;

        /// <summary>Every live game object, in creation order.</summary>
        public static IEnumerable<GameObject> All => objects;

        /// <summary>Drops everything, as loading a new scene does.</summary>
        public static void Reset()
        {
            foreach (var root in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(root);
            objects.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            Application.quitRequested = false;
            loading = true;
        }

        /// <summary>Wakes the scene: Awake and OnEnable for every active object, roots in the
        /// order given.</summary>
        public static void LoadScene(params GameObject[] firstRoots)
        {
            loading = false;
            var roots = firstRoots.Concat(objects.Where(o => o.transform.parent == null)).Distinct().ToList();
            foreach (var root in roots)
                if (root.activeSelf) Propagate(root, true);
        }

        internal static void Propagate(GameObject go, bool on)
        {
            foreach (var c in go.components.ToArray())
                if (c is Behaviour b && !b.destroyed)
                {
                    if (on) b.Activate(); else b.Deactivate();
                }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.m_Active) Propagate(child.gameObject, on);
        }

        /// <summary>Runs one frame: Start, Update, coroutines, then the deferred destroys.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && !b.started && b.isActiveAndEnabled) { b.started = true; b.Call("Start"); }
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.started && b.isActiveAndEnabled) b.Call("Update");

            for (bool progress = true; progress;)
            {
                progress = false;
                foreach (var b in behaviours.ToArray())
                    foreach (var c in b.coroutines.ToArray())
                    {
                        if (c.done) continue;
                        bool ready = c.waitFor is Coroutine nested ? nested.done
                                   : c.frame < Time.frameCount && (!(c.waitFor is WaitForSeconds) || Time.time >= c.resumeAt);
                        if (ready) { Step(c); progress = true; }
                    }
            }
            foreach (var b in behaviours) b.coroutines.RemoveAll(c => c.done);

            var doomed = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var o in doomed) DestroyNow(o);
        }

        internal static void Step(Coroutine c)
        {
            while (true)
            {
                if (c.done || c.owner.destroyed) { c.done = true; return; }
                // A routine that threw is not resumed, nor is any routine waiting for it.
                if (c.waitFor is Coroutine thrown && thrown.failed) { c.done = c.failed = true; return; }
                try
                {
                    if (!c.routine.MoveNext()) { c.done = true; return; }
                }
                catch (Exception e) { Debug.LogException(e); c.done = c.failed = true; return; }
                object current = c.routine.Current;
                c.frame = Time.frameCount;
                c.waitFor = current is IEnumerator nested ? c.owner.StartCoroutine(nested) : current;
                if (current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                if (c.waitFor is Coroutine child && child.done) continue;
                return;
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Propagate(go, false);
                Kill(go);
                go.transform.Reparent(null);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b && b.isActiveAndEnabled) b.Deactivate();
                if (c is Behaviour d && d.awoken) d.Call("OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                if (c is MonoBehaviour m) behaviours.Remove(m);
            }
            else o.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            foreach (var c in go.components)
            {
                if (c is Behaviour b && b.awoken) b.Call("OnDestroy");
                c.destroyed = true;
                if (c is MonoBehaviour m) { behaviours.Remove(m); m.StopAllCoroutines(); }
            }
            foreach (var child in go.transform.children.ToArray()) Kill(child.gameObject);
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>Sends OnApplicationPause to every active script, as the platform does.</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in behaviours.ToArray())
                if (b.isActiveAndEnabled) b.Call("OnApplicationPause", paused);
        }

        /// <summary>Copies serialized fields: every field of an engine component, the public and
        /// [SerializeField] fields of a script; object references remapped into the clone.</summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool engineField = f.DeclaringType.Assembly == typeof(Object).Assembly;
                    // A readonly public field of a script is copied here too; Unity does not
                    // serialize readonly fields, so its clone keeps the value from the field's
                    // initializer.
                    if (!engineType && !engineField && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var clone)) return clone;
            if (value is Events.UnityEvent e) return e.Clone(x => (Object)Remap(x, map));
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other value is shared with the original, including arrays and [Serializable]
            // plain classes; Unity's clone gets its own copies of those.
            return value;
        }
    }
}
