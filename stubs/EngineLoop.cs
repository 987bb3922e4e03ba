// Stand-in for the engine's player loop (stand-in extension, used by the host and tests): the live objects,
// lifecycle calls, coroutines, deferred destroys and the deferred scene load. Frame(dt) runs pending Starts,
// Updates, coroutines, destroys, then a pending scene load; Reset() clears everything for a fresh boot.
using System.Collections;
using System.Reflection;
using Together;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;
        static double clock;
        internal static int? sceneToLoad;

        // Exceptions thrown by lifecycle calls and coroutines (the engine logs them and goes on).
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void Frame(float deltaTime)
        {
            frame++;
            clock += deltaTime;
            Time.time = (float)clock;
            Time.deltaTime = deltaTime;
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray()) behaviours.AddRange(go.components.OfType<MonoBehaviour>());
            foreach (MonoBehaviour m in behaviours)
                if (m.onEnabled && !m.destroyed && !m.started)
                {
                    m.started = true;
                    if (Call(m, "Start") is IEnumerator e) m.StartCoroutine(e);
                }
            // Only Start and Update are called each frame; the stub has no FixedUpdate or
            // LateUpdate pass, both of which Unity also calls.
            foreach (MonoBehaviour m in behaviours)
                if (m.onEnabled && !m.destroyed && m.started) Call(m, "Update");
            foreach (Coroutine co in routines.ToArray()) Step(co);
            routines.RemoveAll(co => co.done);
            Flush();
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && go.transform.parentT == null && !go.kept) DestroyNow(go);
                Flush();
                SceneManager.Loaded(index);
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null) DestroyNow(go);
            Flush();
            objects.Clear();
            routines.Clear();
            sceneToLoad = null;
            frame = 0;
            clock = 0;
            Time.time = Time.deltaTime = 0;
            SceneManager.Reset();
            Resources.Clear();
            Advertisement.Reset();
            TGSDK.Reset();
            Errors.Clear();
        }

        internal static void Add(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
            foreach (Transform child in go.transform.children) Add(child.gameObject);
        }

        internal static void MoveRoot(GameObject go, bool first)
        {
            if (!objects.Remove(go)) return;
            objects.Insert(first ? 0 : objects.Count, go);
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Errors.Add(e);
            Debug.LogError(e);
        }

        // Calls the lifecycle method of that name (private or public, the most derived one), if the type has one.
        static object Call(Component c, string name)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(c, null); }
            catch (Exception e) { Report(e); return null; }
        }

        // Activation: Awake once, then OnEnable while enabled and active; OnDisable when that ends.
        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (!c.onEnabled && !c.destroyed && (!(c is Behaviour b) || b.enabledValue) && c.gameObject.activeInHierarchy)
            {
                c.onEnabled = true;
                Call(c, "OnEnable");
            }
        }

        internal static void Sleep(Component c)
        {
            if (!c.onEnabled) return;
            c.onEnabled = false;
            Call(c, "OnDisable");
        }

        // Runs change (an activation or reparenting) and the OnEnable/OnDisable calls it causes.
        internal static void Change(GameObject go, Action change)
        {
            bool was = go.activeInHierarchy;
            change();
            if (go.inScene && !go.destroyed && was != go.activeInHierarchy) Notify(go, !was);
        }

        internal static void Notify(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (on) { Wake(c); continue; }
                Sleep(c);
                if (c is MonoBehaviour m) StopRoutines(m);
            }
            if (on && !go.activeInHierarchy) return;
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Notify(child.gameObject, on);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = owner };
            routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in routines) if (co.owner == (object)owner) co.done = true;
        }

        static void Step(Coroutine co)
        {
            if (co.done) return;
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            bool ready = co.wait != null ? co.wait.done : frame >= co.frame && clock >= co.until - 1e-5;
            if (ready) Advance(co);
        }

        static void Advance(Coroutine co)
        {
            object y;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
                y = co.routine.Current;
            }
            catch (Exception e) { Report(e); co.done = true; return; }
            co.wait = null;
            co.frame = frame + 1;
            // Any yielded value other than WaitForSeconds, a Coroutine or an IEnumerator waits one
            // frame, as null does in Unity; Unity's other yield instructions, such as WaitUntil or
            // WaitForEndOfFrame, get no special handling here.
            co.until = y is WaitForSeconds w ? clock + w.seconds : 0;
            if (y is Coroutine inner) co.wait = inner;
            else if (y is IEnumerator nested) co.wait = co.owner.StartCoroutine(nested);
        }

        internal static void DestroyLater(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            // A Transform is skipped silently here, where Unity refuses to destroy it and logs an
            // error.
            if (go != null && go.inScene && !(o is Transform) && !doomed.Contains(o)) doomed.Add(o);
        }

        static void Flush()
        {
            while (doomed.Count > 0)
            {
                Object[] batch = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Notify(go, false);
                Kill(go);
                go.transform.parentT?.children.Remove(go.transform);
                return;
            }
            var c = (Component)o;
            Sleep(c);
            if (c is MonoBehaviour m) StopRoutines(m);
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static void Kill(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour m) StopRoutines(m);
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.onEnabled = false;
            }
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
        }
    }
}
