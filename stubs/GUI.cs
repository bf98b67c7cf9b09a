// Stand-in for the Unity engine's immediate-mode GUI. Not Unity: it draws nothing, but keeps what
// the last frame drew for the host to read, and takes the host's clicks and typing for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background { get; set; }

        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            normal = other.normal;
        }

        public int fontSize { get; set; }

        public TextAnchor alignment { get; set; }

        public bool wordWrap { get; set; }

        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class Texture2D : Object
    {
        public static Texture2D whiteTexture { get; } = new Texture2D();
    }

    public static class GUI
    {
        // One control drawn: its kind (Label, TextField or Button), its rect and its text.
        public record Drawn(string Kind, Rect Rect, string Text);

        private static readonly List<string> _clicks = new List<string>();
        private static readonly Dictionary<int, string> _typed = new Dictionary<int, string>();
        private static int _field;

        public static List<Drawn> Shown { get; } = new List<Drawn>();

        public static Color backgroundColor { get; set; }

        // The next frame's button with this caption returns true.
        public static void Click(string caption) => _clicks.Add(caption);

        // The next frame's text field of this index (0 for the first drawn) returns this text.
        public static void Type(int field, string text) => _typed[field] = text;

        public static void Label(Rect position, string text, GUIStyle style) => Shown.Add(new Drawn("Label", position, text));

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Shown.Add(new Drawn("Button", position, text));
            return _clicks.Remove(text);
        }

        public static string TextField(Rect position, string text, GUIStyle style)
        {
            if (_typed.Remove(_field++, out string typed)) text = typed;
            Shown.Add(new Drawn("TextField", position, text));
            return text;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontal, GUIStyle vertical) =>
            scrollPosition;

        public static void EndScrollView() { }

        internal static void NewFrame()
        {
            Shown.Clear();
            _field = 0;
        }

        // Input that no control took is gone with its frame.
        internal static void EndFrame()
        {
            _clicks.Clear();
            _typed.Clear();
        }
    }
}
