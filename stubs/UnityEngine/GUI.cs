// Stand-in for the Unity engine (UnityEngine): GUI (immediate-mode controls answering Event.current), GUIContent, GUIStyle, GUISkin, GUIUtility, TextAnchor, Font, Gizmos and the record of what was drawn. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Font : Object { }

    [Serializable]
    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public string tooltip = "";

        public GUIContent() { }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
    }

    [Serializable]
    public class GUIStyle
    {
        public string name = "";
        public TextAnchor alignment;
        public int fontSize;
        public Font font;

        // A rough width: about half the font size per character of the longest line, plus the image.
        public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
        {
            float w = 0f;
            if (content != null)
            {
                if (!string.IsNullOrEmpty(content.text))
                    foreach (string line in content.text.Split('\n'))
                        w = Math.Max(w, line.Length * (fontSize > 0 ? fontSize : 13) * 0.55f);
                if (content.image) w += content.image.width;
            }
            minWidth = maxWidth = w + 4f;
        }
    }

    public class GUISkin : ScriptableObject
    {
        public Font font;
        public GUIStyle box = new GUIStyle { name = "box", alignment = TextAnchor.UpperCenter };
        public GUIStyle button = new GUIStyle { name = "button", alignment = TextAnchor.MiddleCenter };
        public GUIStyle label = new GUIStyle { name = "label" };
        public GUIStyle textArea = new GUIStyle { name = "textarea" };
        public GUIStyle[] customStyles = new GUIStyle[0];

        // Like Unity: case-insensitive, null when the skin has no such style.
        public GUIStyle FindStyle(string styleName)
        {
            foreach (GUIStyle s in new[] { box, button, label, textArea })
                if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            if (customStyles != null)
                foreach (GUIStyle s in customStyles)
                    if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            return null;
        }
    }

    // One thing drawn during the Repaint event: kind is Button, Label, Texture, Toggle, SelectionGrid (one per cell)
    // or Slider; rect in screen pixels (GUI.matrix applied); value: "on"/"off" for Toggle and grid cells, the number
    // for Slider, the texture coordinates for DrawTextureWithTexCoords.
    public class GUIDraw
    {
        public string kind;
        public string text;
        public string texture;
        public Rect rect;
        public string value;
        public bool enabled;
        public Color color;
    }

    public static class GUI
    {
        public static readonly List<GUIDraw> drawn = new List<GUIDraw>();

        static GUISkin defaultSkin, currentSkin;
        static string tooltipValue = "";
        static bool hasHot;
        static Rect hotRect;

        public static Color color { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        /// <summary>
        /// Only stored here: no code reads it, so unlike Unity it does not change which script's
        /// GUI draws on top.
        /// </summary>
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static GUISkin skin
        {
            get { return currentSkin ? currentSkin : DefaultSkin; }
            set { currentSkin = value; }
        }

        public static string tooltip
        {
            get { return tooltipValue; }
            set { tooltipValue = value ?? ""; }
        }

        static GUISkin DefaultSkin
        {
            get
            {
                if (!defaultSkin)
                {
                    defaultSkin = ScriptableObject.CreateInstance<GUISkin>();
                    defaultSkin.name = "Default";
                }
                return defaultSkin;
            }
        }

        internal static void BeginFrame()
        {
            drawn.Clear();
            tooltipValue = "";
        }

        internal static void BeginOnGUI()
        {
            matrix = Matrix4x4.identity;
            color = Color.white;
            contentColor = Color.white;
            enabled = true;
            currentSkin = DefaultSkin;
            // A new press forgets a pressed control that was never released over itself.
            if (Event.current != null && Event.current.type == EventType.MouseDown) hasHot = false;
        }

        public static bool Button(Rect position, string text) { return DoButton("Button", position, text, null, null); }
        /// <summary>
        /// The style argument is ignored here, as in the other overloads here that take a style,
        /// while Unity draws and lays out the control with that style.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style) { return DoButton("Button", position, text, null, null); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return DoButton("Button", position, null, image, null); }
        public static bool Button(Rect position, GUIContent content) { return DoButton("Button", position, null, null, content); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return DoButton("Button", position, null, null, content); }

        public static bool Toggle(Rect position, bool value, string text)
        {
            Rect r = ToScreen(position);
            Record("Toggle", text, null, r, value ? "on" : "off", TextColor());
            return Click(r) ? !value : value;
        }

        public static void Label(Rect position, string text) { DoLabel(position, text, null, null); }
        public static void Label(Rect position, string text, GUIStyle style) { DoLabel(position, text, null, null); }
        public static void Label(Rect position, GUIContent content) { DoLabel(position, null, null, content); }

        // Unity draws nothing for a null texture.
        public static void DrawTexture(Rect position, Texture image)
        {
            if (image) Record("Texture", null, image, ToScreen(position), null, color);
        }

        /// <summary>
        /// The alphaBlend argument is ignored here, while Unity uses it to choose between blended
        /// and opaque drawing.
        /// </summary>
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend = true)
        {
            string uv = string.Format(CultureInfo.InvariantCulture, "{0:0.##},{1:0.##},{2:0.##},{3:0.##}", texCoords.x, texCoords.y, texCoords.width, texCoords.height);
            if (image) Record("Texture", null, image, ToScreen(position), uv, color);
        }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            if (texts == null || texts.Length == 0) return selected;
            if (xCount < 1) xCount = 1;
            int rows = (texts.Length + xCount - 1) / xCount;
            float w = position.width / xCount, h = position.height / rows;
            var cells = new Rect[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                cells[i] = ToScreen(new Rect(position.x + (i % xCount) * w, position.y + (i / xCount) * h, w, h));
                Record("SelectionGrid", texts[i], null, cells[i], i == selected ? "on" : "off", TextColor());
            }
            Event e = Event.current;
            if (e == null || !enabled) return selected;
            Rect all = ToScreen(position);
            if (e.type == EventType.MouseDown && Inside(all, e.mousePosition))
            {
                Press(all);
            }
            else if (e.type == EventType.MouseUp && IsHot(all))
            {
                hasHot = false;
                e.Use();
                for (int i = 0; i < cells.Length; i++)
                    if (Inside(cells[i], e.mousePosition)) return i;
            }
            return selected;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Rect r = ToScreen(position);
            Event e = Event.current;
            if (e != null && enabled)
            {
                bool down = e.type == EventType.MouseDown && Inside(r, e.mousePosition);
                bool drag = e.type == EventType.MouseDrag && (IsHot(r) || Inside(r, e.mousePosition));
                if (down || drag)
                {
                    if (down) { hasHot = true; hotRect = r; }
                    float t = r.width > 0f ? (e.mousePosition.x - r.x) / r.width : 0f;
                    value = leftValue + (rightValue - leftValue) * Math.Max(0f, Math.Min(1f, t));
                    e.Use();
                }
                else if (e.type == EventType.MouseUp && IsHot(r))
                {
                    hasHot = false;
                    e.Use();
                }
            }
            Record("Slider", null, null, r, value.ToString("0.##", CultureInfo.InvariantCulture), color);
            return value;
        }

        /// <summary>
        /// Does nothing here, while Unity moves the window behind all other windows.
        /// </summary>
        public static void BringWindowToBack(int windowID) { }

        static bool DoButton(string kind, Rect position, string text, Texture image, GUIContent content)
        {
            Rect r = ToScreen(position);
            if (content != null)
            {
                text = content.text;
                image = content.image;
                Hover(r, content);
            }
            Record(kind, text, image, r, null, TextColor());
            return Click(r);
        }

        static void DoLabel(Rect position, string text, Texture image, GUIContent content)
        {
            Rect r = ToScreen(position);
            if (content != null)
            {
                text = content.text;
                image = content.image;
                Hover(r, content);
            }
            Record("Label", text, image, r, null, TextColor());
        }

        // A press inside makes the control hot; the release over the hot control is the click.
        static bool Click(Rect r)
        {
            Event e = Event.current;
            if (e == null || !enabled) return false;
            if (e.type == EventType.MouseDown && Inside(r, e.mousePosition))
            {
                Press(r);
            }
            else if (e.type == EventType.MouseUp && IsHot(r))
            {
                hasHot = false;
                e.Use();
                return Inside(r, e.mousePosition);
            }
            return false;
        }

        static void Press(Rect r)
        {
            hasHot = true;
            hotRect = r;
            Event.current.Use();
        }

        static bool IsHot(Rect r)
        {
            return hasHot && r.x == hotRect.x && r.y == hotRect.y && r.width == hotRect.width && r.height == hotRect.height;
        }

        static void Hover(Rect r, GUIContent content)
        {
            Event e = Event.current;
            if (e != null && !string.IsNullOrEmpty(content.tooltip) && Inside(r, e.mousePosition)) tooltipValue = content.tooltip;
        }

        static bool Inside(Rect r, Vector2 p)
        {
            return p.x >= r.x && p.x < r.x + r.width && p.y >= r.y && p.y < r.y + r.height;
        }

        // The rect in screen pixels: the bounding box of its corners through GUI.matrix.
        internal static Rect ToScreen(Rect r)
        {
            Matrix4x4 m = matrix;
            Vector3 a = m.MultiplyPoint(new Vector3(r.x, r.y, 0f));
            Vector3 b = m.MultiplyPoint(new Vector3(r.x + r.width, r.y, 0f));
            Vector3 c = m.MultiplyPoint(new Vector3(r.x, r.y + r.height, 0f));
            Vector3 d = m.MultiplyPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
            float x0 = Math.Min(Math.Min(a.x, b.x), Math.Min(c.x, d.x)), x1 = Math.Max(Math.Max(a.x, b.x), Math.Max(c.x, d.x));
            float y0 = Math.Min(Math.Min(a.y, b.y), Math.Min(c.y, d.y)), y1 = Math.Max(Math.Max(a.y, b.y), Math.Max(c.y, d.y));
            return new Rect(x0, y0, x1 - x0, y1 - y0);
        }

        static Color TextColor()
        {
            Color a = color, b = contentColor;
            return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
        }

        static void Record(string kind, string text, Texture image, Rect r, string value, Color tint)
        {
            Event e = Event.current;
            if (e == null || e.type != EventType.Repaint) return;
            drawn.Add(new GUIDraw { kind = kind, text = text, texture = image ? image.name : null, rect = r, value = value, enabled = enabled, color = tint });
        }
    }

    public static class GUIUtility
    {
        // GUI.matrix = rotate by angle degrees around the pivot (GUI coordinates), then the previous matrix.
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            double half = angle * Math.PI / 360.0;
            var rotation = new Quaternion(0f, 0f, (float)Math.Sin(half), (float)Math.Cos(half));
            var one = new Vector3(1f, 1f, 1f);
            Matrix4x4 around = Matrix4x4.TRS(new Vector3(pivotPoint.x, pivotPoint.y, 0f), rotation, one)
                * Matrix4x4.TRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0f), Quaternion.identity, one);
            GUI.matrix = around * GUI.matrix;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// Both draw nothing here, while Unity draws the line or texture in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawGUITexture(Rect screenRect, Texture texture) { }
    }
}
