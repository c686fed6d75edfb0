// Stand-in for UnityEngine.GameObject: components, activation, tag, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates a game object as a component list that starts with its Transform. Objects built
    /// while a prefab load is counted stay out of the scene-wide list. A new component is woken
    /// only if the object is active in the hierarchy, is not a prefab and waking is not suspended.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_rComps = new List<Component>();
        internal bool m_bActive = true, m_bPrefab, m_bKeep;
        internal System.Xml.Linq.XElement m_rSource;
        Transform m_rTransform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string strName)
        {
            name = strName;
            m_bPrefab = Engine.s_iPrefabLoad > 0;
            if (!m_bPrefab) Engine.s_rObjects.Add(this);
            m_rTransform = new Transform { m_rGameObject = this };
            m_rComps.Add(m_rTransform);
        }

        public Transform transform => m_rTransform;
        /// <summary>
        /// Any string is stored as the tag; Unity instead throws when the tag is not defined in its
        /// tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => m_bActive;
        public bool activeInHierarchy => m_bActive && !m_bDestroyed && (m_rTransform.parent == null || m_rTransform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool bValue)
        {
            if (bValue == m_bActive) return;
            bool bWas = activeInHierarchy;
            m_bActive = bValue;
            if (bWas != activeInHierarchy) Engine.ChangeActive(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type rType)
        {
            foreach (RequireComponent r in rType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(rType, true);
            c.m_rGameObject = this;
            m_rComps.Add(c);
            if (activeInHierarchy && !m_bPrefab && Engine.s_iSuspend == 0) Engine.Wake(c);
            return c;
        }

        public Component GetComponent(Type rType) => m_rComps.FirstOrDefault(c => rType.IsInstanceOfType(c));
        public Component GetComponent(string strType) => m_rComps.FirstOrDefault(c => c.GetType().Name == strType);
        public T GetComponent<T>() => m_rComps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => m_rComps.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool bInactive = false) => Subtree(bInactive).SelectMany(g => g.m_rComps.OfType<T>()).ToArray();
        // The object searched from is always included; below it, inactive children only on request.
        internal IEnumerable<GameObject> Subtree(bool bInactive, bool bRoot = true)
        {
            if (!bInactive && !bRoot && !m_bActive) yield break;
            yield return this;
            foreach (Transform t in m_rTransform.m_rChildren.ToArray())
                foreach (GameObject g in t.gameObject.Subtree(bInactive, false)) yield return g;
        }

        public void SendMessage(string strMethod) => SendMessage(strMethod, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string strMethod, SendMessageOptions eOptions) => SendMessage(strMethod, null, eOptions);
        public void SendMessage(string strMethod, object rArg, SendMessageOptions eOptions = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool bFound = false;
            foreach (Component c in m_rComps.ToArray())
                bFound |= c is MonoBehaviour && Engine.Call(c, strMethod, rArg);
            if (!bFound && eOptions == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {strMethod} has no receiver on {name}!");
        }
        public static GameObject Find(string strName)
        {
            foreach (GameObject g in Engine.s_rObjects.ToArray())
                if (g.activeInHierarchy && Matches(g.m_rTransform, strName))
                    return g;
            return null;
        }
        internal static bool Matches(Transform t, string strName)
        {
            if (!strName.Contains('/')) return t.name == strName;
            string p = t.Path();
            return strName[0] == '/' ? p == strName.Substring(1) : p == strName || p.EndsWith("/" + strName);
        }
    }
}
