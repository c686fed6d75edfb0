// Stand-in for UnityEngine's Collider and BoxCollider: axis-aligned boxes in world space (the
// object's scale and rotation applied to the box corners), and trigger detection: once a frame,
// OnTriggerEnter(other) is sent to both objects when a trigger and another collider start to overlap.
// A collider on an NGUI widget takes touches (UICamera.Hit) and stays out of the physics.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        const float EPS = 1e-4f;
        static HashSet<(Collider, Collider)> s_rTouching = new HashSet<(Collider, Collider)>();
        static int s_iFrame = -1;
        static Collider() { Engine.OnReset += () => { s_rTouching.Clear(); s_iFrame = -1; }; }

        public bool isTrigger;

        // World box: min and max corners.
        internal abstract void GetBox(out Vector3 vMin, out Vector3 vMax);

        internal bool Live { get { return this != null && gameObject.activeInHierarchy; } }

        internal static List<Collider> All()
        {
            var rList = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.Live && c.GetComponent<UIWidget>() == null) rList.Add(c);
            return rList;
        }

        internal static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
        {
            return aMin.x < bMax.x - EPS && bMin.x < aMax.x - EPS && aMin.y < bMax.y - EPS && bMin.y < aMax.y - EPS
                && aMin.z < bMax.z - EPS && bMin.z < aMax.z - EPS;
        }

        protected internal override void EngineTick()
        {
            if (s_iFrame == Time.frameCount) return;
            s_iFrame = Time.frameCount;
            List<Collider> rAll = All();
            var rNow = new HashSet<(Collider, Collider)>();
            var rEnter = new List<(Collider, Collider)>();
            for (int i = 0; i < rAll.Count; ++i)
            {
                rAll[i].GetBox(out Vector3 aMin, out Vector3 aMax);
                for (int j = i + 1; j < rAll.Count; ++j)
                {
                    Collider a = rAll[i], b = rAll[j];
                    // This stub needs no Rigidbody, so any trigger overlapping a collider of
                    // another object sends the message. It sends no OnTriggerStay or
                    // OnTriggerExit. Unity needs a Rigidbody or CharacterController on one of the
                    // two, and sends all three messages.
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
                    b.GetBox(out Vector3 bMin, out Vector3 bMax);
                    if (!Overlap(aMin, aMax, bMin, bMax)) continue;
                    rNow.Add((a, b));
                    if (!s_rTouching.Contains((a, b)) && !s_rTouching.Contains((b, a))) rEnter.Add((a, b));
                }
            }
            s_rTouching = rNow;
            foreach (var (a, b) in rEnter)
            {
                if (a.Live && b.Live) a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                if (a.Live && b.Live) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override void GetBox(out Vector3 vMin, out Vector3 vMax)
        {
            vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            vMax = -vMin;
            for (int i = 0; i < 8; ++i)
            {
                Vector3 p = transform.TransformPoint(new Vector3(
                    (i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f);
                vMin = Vector3.Min(vMin, p);
                vMax = Vector3.Max(vMax, p);
            }
        }
    }
}
