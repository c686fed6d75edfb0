// Stand-in for UnityEngine.Transform: hierarchy and local/world position, rotation and scale (TRS composition).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_rParent;
        internal readonly List<Transform> m_rChildren = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => m_rParent; set => SetParent(value, true); }
        public void SetParent(Transform rParent, bool bWorldStays)
        {
            if (rParent == m_rParent) return;
            Vector3 vPos = position, vScale = lossyScale; Quaternion qRot = rotation;
            bool bWas = gameObject.activeInHierarchy;
            m_rParent?.m_rChildren.Remove(this);
            m_rParent = rParent;
            rParent?.m_rChildren.Add(this);
            if (bWorldStays)
            {
                position = vPos; rotation = qRot;
                Vector3 s = rParent == null ? Vector3.one : rParent.lossyScale;
                localScale = new Vector3(Div(vScale.x, s.x), Div(vScale.y, s.y), Div(vScale.z, s.z));
            }
            if (bWas != gameObject.activeInHierarchy) Engine.ChangeActive(gameObject);
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        public Transform root => m_rParent == null ? this : m_rParent.root;
        public int childCount => m_rChildren.Count;
        public Transform GetChild(int i) => m_rChildren[i];
        public Transform Find(string strPath)
        {
            Transform t = this;
            foreach (string s in strPath.Split('/'))
                if ((t = t.m_rChildren.Find(c => c.name == s)) == null) return null;
            return t;
        }
        internal string Path() => m_rParent == null ? name : m_rParent.Path() + "/" + name;

        public Vector3 position
        {
            get => m_rParent == null ? localPosition : m_rParent.TransformPoint(localPosition);
            set => localPosition = m_rParent == null ? value : m_rParent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_rParent == null ? localRotation : m_rParent.rotation * localRotation;
            set => localRotation = m_rParent == null ? value : Quaternion.Inverse(m_rParent.rotation) * value;
        }
        /// <summary>
        /// Multiplies scales axis by axis and ignores rotation, so under a rotated, non-uniformly
        /// scaled parent it gives the plain product where Unity reports an approximation of the
        /// skewed world scale.
        /// </summary>
        public Vector3 lossyScale => m_rParent == null ? localScale : Vector3.Scale(m_rParent.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return m_rParent == null ? v : m_rParent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRotation) * ((m_rParent == null ? p : m_rParent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public void LookAt(Vector3 vTarget, Vector3 vUp) { Vector3 f = vTarget - position; if (f.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(f, vUp); }
    }
}
