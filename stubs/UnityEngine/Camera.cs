// Stand-in for the Unity engine (UnityEngine): Camera (a perspective or orthographic projection of its transform) and Light. Not Unity's code.
using System;

namespace UnityEngine
{
    // Viewport: 0..1 over the camera's rect, y up. Screen: pixels, y up from the bottom. z: distance along forward.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float depth;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        // Set by the scene (the minimap camera looks straight down with an orthographic view).
        public bool orthographic;
        public float orthographicSize = 5f;

        public float pixelWidth { get { return Screen.width * rect.width; } }
        public float pixelHeight { get { return Screen.height * rect.height; } }
        public float aspect { get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; } }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects)
                    if (go.activeInHierarchy && go.tag == "MainCamera")
                        foreach (Camera c in go.GetComponents<Camera>())
                            if (c.enabled) return c;
                return null;
            }
        }
        public static Camera mainCamera { get { return main; } }
        public static Camera current { get { return main; } }

        // Half the view's height at distance 1 (perspective) or in world units (orthographic).
        float HalfHeight { get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float x = Vector3.Dot(d, t.right), y = Vector3.Dot(d, t.up), z = Vector3.Dot(d, t.forward);
            float h = HalfHeight;
            if (!orthographic) h *= Math.Abs(z) < 1e-6f ? 1e-6f : z;
            return new Vector3(0.5f + 0.5f * x / (h * aspect), 0.5f + 0.5f * y / h, z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            float h = HalfHeight;
            if (!orthographic) h *= position.z;
            float x = (position.x - 0.5f) * 2f * h * aspect, y = (position.y - 0.5f) * 2f * h;
            return t.position + t.right * x + t.up * y + t.forward * position.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3((position.x - rect.x * Screen.width) / pixelWidth, (position.y - rect.y * Screen.height) / pixelHeight, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(rect.x * Screen.width + position.x * pixelWidth, rect.y * Screen.height + position.y * pixelHeight, position.z);
        }

        // The ray starts on the near plane; perspective rays leave the camera's position.
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 start = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 ahead = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(start, orthographic ? transform.forward : ahead - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }
}
