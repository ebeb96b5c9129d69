// Stand-in for the Unity engine: the host-facing driver (scenes, prefabs, frames, input, contacts) and the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>(), assets = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static int quiet, assetDepth, frame;
        internal static bool inFrame, eofPassed;
        static double fixedAcc;
        static string prefsFile;

        public static void Reset()
        {
            foreach (var g in scene.Concat(assets)) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            scene.Clear(); assets.Clear(); routines.Clear(); pendingStart.Clear(); pendingDestroy.Clear(); pendingLoads.Clear(); scenes.Clear();
            quiet = assetDepth = frame = 0; inFrame = eofPassed = false; fixedAcc = 0;
            Time.Reset(); Input.Clear();
            PlayerPrefs.values.Clear(); prefsFile = null;
            Application.loadedLevelName = ""; Application.systemLanguage = SystemLanguage.English; Application.targetFrameRate = -1;
            AudioListener.volume = 1f;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static GameObject Prefab(Func<GameObject> build)
        {
            assetDepth++; quiet++;
            try { return build(); } finally { assetDepth--; quiet--; }
        }

        public static IEnumerable<GameObject> Objects { get { return scene.Where(g => !g.destroyed).ToArray(); } }

        public static void KeyDown(KeyCode key) { Input.down.Add(key); }
        public static void KeyUp(KeyCode key) { Input.up.Add(key); }
        public static void SetTouches(params Touch[] touches) { Input.touchList = touches ?? new Touch[0]; }

        /// <summary>
        /// Sends OnCollisionEnter to both objects on every call, with no check that either has a
        /// Rigidbody or that both have colliders, whereas Unity sends collision messages only when
        /// both have colliders and at least one has a Rigidbody.
        /// </summary>
        public static void Collide(GameObject a, GameObject b)
        {
            if ((a.collider != null && !a.collider.enabled) || (b.collider != null && !b.collider.enabled)) return;
            Vector3 mid = (a.transform.position + b.transform.position) * 0.5f;
            Vector3 va = a.rigidbody != null ? a.rigidbody.velocity : Vector3.zero, vb = b.rigidbody != null ? b.rigidbody.velocity : Vector3.zero;
            var ca = new Collision(b, mid, (a.transform.position - b.transform.position).normalized, va - vb);
            var cb = new Collision(a, mid, (b.transform.position - a.transform.position).normalized, vb - va);
            if (Alive(a)) a.SendMessage("OnCollisionEnter", ca);
            if (Alive(b)) b.SendMessage("OnCollisionEnter", cb);
        }

        public static void Trigger(string message, Collider trigger, Collider other)
        {
            if (!trigger.enabled || !other.enabled) return;
            if (Alive(trigger.gameObject)) trigger.gameObject.SendMessage(message, other);
            if (Alive(other.gameObject)) other.gameObject.SendMessage(message, trigger);
        }

        static bool Alive(GameObject g) { return g != null && g.activeInHierarchy && !g.isAsset; }

        public static string PlayerPrefsFile
        {
            get { return prefsFile; }
            set { prefsFile = value; if (value != null && File.Exists(value)) PlayerPrefs.Load(value); }
        }

        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void Frame(float deltaTime)
        {
            frame++; inFrame = true; eofPassed = false;
            float sdt = deltaTime * Time.timeScale;
            Time.Advance(deltaTime, sdt);
            RunStarts();
            fixedAcc += sdt;
            // Runs as many fixed steps as the accumulated scaled time holds, with no upper limit,
            // whereas Unity limits the time one long frame can feed into fixed steps by
            // Time.maximumDeltaTime.
            while (fixedAcc >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAcc -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                foreach (var g in Live()) foreach (var c in g.comps.ToArray()) if (c is Rigidbody rb && !c.destroyed) rb.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = sdt;
            SendAll("Update");
            RunRoutines(false);
            foreach (var g in Live())
                foreach (var c in g.comps.ToArray())
                {
                    if (c is Animation an) an.Advance(sdt);
                    else if (c is AudioSource au) au.Advance(deltaTime);
                }
            SendAll("LateUpdate");
            RunRoutines(true);
            eofPassed = true;
            var dead = pendingDestroy.ToArray(); pendingDestroy.Clear();
            foreach (var o in dead) if (!o.destroyed) Object.DestroyImmediate(o);
            var loads = pendingLoads.ToArray(); pendingLoads.Clear();
            foreach (var l in loads) Load(l.Key, l.Value);
            Input.Clear();
            inFrame = false;
        }

        // ---- internals used by the other engine files ----

        internal static IEnumerable<GameObject> Live() { return scene.ToArray().Where(g => !g.destroyed && g.activeInHierarchy); }

        internal static void DeferDestroy(Object o) { if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o); }

        internal static void QueueLoad(string name, bool additive) { pendingLoads.Add(new KeyValuePair<string, bool>(name, additive)); }
        internal static bool LoadPending { get { return pendingLoads.Count > 0; } }

        static void Load(string name, bool additive)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build)) { Console.Out.WriteLine("Level '" + name + "' couldn't be loaded because it is not registered"); return; }
            if (!additive)
            {
                foreach (var g in scene.ToArray())
                    if (!g.destroyed && g.transform.parent == null && !g.dontDestroy) Object.DestroyImmediate(g);
                Application.loadedLevelName = name;
            }
            Time.levelLoadTime = Time.timeD;
            quiet++;
            try { build(); } catch (Exception e) { LogException(e); } finally { quiet--; }
            if (quiet == 0) AwakeAll(scene.ToArray());
        }

        // Awake (then OnEnable) for every not yet awoken behaviour on the active objects given.
        internal static void AwakeAll(IEnumerable<GameObject> objs)
        {
            foreach (var g in objs)
                foreach (var c in g.comps.ToArray())
                    if (c is MonoBehaviour mb && !mb.awoken && !g.destroyed && !mb.destroyed && !g.isAsset && g.activeInHierarchy) AwakeOne(mb);
        }

        internal static void AwakeOne(MonoBehaviour mb)
        {
            mb.awoken = true;
            pendingStart.Add(mb);
            Send(mb, "Awake");
            if (mb.enabledFlag && !mb.destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        // OnEnable/OnDisable in pairs, as Unity sends them.
        internal static void Enable(MonoBehaviour mb) { if (!mb.live) { mb.live = true; Send(mb, "OnEnable"); } }
        internal static void Disable(MonoBehaviour mb) { if (mb.live) { mb.live = false; Send(mb, "OnDisable"); } }

        // An object's activeInHierarchy changed: Awake/OnEnable or OnDisable down the tree.
        internal static void ActiveChanged(GameObject g, bool on)
        {
            if (g.destroyed || g.isAsset) return;
            foreach (var c in g.comps.ToArray())
            {
                if (!on && c is Behaviour b) b.Halt();
                var mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (on)
                {
                    if (!mb.awoken) { if (quiet == 0) AwakeOne(mb); }
                    else if (mb.enabledFlag) Enable(mb);
                }
                else
                {
                    Disable(mb);
                    StopRoutines(mb, null);
                }
            }
            foreach (var t in g.transform.children.ToArray()) if (t.gameObject.activeSelf) ActiveChanged(t.gameObject, on);
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var mb in pendingStart.ToArray())
                {
                    if (mb.destroyed) { pendingStart.Remove(mb); continue; }
                    if (!mb.enabledFlag || !mb.gameObject.activeInHierarchy) continue;
                    pendingStart.Remove(mb); mb.started = true; any = true;
                    var r = Send(mb, "Start");
                    if (r is IEnumerator e) mb.StartCoroutine(e);
                }
            }
        }

        static void SendAll(string msg)
        {
            foreach (var g in Live())
                foreach (var c in g.comps.ToArray())
                    if (c is MonoBehaviour mb && mb.started && mb.enabledFlag && !mb.destroyed && g.activeInHierarchy) Send(mb, msg);
        }

        // ---- messages: found by name on the class chain, private included, most-derived declaration ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type t, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((t, name), out m)) return m;
            for (var c = t; m == null && c != null && c != typeof(MonoBehaviour); c = c.BaseType)
                m = c.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(t, name)] = m;
        }

        // Calls the message if the behaviour has it; exceptions are logged, as Unity does.
        internal static object Send(MonoBehaviour mb, string name, object arg = null)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, ps.Length == 0 ? null : new[] { arg }, null); }
            catch (Exception e) { LogException(e); return null; }
        }

        internal static void LogException(Exception e)
        {
            // Logs only the exception type, its message and the first method outside System
            // namespaces through Debug.LogError, where Unity logs the whole exception with its
            // stack trace.
            var f = new StackTrace(e, false).GetFrames().Select(x => x.GetMethod())
                .FirstOrDefault(x => x != null && x.DeclaringType != null && !(x.DeclaringType.Namespace ?? "").StartsWith("System"));
            string at = null;
            if (f != null)
            {
                var t = f.DeclaringType;
                at = t.Name.StartsWith("<") && t.DeclaringType != null ? t.DeclaringType.Name + "." + t.Name.Substring(1, t.Name.IndexOf('>') - 1) : t.Name + "." + f.Name;
            }
            Debug.LogError(e.GetType().Name + ": " + e.Message + (at != null ? " (in " + at + ")" : ""));
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e, string name, bool invoke = false)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine { owner = mb, it = e, name = name, invoke = invoke };
            routines.Add(r);
            Step(r);
            return r;
        }

        static void Step(Coroutine r)
        {
            object y;
            try
            {
                if (!r.it.MoveNext()) { r.done = true; return; }
                y = r.it.Current;
            }
            catch (Exception ex) { LogException(ex); r.done = true; return; }
            // Any yielded value other than the three handled below waits one frame, just as null
            // does, whereas Unity gives yield types such as WaitForFixedUpdate and AsyncOperation
            // their own timing.
            r.readyFrame = frame + 1; r.eof = false; r.until = 0; r.wait = null;
            if (y is WaitForSeconds w) r.until = Time.timeD + w.seconds;
            else if (y is WaitForEndOfFrame) { r.eof = true; if (inFrame && !eofPassed) r.readyFrame = frame; }
            else if (y is Coroutine c) r.wait = c;
        }

        static void RunRoutines(bool eof)
        {
            foreach (var r in routines.ToArray())
            {
                if (r.done) continue;
                if (r.owner.destroyed) { r.done = true; continue; }
                if (r.eof != eof || r.readyFrame > frame || (!eof && Time.timeD < r.until - 1e-5) || (r.wait != null && !r.wait.done)) continue;
                Step(r);
            }
            routines.RemoveAll(r => r.done);
        }

        // name null: every coroutine of the behaviour (not its pending Invokes).
        internal static void StopRoutines(MonoBehaviour mb, string name)
        {
            foreach (var r in routines)
                if ((object)r.owner == mb && !r.invoke && (name == null || r.name == name)) r.done = true;
        }
    }
}
