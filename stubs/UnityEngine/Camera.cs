// Stand-in for Unity's Camera: every camera looks straight down (-Y) from its position whatever its
// rotation, orthographic or perspective, over a screen of Screen.width x Screen.height pixels.

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [field: SerializeField] public bool orthographic { get; set; }
        [field: SerializeField] public float orthographicSize { get; set; } = 5;
        [field: SerializeField] public float fieldOfView { get; set; } = 60;
        [field: SerializeField] public float nearClipPlane { get; set; } = 0.3f;
        [field: SerializeField] public float farClipPlane { get; set; } = 1000;

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.All)
                    if (go.activeInHierarchy && go.tag == "MainCamera")
                        foreach (Camera camera in go.GetComponents<Camera>())
                            if (camera != null && camera.enabled) return camera;
                return null;
            }
        }

        /// <summary>Half the view's width and height one unit below a perspective camera.</summary>
        Vector2 HalfSpan()
        {
            float half = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector2(half * aspect, half);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 v = ScreenToViewportPoint(pos);
            Vector2 half = HalfSpan();
            float sx = (v.x - 0.5f) * 2 * half.x, sz = (v.y - 0.5f) * 2 * half.y;
            Vector3 eye = transform.position;
            return orthographic ? new Ray(eye + new Vector3(sx, 0, sz), Vector3.down) : new Ray(eye, new Vector3(sx, -1, sz));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

        /// <summary>The inverse of ScreenPointToRay's mapping; z is the depth below the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            float depth = -offset.y;
            Vector2 half = HalfSpan();
            float scale = orthographic ? 1 : depth;
            return new Vector3(offset.x / (scale * 2 * half.x) + 0.5f, offset.z / (scale * 2 * half.y) + 0.5f, depth);
        }
    }
}
