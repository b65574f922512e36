// Stand-in for Unity's script life: Behaviour, MonoBehaviour, coroutines, Invoke, SendMessage and the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                (this as MonoBehaviour)?.RefreshState();
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_OnEnabled, m_Registered;

        internal override Component CloneFor(GameObject owner)
        {
            var c = (MonoBehaviour)base.CloneFor(owner);
            c.m_Awoken = c.m_Started = c.m_OnEnabled = c.m_Registered = false;
            return c;
        }

        internal void RefreshState()
        {
            GameObject go = m_GameObject;
            if (m_Destroyed || go == null || !go.m_Live || go.m_Dying) return;
            if (!m_Awoken && go.activeInHierarchy)
            {
                m_Awoken = true;
                Messages.Call(this, "Awake");
            }
            if (!m_Awoken) return;
            bool want = m_Enabled && !go.m_Dying && go.activeInHierarchy && !m_Destroyed;
            if (want && !m_OnEnabled)
            {
                m_OnEnabled = true;
                Messages.Call(this, "OnEnable");
            }
            else if (!want && m_OnEnabled)
            {
                m_OnEnabled = false;
                Messages.Call(this, "OnDisable");
                if (!go.activeInHierarchy) StopAllCoroutines();
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.m_Live || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            PlayerLoop.s_Coroutines.Add(c);
            PlayerLoop.Step(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName)
        {
            if (Messages.Call(this, methodName) is not IEnumerator routine)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            Coroutine c = StartCoroutine(routine);
            if (c != null) c.m_MethodName = methodName;
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_Owner, this)) routine.m_Done = true;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in PlayerLoop.s_Coroutines)
                if (ReferenceEquals(c.m_Owner, this) && c.m_Root == routine) c.m_Done = true;
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in PlayerLoop.s_Coroutines)
                if (ReferenceEquals(c.m_Owner, this) && c.m_MethodName == methodName) c.m_Done = true;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in PlayerLoop.s_Coroutines)
                if (ReferenceEquals(c.m_Owner, this)) c.m_Done = true;
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.s_Invokes.Add(new PlayerLoop.Invocation { m_Target = this, m_Method = methodName, m_Due = PlayerLoop.s_Time + time });
        }
        public void CancelInvoke() => PlayerLoop.s_Invokes.RemoveAll(i => ReferenceEquals(i.m_Target, this));
        public void CancelInvoke(string methodName) => PlayerLoop.s_Invokes.RemoveAll(i => ReferenceEquals(i.m_Target, this) && i.m_Method == methodName);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal string m_MethodName;
        internal bool m_Done;
        internal int m_ResumeFrame;
        internal double m_ResumeTime = double.NegativeInfinity;
        internal bool m_Realtime;
        internal Coroutine m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_Stack.Push(routine);
        }

        internal bool Ready
        {
            get
            {
                if (m_WaitFor != null) return m_WaitFor.m_Done;
                if (Time.frameCount < m_ResumeFrame) return false;
                double now = m_Realtime ? PlayerLoop.s_UnscaledTime : PlayerLoop.s_Time;
                return now + 1e-6 >= m_ResumeTime;
            }
        }
    }

    // Unity messages (Awake, Update, SendMessage targets...) found by name, private ones included.
    internal static class Messages
    {
        internal static readonly object NoArg = new object();
        static readonly Dictionary<(Type, string, Type), MethodInfo> s_Cache = new Dictionary<(Type, string, Type), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // argType: null for a method without parameters.
        internal static MethodInfo Find(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            if (s_Cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (argType == null ? ps.Length == 0 : ps.Length == 1 && Accepts(ps[0].ParameterType, argType)) { found = m; break; }
                }
                if (found != null) break;
            }
            s_Cache[key] = found;
            return found;
        }

        static bool Accepts(Type param, Type arg) =>
            arg == typeof(void) ? !param.IsValueType || Nullable.GetUnderlyingType(param) != null : param.IsAssignableFrom(arg);

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        internal static object Call(MonoBehaviour target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, null);
            return m == null ? null : Invoke(m, target, null);
        }

        internal static void Send(GameObject go, string name, object arg, SendMessageOptions options)
        {
            if (go == null || !go.activeInHierarchy) return;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is not MonoBehaviour mb || mb.m_Destroyed) continue;
                MethodInfo m = null;
                if (arg != NoArg) m = Find(c.GetType(), name, arg?.GetType() ?? typeof(void));
                if (m != null) { received = true; Invoke(m, c, new[] { arg }); continue; }
                m = Find(c.GetType(), name, null);
                if (m != null) { received = true; Invoke(m, c, null); }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }

    public static class PlayerLoop
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour m_Target;
            internal string m_Method;
            internal double m_Due;
        }

        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<(Object obj, double due)> s_Destroys = new List<(Object, double)>();
        internal static double s_Time, s_UnscaledTime;

        public static event Action FrameEnd;
        public static event Action Resetting;

        public static GameObject[] Roots => s_Roots.FindAll(g => !g.m_Destroyed).ToArray();

        // The labels that OnGUI drew in the last frame.
        public static string[] GUILabels => GUI.s_Labels.ToArray();

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            if (frames == 0 && seconds > 0) frames = 1;
            for (int i = 0; i < frames; i++) RunFrame(1f / 60f);
        }

        public static void RunFrame(float seconds)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            s_Time += Time.deltaTime;
            s_UnscaledTime += seconds;
            Time.time = (float)s_Time;
            Time.unscaledTime = (float)s_UnscaledTime;

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started || !mb.m_OnEnabled || mb.m_Destroyed) continue;
                mb.m_Started = true;
                if (Messages.Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
            }
            // Unity also runs FixedUpdate and the physics step each frame, but this loop never
            // sends FixedUpdate.
            Broadcast("Update");

            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (inv.m_Due > s_Time + 1e-6 || !s_Invokes.Remove(inv) || inv.m_Target.m_Destroyed) continue;
                MethodInfo m = Messages.Find(inv.m_Target.GetType(), inv.m_Method, null);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.m_Target.GetType().Name + "." + inv.m_Method + " couldn't be called.");
                else Messages.Invoke(m, inv.m_Target, null);
            }

            foreach (Coroutine c in s_Coroutines.ToArray())
                if (!c.m_Done && c.Ready) Step(c);

            Broadcast("LateUpdate");

            GUI.s_Labels.Clear();
            // Unity calls OnGUI at least twice per frame, for a layout event and a repaint event,
            // while this stub calls it once. The labels collected in the last frame therefore come
            // from a single pass.
            Broadcast("OnGUI");

            foreach (var d in s_Destroys.ToArray())
            {
                if (d.due > s_Time + 1e-6) continue;
                s_Destroys.Remove(d);
                DestroyNow(d.obj);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            FrameEnd?.Invoke();
        }

        // Sends a message to every started and enabled behaviour: the Update, LateUpdate and OnGUI passes.
        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed) Messages.Call(mb, message);
        }

        public static void Reset()
        {
            foreach (GameObject root in s_Roots.ToArray()) DestroyNow(root);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            GUI.s_Labels.Clear();
            s_Time = s_UnscaledTime = 0;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            PlayerPrefs.Load();
            Assets.ClearCache();
            Resetting?.Invoke();
        }

        // Runs a coroutine up to its next wait.
        internal static void Step(Coroutine c)
        {
            c.m_WaitFor = null;
            c.m_ResumeTime = double.NegativeInfinity;
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0) { c.m_Done = true; return; }
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.m_Done = true; return; }
                if (c.m_Done) return;
                if (!moved) { c.m_Stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator inner: c.m_Stack.Push(inner); continue;
                    case Coroutine other:
                        if (other.m_Done) continue;
                        c.m_WaitFor = other;
                        return;
                    case WaitForSeconds w:
                        c.m_Realtime = false;
                        c.m_ResumeTime = s_Time + w.m_Seconds;
                        c.m_ResumeFrame = Time.frameCount + 1;
                        return;
                    case WaitForSecondsRealtime w:
                        c.m_Realtime = true;
                        c.m_ResumeTime = s_UnscaledTime + w.m_Seconds;
                        c.m_ResumeFrame = Time.frameCount + 1;
                        return;
                    default:
                        c.m_ResumeFrame = Time.frameCount + 1;
                        return;
                }
            }
        }

        // Registers a GameObject subtree as part of the scene.
        internal static void MakeLive(GameObject go)
        {
            if (!go.m_Live)
            {
                go.m_Live = true;
                if (go.transform.m_Parent is null) s_Roots.Add(go);
            }
            foreach (Component c in go.m_Components)
                if (c is MonoBehaviour mb && !mb.m_Registered) { mb.m_Registered = true; s_Behaviours.Add(mb); }
            foreach (Transform child in go.transform.m_Children) MakeLive(child.gameObject);
        }

        internal static void ParentChanged(GameObject go, bool wasRoot)
        {
            bool isRoot = go.transform.m_Parent is null;
            if (wasRoot && !isRoot) s_Roots.Remove(go);
            else if (!wasRoot && isRoot) s_Roots.Add(go);
        }

        // Calls Awake / OnEnable / OnDisable as the subtree's active state now requires.
        internal static void Refresh(GameObject go)
        {
            if (!go.m_Live || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
                (c as MonoBehaviour)?.RefreshState();
            foreach (Transform child in go.transform.m_Children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.m_Destroyed) return;
            s_Destroys.Add((obj, s_Time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.m_Dying) return;
                    go.m_Dying = true;
                    ForTree(go, mb => { if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Messages.Call(mb, "OnDisable"); } });
                    ForTree(go, mb => { if (mb.m_Awoken) Messages.Call(mb, "OnDestroy"); });
                    Transform t = go.transform;
                    t.m_Parent?.m_Children.Remove(t);
                    t.m_Parent = null;
                    s_Roots.Remove(go);
                    MarkDestroyed(go);
                    break;
                case Transform:
                    Debug.LogError("Destroying the transform component is not permitted.");
                    break;
                case Component c:
                    if (c is MonoBehaviour b)
                    {
                        if (b.m_OnEnabled) { b.m_OnEnabled = false; Messages.Call(b, "OnDisable"); }
                        if (b.m_Awoken) Messages.Call(b, "OnDestroy");
                        Forget(b);
                    }
                    c.m_GameObject?.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void ForTree(GameObject go, Action<MonoBehaviour> action)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed) action(mb);
            foreach (Transform child in go.transform.m_Children.ToArray()) ForTree(child.gameObject, action);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour mb) Forget(mb);
            }
            foreach (Transform child in go.transform.m_Children) MarkDestroyed(child.gameObject);
        }

        static void Forget(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            mb.CancelInvoke();
        }
    }
}
