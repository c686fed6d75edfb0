// Stand-in for UnityEngine's Camera: projection between world and screen (perspective or
// orthographic, looking along the transform's forward) over its viewport rect of the Screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        // Half extents of the view at distance 1 (perspective) or overall (orthographic).
        Vector2 HalfView()
        {
            float fAspect = rect.width * Screen.width / (rect.height * Screen.height);
            float fHalf = orthographic ? orthographicSize : System.MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(fHalf * fAspect, fHalf);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = transform.InverseTransformPoint(position);
            Vector2 h = HalfView();
            float fDiv = orthographic ? 1f : v.z;
            return new Vector3((rect.x + (v.x / (fDiv * h.x) + 1f) * 0.5f * rect.width) * Screen.width,
                               (rect.y + (v.y / (fDiv * h.y) + 1f) * 0.5f * rect.height) * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector2 h = HalfView();
            float fX = ((position.x / Screen.width - rect.x) / rect.width * 2f - 1f) * h.x;
            float fY = ((position.y / Screen.height - rect.y) / rect.height * 2f - 1f) * h.y;
            if (orthographic)
                return new Ray(transform.TransformPoint(new Vector3(fX, fY, nearClipPlane)), transform.forward);
            Vector3 vDir = new Vector3(fX, fY, 1f);
            return new Ray(transform.TransformPoint(vDir * nearClipPlane), transform.TransformDirection(vDir));
        }

        protected internal override string ScreenText()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "camera rect {0:0.###},{1:0.###},{2:0.###},{3:0.###}{4}",
                rect.x, rect.y, rect.width, rect.height, enabled ? "" : " off");
        }
    }
}
