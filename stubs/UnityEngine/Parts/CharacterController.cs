// Stand-in for UnityEngine's CharacterController and ControllerColliderHit: an upright box (radius
// and height scaled as Unity scales the capsule) that Move slides axis by axis (y, x, z) against
// enabled non-trigger colliders, sending OnControllerColliderHit for each collider that stops it.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        internal override void GetBox(out Vector3 vMin, out Vector3 vMax)
        {
            Vector3 s = transform.lossyScale, c = transform.TransformPoint(center);
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
            Vector3 h = new Vector3(r, Mathf.Max(height * Mathf.Abs(s.y) * 0.5f, r), r);
            vMin = c - h;
            vMax = c + h;
        }

        public void Move(Vector3 motion)
        {
            var rOthers = All().FindAll(c => c != this && !c.isTrigger);
            var rHits = new System.Collections.Generic.List<ControllerColliderHit>();
            bool bGrounded = false;
            GetBox(out Vector3 vMin, out Vector3 vMax);
            float[] aMin = { vMin.x, vMin.y, vMin.z }, aMax = { vMax.x, vMax.y, vMax.z }, aMove = { motion.x, motion.y, motion.z };
            foreach (int a in new[] { 1, 0, 2 })
            {
                float d = aMove[a];
                if (d == 0f) continue;
                Collider rBlock = null;
                foreach (Collider o in rOthers)
                {
                    o.GetBox(out Vector3 oMin3, out Vector3 oMax3);
                    float[] oMin = { oMin3.x, oMin3.y, oMin3.z }, oMax = { oMax3.x, oMax3.y, oMax3.z };
                    bool bAcross = true;
                    for (int k = 0; k < 3; ++k)
                        if (k != a && !(aMin[k] < oMax[k] - 1e-4f && oMin[k] < aMax[k] - 1e-4f)) bAcross = false;
                    if (!bAcross) continue;
                    // This stub has no stepOffset, slopeLimit or skinWidth, so a blocking box
                    // stops the move on this axis whatever its height. Unity's controller climbs a
                    // step lower than its stepOffset.
                    if (d < 0f && aMin[a] >= oMax[a] - 1e-4f && aMin[a] + d < oMax[a]) { d = Mathf.Min(0f, oMax[a] - aMin[a]); rBlock = o; }
                    else if (d > 0f && aMax[a] <= oMin[a] + 1e-4f && aMax[a] + d > oMin[a]) { d = Mathf.Max(0f, oMin[a] - aMax[a]); rBlock = o; }
                }
                aMin[a] += d; aMax[a] += d;
                if (rBlock == null) continue;
                if (a == 1 && aMove[a] < 0f) bGrounded = true;
                rHits.Add(new ControllerColliderHit { collider = rBlock });
            }
            Vector3 vDelta = new Vector3(aMin[0] - vMin.x, aMin[1] - vMin.y, aMin[2] - vMin.z);
            transform.position += vDelta;
            velocity = Time.deltaTime > 0f ? vDelta / Time.deltaTime : Vector3.zero;
            isGrounded = bGrounded;
            foreach (ControllerColliderHit rHit in rHits)
                gameObject.SendMessage("OnControllerColliderHit", rHit, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
    }
}
