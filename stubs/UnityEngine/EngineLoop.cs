// Stand-in only: the frame loop that Unity's player runs. Step runs one frame (Start, Update,
// coroutines, invokes, tweens, trigger checks, destruction); Reset clears the whole scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Hook for the DOTween stand-in: advances tweens by the frame's delta time.</summary>
        public static event Action<float> TweenStep;
        /// <summary>Hook for the DOTween stand-in: called by Reset.</summary>
        public static event Action Cleared;

        /// <summary>True while a scene is being built: components wait for the scene load to wake.</summary>
        public static bool Building { get; set; }

        class PendingInvoke { public MonoBehaviour owner; public string method; public float at, rate; }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToList(); }

        /// <summary>The scene's root objects, in creation order.</summary>
        public static IEnumerable<GameObject> Roots() { return LiveObjects().Where(g => g.transform.parent == null); }

        /// <summary>Takes a built hierarchy out of the scene so that it serves as a prefab.</summary>
        public static void MarkPrefab(GameObject root)
        {
            foreach (var t in root.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.isPrefab = true;
                objects.Remove(t.gameObject);
            }
        }

        /// <summary>Ends a scene build: wakes every object that is active in hierarchy.</summary>
        public static void FinishBuilding()
        {
            Building = false;
            foreach (var go in Roots().ToList()) Awaken(go);
        }

        internal static void Awaken(GameObject go)
        {
            if (go.isPrefab || Building || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) AwakeComponent(c);
            foreach (var child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        internal static void AwakeComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            // Awake is the only wake message sent here. Unity also sends OnEnable right after
            // Awake to an enabled behaviour, and that never happens in this stub.
            Send(mb, "Awake");
        }

        static MethodInfo FindMessage(Type type, string name)
        {
            MethodInfo found;
            if (messages.TryGetValue((type, name), out found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            messages[(type, name)] = found;
            return found;
        }

        internal static bool Send(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMessage(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != args.Length) return false;
            try
            {
                var result = m.Invoke(mb, args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            return true;
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            var behaviours = LiveObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in behaviours)
            {
                if (mb.awoken && !mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (var mb in behaviours)
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "Update");
            RunCoroutines();
            RunInvokes();
            Guard(() => TweenStep?.Invoke(dt));
            // Triggers are checked once per frame here, after Update, coroutines and tweens. Unity
            // sends trigger messages from its fixed-timestep physics step, which runs before
            // Update.
            CheckTriggers();
            RunDestroys();
            Input.EndFrame();
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogError(e); }
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0)
                {
                    var top = co.stack.Peek();
                    if (!top.MoveNext())
                    {
                        co.stack.Pop();
                        if (co.stack.Count == 0) break;
                        return;
                    }
                    var current = top.Current;
                    if (current is IEnumerator nested)
                    {
                        co.stack.Push(nested);
                        continue;
                    }
                    co.waitingOn = current;
                    if (current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                    return;
                }
            }
            catch (Exception e) { Debug.LogError(e); }
            co.done = true;
        }

        static bool Waiting(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case WaitForSeconds _: return Time.time < co.resumeAt - 1e-5f;
                case CustomYieldInstruction c: return c.keepWaiting;
                case Coroutine other: return !other.done;
                default: return false;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Waiting(co)) continue;
                co.waitingOn = null;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)owner)) co.done = true;
        }

        internal static void StopCoroutinesUnder(GameObject go)
        {
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true)) StopCoroutines(mb);
        }

        // ---- invokes

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new PendingInvoke { owner = owner, method = method, at = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (Time.time < inv.at - 1e-5f) continue;
                if (inv.rate > 0) inv.at += inv.rate; else invokes.Remove(inv);
                Send(inv.owner, inv.method);
            }
        }

        // ---- triggers

        static void CheckTriggers()
        {
            var colliders = LiveObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    // Here any two enabled colliders on different objects whose boxes overlap
                    // count as touching, with no Rigidbody2D or trigger flag needed, and only
                    // OnTriggerEnter2D is sent. Unity needs a Rigidbody2D and a trigger collider
                    // in the pair, and also sends stay and exit messages.
                    if (a.gameObject == b.gameObject || !a.bounds.Intersects2D(b.bounds)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (var mb in a.GetComponents<MonoBehaviour>()) Send(mb, "OnTriggerEnter2D", b);
                    foreach (var mb in b.GetComponents<MonoBehaviour>()) Send(mb, "OnTriggerEnter2D", a);
                }
            touching = now;
        }

        // ---- destruction

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToList())
            {
                if (Time.time < d.Value - 1e-5f) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // Only OnDestroy is sent here. Unity first sends OnDisable to an enabled behaviour
                // on an active object that is being destroyed.
                if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>Clears the scene, the timers and the clock, so that a new scene starts clean.</summary>
        public static void Reset()
        {
            // Objects are only marked destroyed, with no OnDisable or OnDestroy message. A Unity
            // scene unload sends both.
            foreach (var go in objects.ToList())
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            touching.Clear();
            Cleared?.Invoke();
            Time.time = 0;
            Time.deltaTime = 0;
            Input.Release();
            Cursor.current = null;
        }
    }
}
