// Stand-in for Unity's player loop (not a Unity API): the host calls EngineLoop.Tick once a frame.
// Also UnityEngine.Time and the message dispatch (Awake, Start, Update, ... found by name).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class EngineLoop
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> s_Destroys = new List<(Object, float)>();
        static readonly List<Action> s_PendingOps = new List<Action>();

        public static void Tick(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;

            var ops = s_PendingOps.ToArray();
            s_PendingOps.Clear();
            foreach (var op in ops) Guard(op);

            var list = s_Behaviours.ToArray();
            foreach (var b in list)
                if (b.m_Alive && !b.m_Started && b.isActiveAndEnabled) { b.m_Started = true; Messages.Send(b, Msg.Start); }
            // The Msg list has no FixedUpdate or OnGUI, so those methods are never called in this
            // stub, unlike Unity, which calls them every frame or physics step.
            RunPhase(Msg.Update);

            foreach (var co in s_Coroutines.ToArray())
                if (!co.m_Done && co.Ready()) co.Step();
            s_Coroutines.RemoveAll(c => c.m_Done);

            RunPhase(Msg.LateUpdate);
            RunPhase(Msg.OnRenderObject);

            foreach (var co in s_Coroutines.ToArray())
                if (!co.m_Done && co.m_EndOfFrame) { co.m_EndOfFrame = false; co.Step(); }

            // Due destroys run only at the very end of the tick, after OnRenderObject and the
            // end-of-frame coroutines; Unity carries them out after the Update loop but before
            // rendering. The loop repeats, up to 100 times, so that destroys scheduled during
            // OnDestroy and already due are also carried out.
            for (int guard = 0; guard < 100; guard++)
            {
                var due = s_Destroys.FindAll(d => d.time <= Time.time);
                if (due.Count == 0) break;
                s_Destroys.RemoveAll(d => d.time <= Time.time);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        static void RunPhase(Msg msg)
        {
            foreach (var b in s_Behaviours.ToArray())
                if (b.m_Started && b.isActiveAndEnabled) Messages.Send(b, msg);
        }

        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray())
                if ((object)go.transform.m_Parent == null) DestroyNow(go);
            foreach (var go in s_Objects.ToArray()) DestroyNow(go);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Destroys.Clear();
            s_PendingOps.Clear();
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Application.OpenedUrls.Clear();
        }

        public static void ApplicationPause(bool pause)
        {
            foreach (var b in s_Behaviours.ToArray())
                if (b.isActiveAndEnabled) Messages.Send(b, Msg.OnApplicationPause, pause);
        }

        public static void ApplicationQuit()
        {
            foreach (var b in s_Behaviours.ToArray())
                if (b.isActiveAndEnabled) Messages.Send(b, Msg.OnApplicationQuit);
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Completes on the next Tick (the asset bundle and request stand-ins use this).
        internal static void AddPendingOperation(Action complete) { s_PendingOps.Add(complete); }

        internal static void ScheduleDestroy(Object obj, float time) { s_Destroys.Add((obj, time)); }

        // Awake / OnEnable / OnDisable follow the GameObject's activeInHierarchy and enabled (parent first).
        internal static void UpdateState(GameObject go)
        {
            if (!go.m_InScene || !go.m_Alive) return;
            foreach (var c in go.m_Components.ToArray())
                if (c is Behaviour b) UpdateState(b);
            foreach (var ch in go.transform.m_Children.ToArray()) UpdateState(ch.gameObject);
        }

        internal static void UpdateState(Behaviour b)
        {
            var go = b.m_GameObject;
            if (!b.m_Alive || !go.m_InScene) return;
            if (!b.m_Awoken && go.activeInHierarchy && !b.m_Dying)
            {
                b.m_Awoken = true;
                Messages.Send(b, Msg.Awake);
            }
            bool want = b.m_Alive && !b.m_Dying && b.m_Enabled && b.m_Awoken && go.activeInHierarchy;
            if (want && !b.m_EnableCalled) { b.m_EnableCalled = true; Messages.Send(b, Msg.OnEnable); }
            else if (!want && b.m_EnableCalled) { b.m_EnableCalled = false; Messages.Send(b, Msg.OnDisable); }
            if (!go.activeInHierarchy && b is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        internal static void BringIntoScene(GameObject root)
        {
            var all = new List<GameObject>();
            Collect(root, all);
            foreach (var go in all)
            {
                go.m_InScene = true;
                go.m_IsAsset = false;
                s_Objects.Add(go);
                foreach (var c in go.m_Components)
                    if (c is Behaviour b) s_Behaviours.Add(b);
            }
            UpdateState(root);
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var ch in go.transform.m_Children) Collect(ch.gameObject, all);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj.m_Alive) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Collect(go, all);
                go.m_Dying = true;
                UpdateState(go);
                foreach (var g in all)
                    foreach (var c in g.m_Components.ToArray())
                        if (c is Behaviour b && b.m_Alive && b.m_Awoken) { b.m_Dying = true; Messages.Send(b, Msg.OnDestroy); }
                all.Clear();
                Collect(go, all);
                foreach (var g in all)
                {
                    g.m_Alive = false;
                    s_Objects.Remove(g);
                    foreach (var c in g.m_Components)
                    {
                        c.m_Alive = false;
                        if (c is Behaviour b) s_Behaviours.Remove(b);
                    }
                }
                go.transform.LinkParent(null);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
                if (c is Behaviour b)
                {
                    b.m_Dying = true;
                    UpdateState(b);
                    if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                    if (b.m_Awoken) Messages.Send(b, Msg.OnDestroy);
                    s_Behaviours.Remove(b);
                }
                c.m_Alive = false;
                c.m_GameObject.m_Components.Remove(c);
            }
            else obj.m_Alive = false;
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_Components.ToArray())
                    if (c.m_Alive && type.IsInstanceOfType(c)) yield return c;
            }
        }
    }

    internal enum Msg { Awake, Start, Update, LateUpdate, OnEnable, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit, OnRenderObject }

    // Message methods are found by name on the runtime type or its bases, private ones too; cached per type.
    internal static class Messages
    {
        static readonly Dictionary<Type, MethodInfo[]> s_Cache = new Dictionary<Type, MethodInfo[]>();
        static readonly string[] s_Names = Enum.GetNames(typeof(Msg));

        static MethodInfo[] Lookup(Type type)
        {
            if (s_Cache.TryGetValue(type, out var found)) return found;
            var methods = new MethodInfo[s_Names.Length];
            for (int i = 0; i < s_Names.Length; i++)
            {
                var args = i == (int)Msg.OnApplicationPause ? new[] { typeof(bool) } : Type.EmptyTypes;
                for (var t = type; t != null && t != typeof(Behaviour) && methods[i] == null; t = t.BaseType)
                    methods[i] = t.GetMethod(s_Names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                        | BindingFlags.DeclaredOnly, null, args, null);
            }
            s_Cache[type] = methods;
            return methods;
        }

        internal static void Send(Behaviour b, Msg msg, object arg = null)
        {
            var m = Lookup(b.GetType())[(int)msg];
            if (m == null) return;
            // The return value is dropped, so a Start declared to return IEnumerator only creates
            // the iterator and none of its body runs, where Unity runs such a Start as a
            // coroutine.
            try { m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
