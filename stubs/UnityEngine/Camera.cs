// Stand-in for the engine's UnityEngine.Camera: projects between world, viewport and screen (orthographic or perspective)
// from its transform and Screen's size.
namespace UnityEngine
{
    /// <summary>
    /// Maps points between world, viewport and screen space from the transform's pose,
    /// orthographicSize or fieldOfView, and the pixelRect that rect scales by Screen's size.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public int cullingMask = -1;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        // The first enabled camera tagged "MainCamera" in the scene.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public float aspect => pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f;

        // half the view's height at camera-space depth z
        float HalfHeight(float z) => orthographic ? orthographicSize : z * System.MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(p.z);
            return new Vector3(p.x / (2f * h * aspect) + 0.5f, p.y / (2f * h) + 0.5f, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            Vector3 p = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * p;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return ViewportToWorldPoint(new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z));
        }
    }
}
