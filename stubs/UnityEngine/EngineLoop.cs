// Stands in for the Unity player's frame loop: the host and the tests drive frames, input and read the last repaint through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// One frame = 1/30 s: Start for new behaviours, FixedUpdate 0..n times at 0.02 s, Update,
    /// coroutines, LateUpdate, OnGUI for the frame's mouse event (if any) then for Repaint,
    /// then deferred destroys. Click = press on one frame, release on the next.
    /// </summary>
    public static class EngineLoop
    {
        public const float FRAME_STEP = 1f / 30f;

        /// <summary>
        /// One element the last repaint drew; rect is absolute, on screen.
        /// </summary>
        public class DrawItem
        {
            public string kind;
            public Rect rect;
            public string text;
        }

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator iter;
            public int iFrame;
        }

        private class Window
        {
            public int id;
            public Rect rect;
            public GUI.WindowFunction func;
            public Matrix4x4 matrix;
            public Color color;
        }

        public static List<DrawItem> Drawn = new List<DrawItem>();
        public static bool QuitRequested;
        // As the Unity player: an exception in a message is logged and the frame goes on (the
        // host sets it; tests leave it off so the exception fails them).
        public static bool LogExceptions;

        private static List<GameObject> objects = new List<GameObject>();
        private static List<Routine> routines = new List<Routine>();
        private static List<Object> toDestroy = new List<Object>();
        private static List<Window> windows = new List<Window>();
        private static List<DrawItem> drawing;
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static bool bInFrame;
        private static int iFrame;

        private static bool bPendingPress;
        private static bool bPendingRelease;
        private static Vector2 pendingPos;
        private static KeyCode? pendingKey;
        internal static KeyCode? keyDown;
        internal static bool bHeld;
        internal static bool bDown;
        internal static bool bUp;
        internal static Vector2 mousePos;
        internal static Vector2 pressPos;

        /// <summary>
        /// Drops every GameObject, coroutine, input and drawn element, and makes PlayerPrefs
        /// read its file again on next use. Time goes on.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
                go.OnDestroyed();
            objects.Clear();
            routines.Clear();
            toDestroy.Clear();
            windows.Clear();
            Drawn = new List<DrawItem>();
            QuitRequested = false;
            bPendingPress = bPendingRelease = bHeld = bDown = bUp = false;
            pendingKey = keyDown = null;
            PlayerPrefs.Unload();
            GUI.ResetState(Matrix4x4.identity, new Color(1, 1, 1, 1));
            GUI.depth = 0;
        }

        public static void Frame()
        {
            iFrame++;
            bInFrame = true;
            try
            {
                bDown = bUp = false;
                if (bPendingPress)
                {
                    bPendingPress = false;
                    bDown = bHeld = true;
                    mousePos = pressPos = pendingPos;
                }
                else if (bPendingRelease)
                {
                    bPendingRelease = false;
                    bUp = true;
                    bHeld = false;
                }
                keyDown = pendingKey;
                pendingKey = null;
                Time.dTime += FRAME_STEP;

                foreach (MonoBehaviour mb in Behaviours(false))
                {
                    if (!mb.bStarted)
                    {
                        mb.bStarted = true;
                        Send(mb, "Start");
                    }
                }
                while (Time.dFixedTime + Time.fixedDeltaTime <= Time.dTime + 1e-6)
                {
                    Time.dFixedTime += Time.fixedDeltaTime;
                    Time.bInFixedUpdate = true;
                    try
                    {
                        foreach (MonoBehaviour mb in Behaviours(true))
                            Send(mb, "FixedUpdate");
                    }
                    finally
                    {
                        Time.bInFixedUpdate = false;
                    }
                }
                foreach (MonoBehaviour mb in Behaviours(true))
                    Send(mb, "Update");
                StepRoutines();
                foreach (MonoBehaviour mb in Behaviours(true))
                    Send(mb, "LateUpdate");

                if (bDown || bUp)
                    GuiPass(bDown ? EventType.MouseDown : EventType.MouseUp);
                GuiPass(EventType.Repaint);
            }
            finally
            {
                bInFrame = false;
                Event.current.type = EventType.Layout;
                foreach (Object o in toDestroy.ToArray())
                    DestroyNow(o);
                toDestroy.Clear();
            }
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++)
                Frame();
        }

        public static void Wait(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / FRAME_STEP - 1e-4));
        }

        /// <summary>
        /// Press at (x, y) (top-left origin) on the next frame and release on the one after;
        /// runs both frames.
        /// </summary>
        public static void Click(float x, float y)
        {
            Press(x, y);
            Frame();
            Release();
            Frame();
        }

        // Holds the touch from the next frame on.
        public static void Press(float x, float y)
        {
            bPendingPress = true;
            pendingPos = new Vector2(x, y);
        }

        public static void Release()
        {
            bPendingRelease = true;
        }

        // Input.GetKeyDown(key) is true during the next frame.
        public static void Key(KeyCode key)
        {
            pendingKey = key;
        }

        // What the player does when it closes: OnApplicationQuit to every behaviour, then the
        // PlayerPrefs are written.
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours(false))
                Send(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The last repaint, one line an element: kind x y w h text-or-name.
        /// </summary>
        public static string ScreenText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (DrawItem d in Drawn)
            {
                sb.Append(d.kind).Append(' ').Append(Math.Round(d.rect.x)).Append(' ').Append(Math.Round(d.rect.y))
                  .Append(' ').Append(Math.Round(d.rect.width)).Append(' ').Append(Math.Round(d.rect.height))
                  .Append(' ').Append(d.text.Replace("\r", "").Replace("\n", "\\n")).Append('\n');
            }
            return sb.ToString();
        }

        internal static void AddObject(GameObject go)
        {
            objects.Add(go);
        }

        internal static List<GameObject> Objects()
        {
            return objects.Where(go => !go.bDestroyed).ToList();
        }

        private static List<MonoBehaviour> Behaviours(bool bStartedOnly)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.IsDestroyed && (!bStartedOnly || (mb.bStarted && mb.enabled)))
                        list.Add(mb);
                }
            }
            return list;
        }

        /// <summary>
        /// Calls the parameterless method of that name (any access, base classes too);
        /// false when the behaviour has none.
        /// </summary>
        internal static bool Send(MonoBehaviour mb, string name)
        {
            MethodInfo mi = Find(mb.GetType(), name);
            if (mi == null)
                return false;
            try
            {
                mi.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                if (!LogExceptions)
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                Console.Error.WriteLine(e.InnerException);
            }
            return true;
        }

        private static MethodInfo Find(Type type, string name)
        {
            string strKey = type.FullName + ":" + name;
            MethodInfo mi;
            if (methods.TryGetValue(strKey, out mi))
                return mi;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && mi == null; t = t.BaseType)
            {
                mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                                 null, Type.EmptyTypes, null);
            }
            methods[strKey] = mi;
            return mi;
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator iter)
        {
            Routine r = new Routine { owner = owner, iter = iter, iFrame = iFrame };
            if (Step(r))
                routines.Add(r);
        }

        private static void StepRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                // A routine resumes on the frame after it last ran.
                if (r.iFrame >= iFrame)
                    continue;
                if (r.owner.IsDestroyed || !Step(r))
                    routines.Remove(r);
            }
        }

        private static bool Step(Routine r)
        {
            r.iFrame = iFrame;
            return r.iter.MoveNext();
        }

        internal static void Destroy(Object o, bool bImmediate)
        {
            if (bInFrame && !bImmediate)
                toDestroy.Add(o);
            else
                DestroyNow(o);
        }

        private static void DestroyNow(Object o)
        {
            o.OnDestroyed();
            if (o is GameObject go)
                objects.Remove(go);
            else if (o is Component c && c.gameObject != null)
                c.gameObject.components.Remove(c);
        }

        /// <summary>
        /// One OnGUI call a behaviour for this event; windows run after all of them. A repaint
        /// orders the callers' drawings by GUI.depth (higher first), windows on top.
        /// </summary>
        private static void GuiPass(EventType type)
        {
            Event.current.type = type;
            windows.Clear();
            List<KeyValuePair<int, List<DrawItem>>> layers = new List<KeyValuePair<int, List<DrawItem>>>();
            try
            {
                foreach (MonoBehaviour mb in Behaviours(true))
                {
                    if (Find(mb.GetType(), "OnGUI") == null)
                        continue;
                    drawing = new List<DrawItem>();
                    GUI.ResetState(Matrix4x4.identity, new Color(1, 1, 1, 1));
                    GUI.depth = mb.iGuiDepth;
                    Send(mb, "OnGUI");
                    mb.iGuiDepth = GUI.depth;
                    layers.Add(new KeyValuePair<int, List<DrawItem>>(mb.iGuiDepth, drawing));
                }
                drawing = new List<DrawItem>();
                foreach (Window w in windows.ToArray())
                {
                    GUI.ResetState(w.matrix, w.color);
                    GUI.BeginGroup(w.rect);
                    w.func(w.id);
                    GUI.EndGroup();
                }
                if (type == EventType.Repaint)
                {
                    List<DrawItem> all = layers.OrderByDescending(l => l.Key).SelectMany(l => l.Value).ToList();
                    all.AddRange(drawing);
                    Drawn = all;
                }
            }
            finally
            {
                drawing = null;
            }
        }

        internal static void Add(string kind, Rect rect, string text)
        {
            if (drawing != null)
                drawing.Add(new DrawItem { kind = kind, rect = rect, text = text ?? string.Empty });
        }

        internal static void AddWindow(int id, Rect rect, GUI.WindowFunction func)
        {
            windows.Add(new Window { id = id, rect = rect, func = func, matrix = GUI.matrix, color = GUI.color });
        }

        internal static void WindowToFront(int id)
        {
            Window w = windows.FirstOrDefault(x => x.id == id);
            if (w != null)
            {
                windows.Remove(w);
                windows.Add(w);
            }
        }

        /// <summary>
        /// True when the button at this rect was the topmost button under the mouse in the last
        /// repaint, or when no button was drawn there.
        /// </summary>
        // The same button by name and place: an animated matrix may have moved its rect a little
        // since the last repaint.
        internal static bool IsTopButton(Rect abs, string name)
        {
            DrawItem top = Drawn.LastOrDefault(d => d.kind == "button" && d.rect.Contains(mousePos));
            if (top == null)
                return true;
            return top.text == name && top.rect.x < abs.x + abs.width && abs.x < top.rect.x + top.rect.width
                && top.rect.y < abs.y + abs.height && abs.y < top.rect.y + top.rect.height;
        }
    }
}
