// Stand-in for the engine's player loop: object registry, lifecycle messages, coroutines,
// destroys, Instantiate's copy of a hierarchy, and the frame that the start (Player) runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Stand-in hook for the start and the tests: runs frames as the engine's player loop.</summary>
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 40f;
        /// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, end of frame, destroys, scene loads.</summary>
        public static void Frame() => Engine.Frame();
        /// <summary>Runs the frames of that much time (seconds / FrameTime of them); a scene load asked for in
        /// the last of them completes with one more frame, the one that loads it.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !Application.quitRequested; i++) Engine.Frame();
            if (SceneManagement.SceneManager.LoadPending && !Application.quitRequested) Engine.Frame();
        }
        /// <summary>Destroys every object and clears the clock, input and scene: a fresh engine (tests).</summary>
        public static void Reset() => Engine.Reset();
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> Doomed = new List<(Object, float)>();
        internal static int FrameCount;


        internal static void Reset()
        {
            foreach (var go in Objects.ToArray()) if (go && go.transform.parent == null) DestroyNow(go);
            Objects.Clear(); Behaviours.Clear(); Coroutines.Clear(); Doomed.Clear();
            Time.Reset(); Input.Reset(); Application.Reset(); SceneManagement.SceneManager.Reset();
        }

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name + args), out var m)) return m;
            for (Type k = t; k != null && m == null && k != typeof(MonoBehaviour); k = k.BaseType)
                m = k.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(t, name + args)] = m;
        }

        internal static object Call(MonoBehaviour mb, string name, object[] args)
        {
            var m = Find(mb.GetType(), name, args?.Length ?? 0);
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        // Unity's serializer leaves public and [SerializeField] fields of list, array and [Serializable] types non-null.
        internal static void Prepare(Component c)
        {
            for (Type k = c.GetType(); k != null && k.Assembly != typeof(Engine).Assembly; k = k.BaseType)
                foreach (var f in k.GetFields(All | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft.IsClass && ft != typeof(string) && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft)
                             && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        internal static void Awaken(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (nowActive) { if (go.activeInHierarchy) Awaken(mb); }
                else
                {
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable", null);
                    StopCoroutines(mb, co => true);
                }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void ScheduleDestroy(Object o, float t) => Doomed.Add((o, Time.time + t));

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                go.transform.parentField?.children.Remove(go.transform);
                go.destroyed = true;
                Objects.Remove(go);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
                Call(mb, "OnDestroy", null);
            }

            if (c is MonoBehaviour m) { StopCoroutines(m, co => true); Behaviours.Remove(m); }
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method = null)
        {
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            // A coroutine on an inactive object comes back already done, with nothing logged;
            // Unity logs an error saying that the coroutine could not be started.
            if (routine == null || !owner.gameObject.activeInHierarchy) { co.done = true; return co; }
            Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in Coroutines.Where(c => c.owner == owner && which(c)).ToArray()) { co.done = true; Coroutines.Remove(co); }
        }

        // Runs a coroutine to its next yield and records what it waits for.
        static void Step(Coroutine co)
        {
            co.lastFrame = FrameCount;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { co.done = true; Coroutines.Remove(co); return; }
            object y = co.routine.Current;
            co.child = null;
            if (y is WaitForSeconds w) waits[co] = Time.time + w.seconds;
            else if (y is IEnumerator nested) co.child = StartCoroutine(co.owner, nested);
            else if (y is Coroutine c) co.child = c;
        }
        static readonly Dictionary<Coroutine, float> waits = new Dictionary<Coroutine, float>();

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.lastFrame == FrameCount && !(endOfFrame && co.routine.Current is WaitForEndOfFrame)) return false;
            object y = co.routine.Current;
            if ((y is WaitForEndOfFrame) != endOfFrame) return false;
            if (co.child != null) return co.child.done;
            if (y is AsyncOperation op) return op.isDone;
            if (waits.TryGetValue(co, out float at))
            {
                if (Time.time < at) return false;
                waits.Remove(co);
            }
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in Coroutines.ToArray())
            {
                if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) continue;
                if (Ready(co, endOfFrame)) Step(co);
            }
        }

        static IEnumerable<MonoBehaviour> Live() => Behaviours.ToArray().Where(b => b && b.isActiveAndEnabled);

        /// <summary>
        /// This frame sends no FixedUpdate, OnGUI, physics or rendering messages; Unity's player
        /// loop sends them too.
        /// </summary>
        internal static void Frame()
        {
            FrameCount++;
            Time.Advance();
            SceneManagement.SceneManager.BeginFrame();
            foreach (var mb in Live())
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    if (Call(mb, "Start", null) is IEnumerator routine) StartCoroutine(mb, routine, "Start");
                }
            foreach (var mb in Live()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update", null);
            RunCoroutines(false);
            foreach (var mb in Live()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate", null);
            RunCoroutines(true);
            foreach (var d in Doomed.Where(d => d.at <= Time.time).ToArray())
            {
                Doomed.Remove(d);
                if (d.obj) DestroyNow(d.obj);
            }
            Input.EndFrame();
        }

        // Instantiate: copies the hierarchy with its components and their serialized fields, pointing
        // references inside the copy at the copy.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var copies = new List<(Component from, Component to)>();
            GameObject copy = CopyTree(source, map, copies, true);
            copy.name = source.name + "(Clone)";
            foreach (var (from, to) in copies) CopyFields(from, to, map);
            bool active = copy.activeSelf;
            copy.SetActiveSilently(false);
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.SetActiveSilently(active);
            // When a parent is given without a position, the copy still takes the source's world
            // position and rotation here. Unity's Instantiate(original, parent) instead keeps the
            // source's local position and rotation under the new parent.
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            if (copy.activeInHierarchy) ActiveChanged(copy, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> copies, bool root)
        {
            var go = new GameObject(src.name) { tag = src.tag };
            go.SetActiveSilently(false);
            map[src] = go;
            if (src.transform is RectTransform) go.AddComponent<RectTransform>();
            map[src.transform] = go.transform;
            copies.Add((src.transform, go.transform));
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                if (n is Behaviour b) b.SetEnabledSilently(((Behaviour)c).enabled);
                if (n is MonoBehaviour mb) Behaviours.Add(mb);
                map[c] = n;
                copies.Add((c, n));
            }
            foreach (var child in src.transform.children.ToArray())
            {
                var cc = CopyTree(child.gameObject, map, copies, false);
                cc.transform.parentField = go.transform;
                go.transform.children.Add(cc.transform);
            }
            go.SetActiveSilently(src.activeSelf || root && src.isPrefabAsset);
            return go;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform tf)
            {
                var tt = (Transform)to;
                tt.localPosition = tf.localPosition; tt.localRotation = tf.localRotation; tt.localScale = tf.localScale;
                if (tf is RectTransform rf && tt is RectTransform rt) rt.CopyFrom(rf);
                return;
            }
            for (Type k = from.GetType(); !engineBases.Contains(k); k = k.BaseType)
                foreach (var f in k.GetFields(All | BindingFlags.DeclaredOnly))
                {
                    bool engine = k.Assembly == typeof(Engine).Assembly;
                    Type ft = f.FieldType;
                    if (!engine && (!Serialized(f) || typeof(Delegate).IsAssignableFrom(ft)
                        || ft.IsGenericType && ft.GetGenericTypeDefinition() != typeof(List<>))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (v is Array a && !(v is string))
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) nl.Add(Remap(e, map));
                return nl;
            }
            // Any other value is carried over as it is, so an instance of a [Serializable] class,
            // also one inside an array or list, is shared with the original, and its Object
            // references are not remapped. Unity's Instantiate gives the copy its own copy of such
            // values, with references inside the copied hierarchy pointing at the copy.
            return v;
        }
    }
}
