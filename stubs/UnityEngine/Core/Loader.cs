// Stand-in for Unity's scene and prefab files: one generic XML loader for Assets/Scenes/*.xml and Assets/Resources/**/*.prefab.
//
// Grammar (a prefab file is one <GameObject>; a scene file is <Scene> holding <GameObject>s):
//   <GameObject name="N" tag="T" active="false" position="x,y,z" rotation="x,y,z" scale="x,y,z">
//     <ComponentClass member="value" .../>  a component, named by class (Name or Namespace.Name); Transform sets the object's own
//     <GameObject .../>                     a child (position, rotation in Euler degrees and scale are local)
//   </GameObject>
// A component attribute sets the field or property of that name (any access level, base classes too):
//   numbers, strings, bools, enums (member name); Vector2/Vector3/Quaternion (Euler)/Color/Rect as "a,b,c[,d]";
//   GameObject or Component type: a path of an object of the same file, "Root/Panel/Ok" or any tail of it ("Ok",
//     "Panel/Ok"), first match in document order; a Component field gets that component of the object;
//   asset: "@Prefab/UI/Item" = Resources.Load (GameObject: the prefab; Component type: that component of the prefab;
//     other types such as RuntimeAnimatorController or TextAsset: the asset); "" = null;
//   arrays and List<T> of these: comma separated (';' for vector, color and rect elements);
//   List<EventDelegate>: comma separated "[path:]Type.Method[(Property)]": the target is the nearest Type component
//     on the object (or on path's object) or its parents; the argument, if any, is that target's Property
//     (built by EventDelegate.FromBinding).
// Object references and event lists are set after the whole file is built; then a scene's objects get Awake/OnEnable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
    internal static class Loader
    {
        static readonly Dictionary<string, Type> s_rTypes = new Dictionary<string, Type>();

        class Context
        {
            public readonly List<(GameObject, string)> m_rObjects = new List<(GameObject, string)>();
            public readonly List<Action> m_rDeferred = new List<Action>();
            public readonly HashSet<Component> m_rListed = new HashSet<Component>();
            public GameObject Find(string strPath)
            {
                foreach (var (g, p) in m_rObjects) if (p == strPath) return g;
                foreach (var (g, p) in m_rObjects) if (p.EndsWith("/" + strPath)) return g;
                return null;
            }
        }

        internal static GameObject LoadPrefab(string strFile)
        {
            Engine.s_iPrefabLoad++; Engine.s_iSuspend++;
            try { XElement x = XElement.Load(strFile); GameObject g = Build(x); g.m_rSource = x; return g; }
            finally { Engine.s_iPrefabLoad--; Engine.s_iSuspend--; }
        }

        internal static void LoadScene(string strFile)
        {
            XElement x = XElement.Load(strFile);
            List<GameObject> roots;
            Engine.s_iSuspend++;
            try { roots = BuildAll(x.Name == "GameObject" ? new[] { x } : x.Elements("GameObject")); }
            finally { Engine.s_iSuspend--; }
            foreach (GameObject g in roots) if (g && g.activeInHierarchy) Engine.Activate(g);
        }

        internal static GameObject Build(XElement x) => BuildAll(new[] { x })[0];

        static List<GameObject> BuildAll(IEnumerable<XElement> rElements)
        {
            var ctx = new Context();
            List<GameObject> roots = rElements.Select(e => Make(e, null, "", ctx)).ToList();
            ctx.m_rDeferred.ForEach(a => a());
            return roots;
        }

        static GameObject Make(XElement e, Transform rParent, string strParentPath, Context ctx)
        {
            var g = new GameObject((string)e.Attribute("name") ?? "GameObject");
            string strPath = strParentPath + g.name;
            if (rParent != null) g.transform.SetParent(rParent, false);
            if (e.Attribute("tag") != null) g.tag = (string)e.Attribute("tag");
            if (e.Attribute("active") != null) g.m_bActive = (bool)e.Attribute("active");
            if (e.Attribute("position") != null) g.transform.localPosition = (Vector3)Parse(typeof(Vector3), (string)e.Attribute("position"));
            if (e.Attribute("rotation") != null) g.transform.localRotation = (Quaternion)Parse(typeof(Quaternion), (string)e.Attribute("rotation"));
            if (e.Attribute("scale") != null) g.transform.localScale = (Vector3)Parse(typeof(Vector3), (string)e.Attribute("scale"));
            ctx.m_rObjects.Add((g, strPath));
            foreach (XElement c in e.Elements())
            {
                if (c.Name == "GameObject") { Make(c, g.transform, strPath + "/", ctx); continue; }
                Type t = FindType(c.Name.LocalName);
                if (t == null) { Debug.LogError($"Loader: no component class {c.Name.LocalName} ({strPath})"); continue; }
                Component rComp = g.m_rComps.FirstOrDefault(x => x.GetType() == t && !ctx.m_rListed.Contains(x)) ?? g.AddComponent(t);
                ctx.m_rListed.Add(rComp);
                foreach (XAttribute a in c.Attributes()) Set(rComp, a.Name.LocalName, a.Value, ctx);
            }
            return g;
        }

        static void Set(Component rComp, string strMember, string strValue, Context ctx)
        {
            FieldInfo f = null; PropertyInfo p = null;
            const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type k = rComp.GetType(); k != null && f == null && p == null; k = k.BaseType)
            {
                f = k.GetField(strMember, F);
                p = f == null ? k.GetProperty(strMember, F) : null;
                if (p != null && !p.CanWrite && !IsEventList(p.PropertyType)) p = null;
            }
            if (f == null && p == null) { Debug.LogError($"Loader: {rComp.GetType().Name} has no member {strMember}"); return; }
            Type t = f?.FieldType ?? p.PropertyType;
            Action<object> set = v => { if (f != null) f.SetValue(rComp, v); else p.SetValue(rComp, v); };
            Type elem = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : t;
            if (IsEventList(t))
                ctx.m_rDeferred.Add(() =>
                {
                    var list = (IList)(f != null ? f.GetValue(rComp) : p.GetValue(rComp));
                    if (list == null) set(list = (IList)Activator.CreateInstance(t));
                    foreach (string s in Split(strValue, ',')) { object d = Binding(rComp, s, elem, ctx); if (d != null) list.Add(d); }
                });
            else if (typeof(Object).IsAssignableFrom(elem)) ctx.m_rDeferred.Add(() => set(Convert(t, elem, strValue, c => Reference(c, elem, ctx))));
            else set(Convert(t, elem, strValue, c => Parse(elem, c)));
        }

        static bool IsEventList(Type t) => t.IsGenericType && t.GetGenericArguments()[0].Name == "EventDelegate";

        static IEnumerable<string> Split(string s, char c) => s.Split(c).Select(x => x.Trim()).Where(x => x.Length > 0);

        static object Convert(Type t, Type elem, string strValue, Func<string, object> rOne)
        {
            if (t == elem) return rOne(strValue);
            char sep = elem == typeof(Vector2) || elem == typeof(Vector3) || elem == typeof(Quaternion) || elem == typeof(Color) || elem == typeof(Rect) ? ';' : ',';
            object[] items = Split(strValue, sep).Select(rOne).ToArray();
            IList r = t.IsArray ? Array.CreateInstance(elem, items.Length) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < items.Length; i++) if (t.IsArray) r[i] = items[i]; else r.Add(items[i]);
            return r;
        }

        static object Parse(Type t, string s)
        {
            float[] F() => s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s);
            if (t == typeof(Vector3)) { float[] v = F(); return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f); }
            if (t == typeof(Vector2)) { float[] v = F(); return new Vector2(v[0], v[1]); }
            if (t == typeof(Quaternion)) { float[] v = F(); return Quaternion.Euler(v[0], v[1], v[2]); }
            if (t == typeof(Color)) { float[] v = F(); return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f); }
            if (t == typeof(Rect)) { float[] v = F(); return new Rect(v[0], v[1], v[2], v[3]); }
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        static object Reference(string s, Type t, Context ctx)
        {
            if (s.Length == 0) return null;
            if (s[0] == '@')
            {
                Object a = Resources.Load(s.Substring(1));
                if (a == null) Debug.LogWarning($"Loader: no asset {s}");
                return t == typeof(GameObject) || !typeof(Component).IsAssignableFrom(t) ? (t.IsInstanceOfType(a) ? a : null) : (a as GameObject)?.GetComponent(t);
            }
            GameObject g = ctx.Find(s);
            if (g == null) { Debug.LogError($"Loader: no object {s} for a {t.Name}"); return null; }
            return t == typeof(GameObject) ? g : g.GetComponent(t);
        }

        static Component Nearest(GameObject g, string strType)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.m_rComps.FirstOrDefault(x => x.GetType().Name == strType || x.GetType().FullName == strType);
                if (c != null) return c;
            }
            return null;
        }

        static object Binding(Component rOwner, string s, Type rDelegateType, Context ctx)
        {
            GameObject g = rOwner.gameObject;
            int iColon = s.IndexOf(':');
            if (iColon >= 0) { g = ctx.Find(s.Substring(0, iColon)); s = s.Substring(iColon + 1); }
            string strArg = null;
            int iParen = s.IndexOf('(');
            if (iParen >= 0) { strArg = s.Substring(iParen + 1).TrimEnd(')').Trim(); s = s.Substring(0, iParen); }
            int iDot = s.LastIndexOf('.');
            Component rTarget = g == null || iDot < 0 ? null : Nearest(g, s.Substring(0, iDot));
            if (rTarget == null) { Debug.LogError($"Loader: no target for event {s} on {rOwner.name}"); return null; }
            return rDelegateType.GetMethod("FromBinding", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(null, new object[] { rTarget, s.Substring(iDot + 1), strArg == null ? null : rTarget, strArg });
        }

        internal static Type FindType(string strName)
        {
            if (s_rTypes.TryGetValue(strName, out Type t)) return t;
            try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
            t = AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name == "Assembly-CSharp" ? 0 : 1)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                .FirstOrDefault(x => (x.Name == strName || x.FullName == strName) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters);
            return s_rTypes[strName] = t;
        }
    }
}
