// A stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn; each element is recorded with
// its screen rect (after GUI.matrix and group offsets) so the start can print it, and a Button or
// Toggle is pressed when mouse button 0 is released inside that rect this frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    public sealed class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
        public float fixedWidth, fixedHeight;
        public bool wordWrap;
        public int fontSize;
        public string name = string.Empty;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active);
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; wordWrap = other.wordWrap; fontSize = other.fontSize; name = other.name;
        }
        static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { background = s.background, textColor = s.textColor }; }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle button = new GUIStyle(), box = new GUIStyle(), label = new GUIStyle(), toggle = new GUIStyle(), window = new GUIStyle();
    }

    public sealed class GUILayoutOption { }

    public static class GUIUtility
    {
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            Matrix4x4 t = Matrix4x4.TRS(new Vector3(pivotPoint.x, pivotPoint.y, 0), Quaternion.identity, Vector3.one);
            Matrix4x4 s = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scale.x, scale.y, 1));
            Matrix4x4 back = Matrix4x4.TRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0), Quaternion.identity, Vector3.one);
            GUI.matrix = t * s * back * GUI.matrix;
        }
    }

    public static class GUI
    {
        /// One recorded element of the last frame's GUI.
        public sealed class Element
        {
            public string Kind, Text, TextureName;
            public Rect ScreenRect;
            public bool? On;
            public override string ToString()
            {
                return Kind + " " + ScreenRect + (Text != null ? " \"" + Text + "\"" : string.Empty) + (TextureName != null ? " " + TextureName : string.Empty) + (On == null ? string.Empty : On.Value ? " on" : " off");
            }
        }

        public delegate void WindowFunction(int id);
        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static int depth;
        public static List<Element> LastFrame { get; private set; }
        static List<Element> current = new List<Element>();
        static readonly Stack<Vector2> groups = new Stack<Vector2>();
        static Vector2 offset;

        internal static void Reset() { current = new List<Element>(); LastFrame = new List<Element>(); }
        internal static void BeginFrame() { current = new List<Element>(); }
        internal static void Prepare()
        {
            matrix = Matrix4x4.identity; color = Color.white; backgroundColor = Color.white; depth = 0;
            groups.Clear(); offset = Vector2.zero; GUILayout.Clear();
        }
        internal static void EndFrame() { LastFrame = current; }

        internal static Rect ToScreen(Rect r)
        {
            Vector3 a = matrix.MultiplyPoint(new Vector3(r.x + offset.x, r.y + offset.y, 0));
            Vector3 b = matrix.MultiplyPoint(new Vector3(r.xMax + offset.x, r.yMax + offset.y, 0));
            return new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
        }
        internal static Rect Record(string kind, Rect r, string text, Texture texture, bool? on = null)
        {
            Rect screen = ToScreen(r);
            current.Add(new Element { Kind = kind, ScreenRect = screen, Text = text, TextureName = texture == null ? null : texture.name, On = on });
            return screen;
        }
        internal static bool Clicked(Rect screen)
        {
            Vector3 m = Input.mousePosition;
            return Input.GetMouseButtonUp(0) && screen.Contains(new Vector2(m.x, Screen.height - m.y));
        }

        public static void Label(Rect position, string text) { Record("Label", position, text, null); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, Background(style)); }
        public static void Label(Rect position, Texture image) { Record("Label", position, null, image); }
        public static void Box(Rect position, string text) { Record("Box", position, text, null); }
        public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, Background(style)); }
        public static void Box(Rect position, Texture image) { Record("Box", position, null, image); }
        public static bool Button(Rect position, string text) { return Clicked(Record("Button", position, text, null)); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(Record("Button", position, text, Background(style))); }
        public static bool Button(Rect position, Texture image) { return Clicked(Record("Button", position, null, image)); }
        public static bool Toggle(Rect position, bool value, string text) { return Clicked(Record("Toggle", position, text, null, value)) ? !value : value; }
        public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, null, image); }
        public static void BeginGroup(Rect position) { groups.Push(offset); offset = new Vector2(offset.x + position.x, offset.y + position.y); }
        public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position); }
        public static void EndGroup() { if (groups.Count > 0) offset = groups.Pop(); }
        static Texture Background(GUIStyle style) { return style == null ? null : style.normal.background; }
    }

    /// Items stack top-down in their area (left to right inside a horizontal), each a plain fixed size.
    public static class GUILayout
    {
        const float ItemHeight = 20f, ItemWidth = 100f;
        sealed class Area { public Rect rect; public float x, y; public bool horizontal; public float rowHeight; }
        static readonly Stack<Area> areas = new Stack<Area>();
        internal static void Clear() { areas.Clear(); }

        static Rect Next(GUIStyle style)
        {
            if (areas.Count == 0) areas.Push(new Area { rect = new Rect(0, 0, Screen.width, Screen.height) });
            Area a = areas.Peek();
            float w = style != null && style.fixedWidth > 0 ? style.fixedWidth : a.horizontal ? ItemWidth : a.rect.width;
            float h = style != null && style.fixedHeight > 0 ? style.fixedHeight : ItemHeight;
            Rect r = new Rect(a.rect.x + a.x, a.rect.y + a.y, w, h);
            if (a.horizontal) { a.x += w; a.rowHeight = Math.Max(a.rowHeight, h); } else a.y += h;
            return r;
        }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(Next(null), text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(Next(style), text, style); }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.Box(Next(null), text); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Box(Next(style), text, style); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(Next(null), text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(Next(style), text, style); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Toggle(Next(null), value, text); }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Toggle(Next(style), value, text); }
        public static void BeginArea(Rect screenRect) { areas.Push(new Area { rect = screenRect }); }
        public static void BeginArea(Rect screenRect, GUIStyle style) { BeginArea(screenRect); }
        public static void EndArea() { if (areas.Count > 0) areas.Pop(); }
        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
            Rect start = areas.Count == 0 ? new Rect(0, 0, Screen.width, Screen.height) : Next(null);
            if (areas.Count > 0) areas.Peek().y -= ItemHeight;
            areas.Push(new Area { rect = new Rect(start.x, start.y, start.width, ItemHeight), horizontal = true });
        }
        public static void EndHorizontal()
        {
            if (areas.Count == 0) return;
            Area row = areas.Pop();
            if (areas.Count > 0) areas.Peek().y += Math.Max(row.rowHeight, ItemHeight);
        }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.Box(screenRect, text, style);
            BeginArea(screenRect);
            func(id);
            EndArea();
            return screenRect;
        }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        { return Window(id, screenRect, func, text, null, options); }
    }
}
