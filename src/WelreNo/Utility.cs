using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace WelreNo
{
    /// <summary>
    /// Small helpers shared by the GUI, the skills and the handlers.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Paints a circle of pixels centred on (cx, cy), filled or as an outline; pixels outside
        /// the texture are skipped. The texture is applied.
        /// </summary>
        public static void DrawCircle(Texture2D tex, Color color, int cx, int cy, int radius, bool filled)
        {
            for (int dy = -radius; dy <= radius; dy++)
            {
                int dx = (int)Math.Round(Math.Sqrt(radius * radius - dy * dy));
                if (filled)
                {
                    for (int x = cx - dx; x <= cx + dx; x++)
                        Utility.SetPixelInside(tex, x, cy + dy, color);
                }
                else
                {
                    // Both axes are walked so that the steep parts of the outline have no gaps.
                    Utility.SetPixelInside(tex, cx - dx, cy + dy, color);
                    Utility.SetPixelInside(tex, cx + dx, cy + dy, color);
                    Utility.SetPixelInside(tex, cx + dy, cy - dx, color);
                    Utility.SetPixelInside(tex, cx + dy, cy + dx, color);
                }
            }
            tex.Apply();
        }

        static void SetPixelInside(Texture2D tex, int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < tex.width && y < tex.height)
                tex.SetPixel(x, y, color);
        }

        /// <summary>
        /// Fills the rectangle of pixels from (x, y), width by height, and applies the texture
        /// (no caller applies it).
        /// </summary>
        public static void DrawSquare(Texture2D tex, int x, int y, int width, int height, Color color)
        {
            for (int i = x; i < x + width; i++)
                for (int j = y; j < y + height; j++)
                    tex.SetPixel(i, j, color);
            tex.Apply();
        }

        /// <summary>
        /// Every class of T's assembly that derives from T, directly or not.
        /// </summary>
        public static IEnumerable<Type> FindSubClassesOf<T>()
        {
            List<Type> types = new List<Type>();
            foreach (Type t in typeof(T).Assembly.GetTypes())
                if (t.IsClass && t.IsSubclassOf(typeof(T)))
                    types.Add(t);
            return types;
        }

        /// <summary>
        /// The point at angle degrees on the circle of centre (cx, cy): 0 is to the right, and in
        /// GUI coordinates (y down) the angle turns clockwise.
        /// </summary>
        public static Vector2 GetPositionInCircle(float cx, float cy, float radius, float angle)
        {
            double a = angle * Math.PI / 180.0;
            return new Vector2(cx + radius * (float)Math.Cos(a), cy + radius * (float)Math.Sin(a));
        }

        /// <summary>
        /// Squared distance on the ground plane (x and z); heights are ignored.
        /// </summary>
        public static float HorizontalSqrDistance(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x;
            float dz = a.z - b.z;
            return dx * dx + dz * dz;
        }

        /// <summary>
        /// Moves the texture from one screen rect to the other over time seconds. A coroutine
        /// cannot draw the GUI itself, so a helper object draws the texture in its OnGUI and
        /// destroys itself at the end, even if the caller is gone by then.
        /// </summary>
        public static IEnumerator LerpTexture(Rect from, Rect to, float time, Texture2D texture)
        {
            LerpedTexture drawer = new GameObject("LerpTexture").AddComponent<LerpedTexture>();
            drawer.from = from;
            drawer.to = to;
            drawer.time = time;
            drawer.texture = texture;
            while (drawer)
                yield return null;
        }

        class LerpedTexture : MonoBehaviour
        {
            public Rect from;
            public Rect to;
            public float time;
            public Texture2D texture;
            float elapsed;

            void Update()
            {
                this.elapsed += Time.deltaTime;
                if (this.elapsed >= this.time)
                    Destroy(this.gameObject);
            }

            void OnGUI()
            {
                float t = this.time > 0f ? Mathf.Min(this.elapsed / this.time, 1f) : 1f;
                GUI.DrawTexture(new Rect(
                    this.from.x + (this.to.x - this.from.x) * t,
                    this.from.y + (this.to.y - this.from.y) * t,
                    this.from.width + (this.to.width - this.from.width) * t,
                    this.from.height + (this.to.height - this.from.height) * t), this.texture);
            }
        }

        /// <summary>
        /// "Health points" and "Health Points" both give "healthPoints": words are split at any
        /// character that is not a letter or a digit.
        /// </summary>
        public static string NormalStringToLowerCamelCase(string s)
        {
            StringBuilder result = new StringBuilder(s.Length);
            bool newWord = false;
            foreach (char c in s)
            {
                if (!char.IsLetterOrDigit(c))
                {
                    newWord = true;
                    continue;
                }
                if (result.Length == 0)
                    result.Append(char.ToLowerInvariant(c));
                else if (newWord)
                    result.Append(char.ToUpperInvariant(c));
                else
                    result.Append(char.ToLowerInvariant(c));
                newWord = false;
            }
            return result.ToString();
        }

        /// <summary>
        /// Signed angle in degrees (-180 to 180) from one ground direction to the other, the 2D
        /// vectors holding x and z. Seen along the axis as a yaw: with Vector3.up, turning from
        /// forward (0, 1) to right (1, 0) gives +90, the localEulerAngles.y that does that turn.
        /// </summary>
        public static float RelativeAngle(Vector2 from, Vector2 to, Vector3 axis)
        {
            // The y of cross((from.x, 0, from.y), (to.x, 0, to.y)); the cross has no other part.
            float cross = from.y * to.x - from.x * to.y;
            float dot = from.x * to.x + from.y * to.y;
            float angle = (float)(Math.Atan2(Math.Abs(cross), dot) * 180.0 / Math.PI);
            return cross * axis.y < 0f ? -angle : angle;
        }

        /// <summary>
        /// The names of the object's parents and of itself, from the root down, joined by the
        /// separator; for log messages.
        /// </summary>
        public static string SceneTrace(GameObject go, string separator)
        {
            string trace = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                trace = t.gameObject.name + separator + trace;
            return trace;
        }
    }
}
