// Stands in for UnityEngine.GUI: immediate-mode GUI that records what a repaint draws instead of rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Groups offset and clip, GUI.matrix scales; Repaint records each drawn element with its
    /// absolute (clipped, on-screen) rect in EngineLoop; a mouse-up pass lets the clicked button
    /// return true once.
    /// </summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        private static Color color_ = new Color(1, 1, 1, 1);
        // Each group: offset and clip rect in GUI space (before the matrix).
        private static List<Rect> groups = new List<Rect>();
        private static List<Rect> clips = new List<Rect>();

        public static Matrix4x4 matrix { get; set; }
        public static int depth { get; set; }

        public static Color color
        {
            get { return color_; }
            set
            {
                color_ = new Color(Clamp(value.r), Clamp(value.g), Clamp(value.b), Clamp(value.a));
            }
        }

        private static float Clamp(float f)
        {
            return f < 0 ? 0 : (f > 1 ? 1 : f);
        }

        internal static void ResetState(Matrix4x4 m, Color c)
        {
            groups.Clear();
            clips.Clear();
            matrix = m;
            color_ = c;
        }

        public static void BeginGroup(Rect position)
        {
            Rect r = Offset(position);
            groups.Add(new Rect(r.x, r.y, 0, 0));
            clips.Add(Intersect(CurrentClip(), r));
        }

        public static void EndGroup()
        {
            if (groups.Count > 0)
            {
                groups.RemoveAt(groups.Count - 1);
                clips.RemoveAt(clips.Count - 1);
            }
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            if (image == null || color_.a <= 0)
                return;
            Record("texture", position, image.name);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (string.IsNullOrEmpty(text) || color_.a <= 0)
                return;
            Record("label", position, text);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Event e = Event.current;
            if (e.type == EventType.Repaint)
            {
                Record("button", position, ButtonName(text, style));
            }
            else if (e.type == EventType.MouseUp)
            {
                Rect? abs = Absolute(position);
                if (abs.HasValue && abs.Value.Contains(EngineLoop.mousePos) && abs.Value.Contains(EngineLoop.pressPos)
                    && EngineLoop.IsTopButton(abs.Value, ButtonName(text, style)))
                {
                    e.type = EventType.Used;
                    return true;
                }
            }
            return false;
        }

        private static string ButtonName(string text, GUIStyle style)
        {
            if (!string.IsNullOrEmpty(text))
                return text;
            if (style == null)
                return "none";
            if (!string.IsNullOrEmpty(style.name))
                return style.name;
            if (style.normal.background != null)
                return style.normal.background.name;
            if (style.active.background != null)
                return style.active.background.name;
            return "none";
        }

        /// <summary>
        /// The text and style arguments are ignored, so no title or window background is recorded,
        /// and the rect is returned unchanged, whereas Unity draws the window with its title and
        /// returns the rect the window now has.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            EngineLoop.AddWindow(id, clientRect, func);
            return clientRect;
        }

        public static void BringWindowToFront(int windowID)
        {
            EngineLoop.WindowToFront(windowID);
        }

        internal static void Record(string kind, Rect position, string text)
        {
            if (Event.current.type != EventType.Repaint)
                return;
            Rect? abs = Absolute(position);
            if (abs.HasValue)
                EngineLoop.Add(kind, abs.Value, text);
        }

        internal static Vector2 GroupOffset()
        {
            return groups.Count == 0 ? new Vector2(0, 0) : new Vector2(groups[groups.Count - 1].x, groups[groups.Count - 1].y);
        }

        private static Rect Offset(Rect r)
        {
            Vector2 o = GroupOffset();
            return new Rect(r.x + o.x, r.y + o.y, r.width, r.height);
        }

        private static Rect CurrentClip()
        {
            return clips.Count == 0 ? new Rect(-1e6f, -1e6f, 2e6f, 2e6f) : clips[clips.Count - 1];
        }

        private static Rect Intersect(Rect a, Rect b)
        {
            float x0 = Math.Max(a.x, b.x);
            float y0 = Math.Max(a.y, b.y);
            float x1 = Math.Min(a.x + a.width, b.x + b.width);
            float y1 = Math.Min(a.y + a.height, b.y + b.height);
            return new Rect(x0, y0, Math.Max(0, x1 - x0), Math.Max(0, y1 - y0));
        }

        /// <summary>
        /// The on-screen rect of a rect given in the current group: group offset, group clip,
        /// GUI.matrix, then the screen; null when nothing of it is visible.
        /// </summary>
        internal static Rect? Absolute(Rect position)
        {
            Rect r = Intersect(CurrentClip(), Offset(position));
            if (r.width <= 0 || r.height <= 0)
                return null;
            Vector2 p0 = matrix.MultiplyPoint(r.x, r.y);
            Vector2 p1 = matrix.MultiplyPoint(r.x + r.width, r.y + r.height);
            Rect s = new Rect(Math.Min(p0.x, p1.x), Math.Min(p0.y, p1.y), Math.Abs(p1.x - p0.x), Math.Abs(p1.y - p0.y));
            s = Intersect(new Rect(0, 0, Screen.width, Screen.height), s);
            if (s.width <= 0 || s.height <= 0)
                return null;
            return s;
        }
    }

    /// <summary>
    /// Changes GUI.matrix.
    /// </summary>
    public static class GUIUtility
    {
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            Vector2 o = GUI.GroupOffset();
            GUI.matrix = Matrix4x4.ScaleAt(scale.x, scale.y, pivotPoint.x + o.x, pivotPoint.y + o.y) * GUI.matrix;
        }
    }

    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        Repaint = 7,
        Layout = 8,
        Used = 12
    }

    /// <summary>
    /// The GUI event being handled: the frame's mouse event, then Repaint; Layout outside OnGUI.
    /// </summary>
    public class Event
    {
        private static Event current_ = new Event();

        public static Event current { get { return current_; } }

        public EventType type { get; set; }

        private Event()
        {
            type = EventType.Layout;
        }
    }
}
