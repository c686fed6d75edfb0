// Stand-in for UnityEngine.Object: names, Destroy at end of frame, Instantiate, DontDestroyOnLoad, find, and Unity's null rules.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_bDestroyed;
        string m_strName;
        public virtual string name { get => m_strName; set => m_strName = value; }

        public static void Destroy(Object rObject) { if (rObject) Engine.s_rDestroy.Add(rObject); }
        public static void DontDestroyOnLoad(Object rObject)
        {
            GameObject rGo = rObject as GameObject ?? (rObject as Component)?.gameObject;
            if (rGo) rGo.transform.root.gameObject.m_bKeep = true;
        }

        public static Object Instantiate(Object rOriginal) => Engine.Instantiate(rOriginal);

        public static Object[] FindObjectsOfType(Type rType) =>
            Engine.s_rObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_rComps).Where(c => rType.IsInstanceOfType(c)).ToArray<Object>();
        public static Object FindObjectOfType(Type rType) => FindObjectsOfType(rType).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();


        static bool IsNull(Object o) => o is null || o.m_bDestroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object rObj ? this == rObj : o is null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => $"{name} ({GetType().FullName})";
    }
}
