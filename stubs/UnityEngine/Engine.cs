// Stand-in for the Unity engine (UnityEngine): the engine's inner state behind Host — live objects and components,
// lifecycle calls (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) found by name whatever their
// access, coroutines, invokes, pending destroys, scene loading and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        public string name;
        public int buildIndex;
    }

    internal static class Engine
    {
        /// <summary>
        /// Each frame advances time by a fixed 1/30 second, while Unity's frame time follows the
        /// real clock.
        /// </summary>
        public const float Step = 1f / 30f, Eps = 1e-4f;
        public static List<GameObject> objects = new List<GameObject>();
        public static List<Component> comps = new List<Component>();
        public static List<Coroutine> coroutines = new List<Coroutine>();
        public static List<InvokeEntry> invokes = new List<InvokeEntry>();
        public static List<Object> destroys = new List<Object>();
        public static bool building;
        public static List<Component> built = new List<Component>();
        public static SceneData loadingScene, activeScene;
        public static List<SceneData> scenes = new List<SceneData>();
        public static List<(bool load, string name, int index, LoadSceneMode mode)> sceneOps = new List<(bool, string, int, LoadSceneMode)>();
        public static Dictionary<string, (int index, Action build)> registered = new Dictionary<string, (int, Action)>();
        public static double time;
        public static int frameCount;
        public static bool pauseFalsePending;

        public sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public double due;
            public float rate;
            public bool cancelled;
        }

        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.comps) c.destroyed = true; }
            objects = new List<GameObject>();
            comps = new List<Component>();
            coroutines = new List<Coroutine>();
            invokes = new List<InvokeEntry>();
            destroys = new List<Object>();
            built = new List<Component>();
            building = false;
            scenes = new List<SceneData>();
            sceneOps.Clear();
            loadingScene = activeScene = null;
            time = 0;
            frameCount = 0;
            pauseFalsePending = true;
            Input.Reset();
            Application.targetFrameRate = -1;
            SceneManager.ClearEvents();
            PlayerPrefs.Load();
        }

        // ---- reflection ----
        static readonly Dictionary<(Type, string), List<MethodInfo>> methodCache = new Dictionary<(Type, string), List<MethodInfo>>();

        /// <summary>A method by name whatever its access, searched from the class up its chain; prefers argc parameters.</summary>
        public static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (!methodCache.TryGetValue((type, name), out var list))
            {
                list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
                methodCache[(type, name)] = list;
            }
            foreach (var m in list) if (m.GetParameters().Length == argc) return m;
            return argc == 1 && list.Count > 0 ? list[0] : null;
        }

        public static object Invoke(MethodInfo m, object target, object arg)
            => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { arg } : null, null);

        /// <summary>Calls the method if the component has it; false when it has none.</summary>
        public static bool Call(Component c, string name, bool hasArg, object arg)
        {
            var m = FindMethod(c.GetType(), name, hasArg ? 1 : 0);
            if (m == null) return false;
            Invoke(m, c, arg);
            return true;
        }

        // ---- lifecycle ----
        public static void ActivateComponent(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake", false, null); }
            if (c is Behaviour b && b.enabledField && !b.live && !b.destroyed && b.go.activeInHierarchy)
            {
                b.live = true;
                Call(b, "OnEnable", false, null);
            }
        }

        public static void DisableComponent(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            Call(b, "OnDisable", false, null);
        }

        /// <summary>go has become active in hierarchy: Awake / OnEnable through it and its active children.</summary>
        public static void Activate(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
            {
                if (!go.activeInHierarchy) return;
                ActivateComponent(c);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.go.active && go.activeInHierarchy) Activate(child.go);
        }

        /// <summary>go has become inactive in hierarchy: OnDisable and coroutines stopped through it and its children.</summary>
        public static void Deactivate(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
            {
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                if (c is Behaviour b) DisableComponent(b);
            }
            foreach (var child in go.transform.children.ToArray()) if (child.go.active) Deactivate(child.go);
        }

        public static void AwakeBuilt()
        {
            var list = built;
            built = new List<Component>();
            foreach (var c in list) ActivateComponent(c);
        }

        public static void DestroyNow(GameObject go)
        {
            if (go.destroyed || go.dying) return;
            var tree = go.GetComponentsInChildren<Transform>(true);
            foreach (var t in tree) t.go.dying = true;
            if (go.activeInHierarchy) Deactivate(go);
            foreach (var t in tree)
                foreach (var c in t.go.comps.ToArray())
                    if (c.awoken && !c.destroyed) Call(c, "OnDestroy", false, null);
            go.transform.parentT?.children.Remove(go.transform);
            go.transform.parentT = null;
            foreach (var t in tree)
            {
                t.go.destroyed = true;
                foreach (var c in t.go.comps) { c.destroyed = true; if (c is MonoBehaviour mb) Forget(mb); }
            }
            objects.RemoveAll(o => o.destroyed);
            comps.RemoveAll(c => c.destroyed);
        }

        public static void DestroyNow(Component c)
        {
            if (c.destroyed || c is Transform) { if (c is Transform) DestroyNow(c.go); return; }
            if (c is Behaviour b) DisableComponent(b);
            if (c is MonoBehaviour mb) Forget(mb);
            c.destroyed = true;
            if (c.awoken) Call(c, "OnDestroy", false, null);
            c.go.comps.Remove(c);
            comps.Remove(c);
        }

        static void Forget(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            foreach (var i in invokes) if (ReferenceEquals(i.owner, mb)) i.cancelled = true;
        }

        // ---- coroutines ----
        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            StepCoroutine(co);
            return co;
        }

        public static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (ReferenceEquals(c.owner, mb)) c.done = true;
        }

        static void StepCoroutine(Coroutine co)
        {
            co.lastFrame = frameCount;
            co.endOfFrame = false; co.resumeAt = 0;
            bool more = co.routine.MoveNext();
            if (!more || co.done) { co.done = true; return; }
            // Only WaitForSeconds and WaitForEndOfFrame are waited on. Any other yielded value,
            // including a Coroutine, resumes on the next frame, while Unity waits for a yielded
            // Coroutine to finish.
            switch (co.routine.Current)
            {
                case WaitForSeconds w: co.resumeAt = time + w.seconds; break;
                case WaitForEndOfFrame _: co.endOfFrame = true; break;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.endOfFrame || co.lastFrame == frameCount) continue;
                if (co.resumeAt > time + Eps) continue;
                StepCoroutine(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunEndOfFrame()
        {
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.endOfFrame) StepCoroutine(co);
            coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.cancelled || i.due > time + Eps) continue;
                if (i.rate > 0) i.due += i.rate; else i.cancelled = true;
                var m = FindMethod(i.owner.GetType(), i.name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
                else Invoke(m, i.owner, null);
            }
            invokes.RemoveAll(i => i.cancelled);
        }

        // ---- frame ----
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var c in comps.ToArray()) if (c is MonoBehaviour mb) yield return mb;
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabledField && mb.awoken && mb.go.activeInHierarchy && !PendingDestroy(mb);

        static bool PendingDestroy(Component c)
        {
            foreach (var d in destroys) if (ReferenceEquals(d, c) || ReferenceEquals(d, c.go)) return true;
            return false;
        }

        static void RunStarts()
        {
            while (true)
            {
                var todo = new List<MonoBehaviour>();
                foreach (var mb in Behaviours()) if (!mb.started && Runs(mb)) todo.Add(mb);
                if (todo.Count == 0) return;
                foreach (var mb in todo)
                {
                    if (mb.started || !Runs(mb)) continue;
                    mb.started = true;
                    var m = FindMethod(mb.GetType(), "Start", 0);
                    if (m != null && Invoke(m, mb, null) is IEnumerator e) StartCoroutine(mb, e);
                }
            }
        }

        static void RunUpdates(string name)
        {
            foreach (var mb in Behaviours())
            {
                if (!mb.started || !Runs(mb)) continue;
                Call(mb, name, false, null);
            }
        }

        public static void SendAll(string name, object arg)
        {
            foreach (var mb in Behaviours())
                if (!mb.destroyed && mb.awoken && mb.go.activeInHierarchy) Call(mb, name, true, arg);
        }

        static void ApplyDestroys()
        {
            var due = destroys;
            destroys = new List<Object>();
            foreach (var d in due) Object.DestroyImmediate(d);
        }

        public static void Frame()
        {
            frameCount++;
            time += Step;
            RunSceneOps();
            Input.NextFrame();
            RunStarts();
            RunUpdates("Update");
            RunUpdates("LateUpdate");
            // Coroutines resume after LateUpdate here, while Unity resumes them after Update and
            // before LateUpdate.
            RunCoroutines();
            RunInvokes();
            Host.TweenUpdate();
            RunEndOfFrame();
            ApplyDestroys();
            if (pauseFalsePending) { pauseFalsePending = false; SendAll("OnApplicationPause", false); }
        }

        // ---- scenes ----
        static void RunSceneOps()
        {
            var ops = sceneOps.ToArray();
            sceneOps.Clear();
            foreach (var op in ops) if (!op.load) UnloadNow(op.index);
            foreach (var op in ops) if (op.load) LoadNow(op.name, op.index, op.mode);
        }

        public static bool Find(string name, int index, out string found, out (int index, Action build) entry)
        {
            foreach (var kv in registered)
                if (name != null ? kv.Key == name : kv.Value.index == index) { found = kv.Key; entry = kv.Value; return true; }
            found = null; entry = default;
            return false;
        }

        public static void LoadNow(string name, int index, LoadSceneMode mode)
        {
            if (!Find(name, index, out var sceneName, out var entry))
            {
                Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            var oldActive = activeScene;
            if (mode == LoadSceneMode.Single)
                foreach (var s in scenes.ToArray()) UnloadScene(s, false);
            var data = new SceneData { name = sceneName, buildIndex = entry.index };
            scenes.Add(data);
            if (mode == LoadSceneMode.Single || activeScene == null) activeScene = data;
            bool wasBuilding = building;
            building = true;
            loadingScene = data;
            try { entry.build(); }
            finally { building = wasBuilding; loadingScene = null; }
            AwakeBuilt();
            SceneManager.RaiseLoaded(new Scene(data), mode);
            if (oldActive != activeScene) SceneManager.RaiseActiveChanged(new Scene(oldActive), new Scene(activeScene));
        }

        static void UnloadNow(int index)
        {
            var s = scenes.Find(d => d.buildIndex == index);
            if (s != null) UnloadScene(s, true);
        }

        static void UnloadScene(SceneData s, bool raiseActive)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.sceneData == s && go.transform.parentT == null) DestroyNow(go);
            scenes.Remove(s);
            var oldActive = activeScene;
            if (activeScene == s) activeScene = scenes.Count > 0 ? scenes[0] : null;
            SceneManager.RaiseUnloaded(new Scene(s));
            if (raiseActive && oldActive != activeScene && activeScene != null) SceneManager.RaiseActiveChanged(new Scene(oldActive), new Scene(activeScene));
        }
    }
}
