// Stand-in for Unity's player loop, Time and coroutines (not Unity's code). `Loop` is a stand-in-only
// API the host calls: it ticks frames and sends the scripts their messages in Unity's order
// (Awake/OnEnable, Start, FixedUpdate + physics, Update, Invoke, coroutines, LateUpdate, frame-end Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static float scaledDelta, unscaledDelta, now, unscaledNow, fixedNow;
        internal static bool inFixed;
        public static float time => inFixed ? fixedNow : now;
        public static float deltaTime => inFixed ? fixedDeltaTime : scaledDelta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Any value is kept here; Unity rejects values outside 0 to 100 with an error.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
        internal static int frameCount { get; set; }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledNow + time; }
        public override bool keepWaiting => Time.unscaledNow < until;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool done;
    }

    public static class Loop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int suspended;
        static float fixedAccumulator;
        public static float FrameTime = 0.02f;

        /// <summary>Clears every object, coroutine, timer and static setting: a fresh start for the next host run or test.</summary>
        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            suspended = 0; fixedAccumulator = 0f;
            Time.now = Time.unscaledNow = Time.fixedNow = Time.scaledDelta = Time.unscaledDelta = 0f;
            Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f; Time.frameCount = 0; Time.inFixed = false;
            Physics.ResetState();
            Random.InitState(0);
            SceneManager.ResetState();
            Resources.Clear();
            InputSystem.InputSystem.RemoveAllDevices(); PlayerPrefs.DeleteAll(); LayerMask.ResetLayers();
        }

        /// <summary>Marks a GameObject as an asset (a prefab): its scripts never run and scene queries don't see it.</summary>
        public static GameObject MarkAsset(GameObject go) { go.isAsset = true; return go; }

        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 1e-5f; t += FrameTime) Frame(FrameTime);
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            for (float t = 0f; t < maxSeconds; t += FrameTime)
            {
                if (condition()) return true;
                Frame(FrameTime);
            }
            return condition();
        }

        public static void Frame(float dt)
        {
            Time.unscaledDelta = dt;
            Time.scaledDelta = dt * Time.timeScale;
            Time.unscaledNow += dt;
            Time.now += Time.scaledDelta;
            RunStarts();
            fixedAccumulator += Time.scaledDelta;
            // There is no limit on catch-up steps; Unity caps them through Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedNow += Time.fixedDeltaTime;
                Time.inFixed = true;
                RunStarts();
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                ResumeCoroutines(c => c.wait is WaitForFixedUpdate);
                Time.inFixed = false;
            }
            Time.fixedNow = Time.now;
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            ResumeCoroutines(c => !(c.wait is WaitForFixedUpdate) && Ready(c));
            Broadcast("LateUpdate");
            RunDestroys();
            SceneManager.RunPendingLoad();
            Time.frameCount++;
        }

        // ---- objects ----
        internal static void Register(GameObject go) => objects.Add(go);
        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.IsAsset).ToList();
        internal static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var g in Hierarchy(child.gameObject)) yield return g;
        }

        internal sealed class Suspension : IDisposable { public void Dispose() => suspended--; }
        internal static IDisposable Suspend() { suspended++; return new Suspension(); }

        static bool Live(GameObject go) => suspended == 0 && !go.destroyed && !go.IsAsset && go.activeInHierarchy;

        internal static void Added(Component c)
        {
            if (!Live(c.gameObject)) return;
            Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake", null); }
            if (!c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabledState)) Enable(c);
        }

        internal static void Activate(GameObject go)
        {
            if (!Live(go)) return;
            foreach (var g in Hierarchy(go).ToList())
                if (g.activeInHierarchy)
                    foreach (var c in g.components.ToList()) Wake(c);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToList())
                if (c.enableCalled) Disable(c);
            coroutines.RemoveAll(co => co.owner != null && co.owner.gameObject == go && (co.done = true));
        }

        internal static void Enable(Component c)
        {
            if (c.enableCalled) return;
            c.enableCalled = true;
            Call(c, "OnEnable", null);
        }

        internal static void Disable(Component c)
        {
            if (!c.enableCalled) return;
            c.enableCalled = false;
            Call(c, "OnDisable", null);
        }

        internal static void QueueDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.time + delay));

        static void RunDestroys()
        {
            var due = destroyQueue.Where(d => d.due <= Time.time + 1e-6f).ToList();
            destroyQueue.RemoveAll(d => d.due <= Time.time + 1e-6f);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var all = Hierarchy(go).ToList();
                foreach (var g in all) foreach (var c in g.components.ToList()) DestroyComponent(c);
                foreach (var g in all) g.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.RemoveAll(g => g.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is Transform) DestroyNow(c.gameObject);
                else { DestroyComponent(c); c.gameObject.components.Remove(c); }
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.enableCalled) Disable(c);
            if (c.awoken) Call(c, "OnDestroy", null);
            c.destroyed = true;
            coroutines.RemoveAll(co => co.owner == c && (co.done = true));
            invokes.RemoveAll(i => i.owner == c);
        }

        // ---- messages ----
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static void Call(Component c, string name, object arg)
        {
            var m = Method(c.GetType(), name);
            if (m == null) return;
            object result;
            try { result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Console.Error.WriteLine($"Exception in {c.GetType().Name}.{name}: {e.InnerException}"); return; } // Unity logs a script's exception and goes on
            if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
        }

        static void Broadcast(string message)
        {
            foreach (var go in SceneObjects())
                foreach (var c in go.components.ToList())
                    if (!c.destroyed && c.started && c.enableCalled && go.activeInHierarchy && Method(c.GetType(), message) != null)
                        Call(c, message, null);
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var go in SceneObjects())
                    foreach (var c in go.components.ToList())
                        if (!c.started && c.enableCalled && !c.destroyed && go.activeInHierarchy)
                        {
                            c.started = any = true;
                            Call(c, "Start", null);
                        }
            }
        }

        // ---- Invoke ----
        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat) => invokes.Add((owner, method, Time.time + time, repeat));
        internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == owner && i.method == method);

        static void RunInvokes()
        {
            foreach (var inv in invokes.Where(i => i.due <= Time.time + 1e-6f).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Remove(inv) || !inv.owner) continue;
                if (inv.repeat > 0f) invokes.Add((inv.owner, inv.method, inv.due + inv.repeat, inv.repeat));
                Call(inv.owner, inv.method, null);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) =>
            coroutines.RemoveAll(c => c.owner == owner && which(c) && (c.done = true));

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case null: return Time.frameCount > c.yieldFrame;
                case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-5f;
                case Coroutine other: return other.done;
                case CustomYieldInstruction custom:
                    try { return !custom.keepWaiting; }
                    catch (Exception e) { Fail(c, e); return false; }
                default: return Time.frameCount > c.yieldFrame;
            }
        }

        static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (var c in coroutines.ToList())
                if (!c.done && c.yieldFrame != -1 && ready(c)) Step(c);
        }

        static void Step(Coroutine co)
        {
            co.yieldFrame = -1;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Fail(co, e); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.wait = current;
                co.yieldFrame = Time.frameCount;
                if (current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        // Unity logs an exception thrown in a coroutine or in its wait condition, and that coroutine ends
        static void Fail(Coroutine co, Exception e)
        {
            Finish(co);
            Console.Error.WriteLine($"Exception in a coroutine of {co.owner?.GetType().Name}: {e}");
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }
    }
}
