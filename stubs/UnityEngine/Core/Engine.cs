// Stand-in for the Unity player loop: the Engine driver (Boot, Frame, Run, Screen), life cycle, coroutines, Invoke, destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal const int SEED = 20160101;
        /// <summary>
        /// Each frame advances time by this fixed 1/60 s, scaled by Time.timeScale for deltaTime.
        /// In Unity, deltaTime is the measured length of the previous frame, so here the same
        /// commands always give the same frames: for example, "wait 0.5" rounds to exactly 30
        /// frames.
        /// </summary>
        const float STEP = 1f / 60f;
        internal static readonly List<GameObject> s_rObjects = new List<GameObject>();
        internal static readonly List<Object> s_rDestroy = new List<Object>();
        internal static readonly List<Coroutine> s_rCoroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_rInvokes = new List<Invocation>();
        internal static double s_dTime, s_dUnscaledTime;
        internal static int s_iFrame, s_iSuspend, s_iPrefabLoad;
        internal static bool s_bQuitting;
        internal static string s_strScene, s_strPendingScene;
        static readonly Dictionary<(Type, string), MethodInfo[]> s_rMethods = new Dictionary<(Type, string), MethodInfo[]>();

        internal class Invocation { public MonoBehaviour m_rOwner; public string m_strName; public double m_dDue; public float m_fRate; public bool m_bDone; }

        public static bool Quit;
        public static event Action OnReset;
        public static event Action FrameHooks;

        public static void Boot(string strScene)
        {
            // Boot is a full restart. Every object, including those kept across scene loads, is
            // marked destroyed and dropped without OnDisable or OnDestroy, unlike a Unity scene
            // load or quit, which call both on the objects they remove.
            foreach (GameObject g in s_rObjects) { g.m_bDestroyed = true; g.m_rComps.ForEach(c => c.m_bDestroyed = true); }
            s_rObjects.Clear(); s_rDestroy.Clear(); s_rCoroutines.Clear(); s_rInvokes.Clear();
            s_dTime = s_dUnscaledTime = 0; s_iFrame = s_iSuspend = s_iPrefabLoad = 0; s_strPendingScene = null; Quit = s_bQuitting = false;
            Time.timeScale = 1f; Time.deltaTime = Time.unscaledDeltaTime = 0f;
            // Random restarts from the same fixed seed on every Boot, unlike Unity, which seeds it
            // differently on each start, so a replayed script draws the same values.
            Random.s_rRandom = new System.Random(SEED);
            PlayerPrefs.Reset(); Resources.s_rCache.Clear(); Input.s_rHeld.Clear();
            OnReset?.Invoke();
            LoadSceneNow(strScene);
        }

        public static void Run(float fSeconds)
        {
            for (int i = (int)Math.Round(fSeconds / STEP); i > 0 && !Quit; i--) Frame();
        }

        public static void Frame()
        {
            s_iFrame++;
            Time.unscaledDeltaTime = STEP; Time.deltaTime = STEP * Time.timeScale;
            s_dTime += Time.deltaTime; s_dUnscaledTime += STEP;
            for (bool bMore = true; bMore;) // components added during Start start in the same frame
            {
                bMore = false;
                foreach (Component c in Live())
                {
                    if (c.m_bStarted || !c.m_bLive) continue;
                    c.m_bStarted = bMore = true;
                    MethodInfo m = FindMethod(c.GetType(), "Start", null);
                    if (m != null && Invoke(c, m, null) is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
                }
            }
            // A frame here calls only Start, Update and LateUpdate on components. Nothing calls
            // FixedUpdate or steps physics, which Unity runs at its own fixed rate alongside
            // these.
            foreach (Component c in Live()) if (c.m_bStarted && c.m_bLive) Call(c, "Update");
            RunCoroutines();
            RunInvokes();
            FrameHooks?.Invoke();
            foreach (Component c in Live())
                if (c.m_bLive) try { c.EngineTick(); } catch (Exception e) { Debug.LogException(e); }
            foreach (Component c in Live()) if (c.m_bStarted && c.m_bLive) Call(c, "LateUpdate");
            while (s_rDestroy.Count > 0) { Object[] a = s_rDestroy.ToArray(); s_rDestroy.Clear(); foreach (Object o in a) DestroyNow(o); }
            if (s_strPendingScene != null) { string s = s_strPendingScene; s_strPendingScene = null; LoadSceneNow(s); }
            if (s_bQuitting) { Quit = true; SendToAll("OnApplicationQuit", null); }
        }

        static List<Component> Live() => s_rObjects.ToArray().SelectMany(g => g.m_rComps.ToArray()).Where(c => c.m_bLive).ToList();

        public static void SendToAll(string strMethod, object rArg)
        {
            foreach (GameObject g in s_rObjects.ToArray())
                if (g.activeInHierarchy) foreach (Component c in g.m_rComps.ToArray()) if (c is MonoBehaviour) Call(c, strMethod, rArg);
        }

        // The text screen: each active object indented by depth, with what its components show.
        public static string Screen(string strName = null)
        {
            var sb = new StringBuilder();
            void Dump(GameObject g, int iDepth)
            {
                if (!g.activeInHierarchy) return;
                string[] texts = g.m_rComps.Select(c => c.ScreenText()).Where(s => s != null).ToArray();
                sb.Append(' ', iDepth * 2).Append(g.name).Append(texts.Length > 0 ? "  " + string.Join(" | ", texts) : "").Append('\n');
                foreach (Transform t in g.transform.m_rChildren.ToArray()) Dump(t.gameObject, iDepth + 1);
            }
            if (strName != null) { GameObject g = GameObject.Find(strName); if (g) Dump(g, 0); }
            else foreach (GameObject g in s_rObjects.Where(g => g.transform.parent == null).ToArray()) Dump(g, 0);
            return sb.ToString();
        }

        // Active objects in drawing order, as the text screen lists them: roots as made, each followed by its children.
        internal static IEnumerable<GameObject> Drawn() => s_rObjects.Where(g => g.transform.parent == null).ToArray().SelectMany(g => g.Subtree(false)).Where(g => g.activeInHierarchy);

        // For the Player: the n-th (from 1) active object of that name or path, in drawing order.
        public static GameObject Find(string strName, int iNth = 1) => Drawn().Where(g => GameObject.Matches(g.transform, strName)).Skip(iNth - 1).FirstOrDefault();

        internal static void LoadSceneNow(string strName)
        {
            foreach (GameObject g in s_rObjects.Where(g => g.transform.parent == null && !g.m_bKeep).ToArray()) DestroyNow(g);
            string strFile = Path.Combine(Resources.AssetsPath, "Scenes", strName + ".xml");
            if (!File.Exists(strFile)) { Debug.LogError($"Scene '{strName}' couldn't be loaded: no {strFile}"); return; }
            s_strScene = strName;
            Loader.LoadScene(strFile);
        }

        // Awake (once) and OnEnable for a component on an active object.
        internal static void Wake(Component c)
        {
            if (!c.m_bAwoken) { c.m_bAwoken = true; Call(c, "Awake"); }
            if (!c.m_bLive && !c.m_bDestroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
            { c.m_bLive = true; Call(c, "OnEnable"); }
        }

        internal static void Activate(GameObject g)
        {
            foreach (GameObject o in g.Subtree(false)) foreach (Component c in o.m_rComps.ToArray()) Wake(c);
        }

        internal static void ChangeActive(GameObject g)
        {
            if (s_iSuspend > 0 || g.m_bPrefab) return;
            if (g.activeInHierarchy) { Activate(g); return; }
            foreach (GameObject o in g.Subtree(true).ToArray())
            {
                foreach (Component c in o.m_rComps.ToArray()) if (c.m_bLive) { c.m_bLive = false; Call(c, "OnDisable"); }
                s_rCoroutines.ForEach(co => { if (co.m_rOwner.m_rGameObject == o) co.m_bDone = true; });
            }
        }

        internal static void ChangeEnabled(Behaviour b)
        {
            if (s_iSuspend > 0 || b.gameObject.m_bPrefab) return;
            if (b.enabled) Wake(b);
            else if (b.m_bLive) { b.m_bLive = false; Call(b, "OnDisable"); }
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                GameObject[] a = g.Subtree(true).ToArray();
                foreach (GameObject x in a) foreach (Component c in x.m_rComps.ToArray()) if (c.m_bLive) { c.m_bLive = false; Call(c, "OnDisable"); }
                foreach (GameObject x in a)
                {
                    foreach (Component c in x.m_rComps.ToArray()) Kill(c);
                    x.m_bDestroyed = true;
                    s_rObjects.Remove(x);
                }
                g.transform.m_rParent?.m_rChildren.Remove(g.transform);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c.m_bLive) { c.m_bLive = false; Call(c, "OnDisable"); }
                Kill(c);
                c.gameObject.m_rComps.Remove(c);
            }
            else o.m_bDestroyed = true;
        }

        static void Kill(Component c)
        {
            if (c.m_bAwoken) Call(c, "OnDestroy");
            c.m_bDestroyed = true;
            s_rCoroutines.ForEach(co => { if (co.m_rOwner == c) co.m_bDone = true; });
            s_rInvokes.ForEach(i => { if (i.m_rOwner == c) i.m_bDone = true; });
        }

        internal static Object Instantiate(Object rOriginal)
        {
            GameObject src = rOriginal as GameObject ?? (rOriginal as Component)?.gameObject;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject clone;
            s_iSuspend++;
            try
            {
                clone = src.m_rSource != null ? Loader.Build(src.m_rSource) : CloneLive(src);
                clone.name = src.name + "(Clone)";
            }
            finally { s_iSuspend--; }
            if (clone.activeInHierarchy) Activate(clone);
            return rOriginal is Component rc ? clone.m_rComps[src.m_rComps.IndexOf(rc)] : clone;
        }

        // A live object's copy: same hierarchy, serialized fields copied, references inside it remapped.
        static GameObject CloneLive(GameObject src)
        {
            var map = new Dictionary<Object, Object>();
            GameObject Copy(GameObject s, Transform rParent)
            {
                var g = new GameObject(s.name) { tag = s.tag, m_bActive = s.m_bActive };
                g.transform.localPosition = s.transform.localPosition; g.transform.localRotation = s.transform.localRotation; g.transform.localScale = s.transform.localScale;
                if (rParent != null) g.transform.SetParent(rParent, false);
                map[s] = g; map[s.transform] = g.transform;
                foreach (Component c in s.m_rComps.Skip(1))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.m_rGameObject = g; g.m_rComps.Add(n); map[c] = n;
                    if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                }
                foreach (Transform t in s.transform.m_rChildren.ToArray()) Copy(t.gameObject, g.transform);
                return g;
            }
            GameObject clone = Copy(src, null);
            object Map(object v)
            {
                if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
                if (v is Array a) { Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length); for (int i = 0; i < a.Length; i++) r.SetValue(Map(a.GetValue(i)), i); return r; }
                if (v is IList l && v.GetType().IsGenericType) { var r = (IList)Activator.CreateInstance(v.GetType()); foreach (object x in l) r.Add(Map(x)); return r; }
                return v;
            }
            foreach (var p in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type k = p.Key.GetType(); k != typeof(Component); k = k.BaseType)
                    foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField))))
                            f.SetValue(p.Value, Map(f.GetValue(p.Key)));
            return clone;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e)
        {
            if (e == null) return null;
            if (!mb.gameObject.activeInHierarchy) { Debug.LogError($"Coroutine couldn't be started because the game object '{mb.name}' is inactive!"); return null; }
            var co = new Coroutine { m_rOwner = mb };
            co.m_rStack.Push(e);
            s_rCoroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.m_bDone)
            {
                IEnumerator top = co.m_rStack.Peek();
                bool bMoved;
                try { bMoved = top.MoveNext(); } catch (Exception e) { Debug.LogException(e); co.m_bDone = true; return; }
                if (!bMoved) { co.m_rStack.Pop(); co.m_bDone = co.m_rStack.Count == 0; continue; }
                object cur = top.Current;
                if (cur is IEnumerator ie) { co.m_rStack.Push(ie); continue; }
                co.m_rWait = cur; co.m_iFrame = s_iFrame;
                if (cur is WaitForSeconds w) co.m_dUntil = s_dTime + w.m_fSeconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            object w = co.m_rWait;
            if (co.m_iFrame == s_iFrame) return false;
            if (w == null) return true;
            if (w is WaitForSeconds) return s_dTime >= co.m_dUntil - 1e-6;
            if (w is Coroutine c) return c.m_bDone;
            Type t = w.GetType();
            object d = t.GetProperty("isDone")?.GetValue(w) ?? t.GetField("isDone")?.GetValue(w);
            return !(d is bool b) || b;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_rCoroutines.ToArray())
            {
                if (!co.m_rOwner) co.m_bDone = true;
                if (!co.m_bDone && Ready(co)) Step(co);
            }
            s_rCoroutines.RemoveAll(c => c.m_bDone);
        }

        static void RunInvokes()
        {
            foreach (Invocation i in s_rInvokes.ToArray())
            {
                if (i.m_bDone || !i.m_rOwner) { i.m_bDone = true; continue; }
                if (s_dTime + 1e-6 < i.m_dDue) continue;
                if (i.m_fRate < 0f) i.m_bDone = true; else i.m_dDue += Math.Max(i.m_fRate, 1e-4f);
                if (!Call(i.m_rOwner, i.m_strName)) Debug.LogError($"Trying to Invoke method: {i.m_rOwner.GetType().Name}.{i.m_strName} couldn't be called.");
            }
            s_rInvokes.RemoveAll(i => i.m_bDone);
        }

        // Message methods: found by name at any access level, base classes included, with 0 or 1 parameter.
        internal static MethodInfo FindMethod(Type t, string strName, object rArg)
        {
            if (!s_rMethods.TryGetValue((t, strName), out MethodInfo[] ms))
            {
                ms = new MethodInfo[0];
                for (Type k = t; k != null && ms.Length == 0; k = k.BaseType)
                    ms = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == strName && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToArray();
                s_rMethods[(t, strName)] = ms;
            }
            return (rArg != null ? ms.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(rArg)) : null)
                ?? ms.FirstOrDefault(m => m.GetParameters().Length == 0) ?? ms.FirstOrDefault();
        }

        internal static bool Call(Component c, string strName, object rArg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), strName, rArg);
            if (m == null) return false;
            Invoke(c, m, rArg);
            return true;
        }

        static object Invoke(Component c, MethodInfo m, object rArg)
        {
            try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { rArg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }
    }
}
