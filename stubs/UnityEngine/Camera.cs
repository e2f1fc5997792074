// Stand-in for the Unity engine: UnityEngine.Camera (an orthographic camera looking along +z; draws nothing).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>The first enabled active camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        public float orthographicSize { get; set; } = 5f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public Rect pixelRect { get { return new Rect(0, 0, pixelWidth, pixelHeight); } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        /// <summary>Screen pixels to world; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth * 2 - 1) * orthographicSize * aspect,
                c.y + (p.y / pixelHeight * 2 - 1) * orthographicSize, c.z + p.z);
        }
    }
}
