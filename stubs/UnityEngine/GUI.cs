// Stand-in for the game engine's immediate-mode GUI: it draws nothing. On a Repaint event each
// control writes one line of the screen text that the host prints; buttons and the text field take
// the mouse and key events. Only the members that this program calls.
using System.Text;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Color
    {
        public float r, g, b;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public bool Contains(Vector2 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }
    }

    public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter }

    public enum EventType { MouseDown, KeyDown, Repaint, Used }

    public enum KeyCode { None, Backspace, Return, Alpha1, Alpha2, Alpha3, Alpha4, Keypad1, Keypad2, Keypad3, Keypad4, F10 }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public bool richText, wordWrap;
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle[] customStyles = new GUIStyle[0];
        public GUIStyle button = new GUIStyle(), textField = new GUIStyle(), label = new GUIStyle(), box = new GUIStyle();
    }

    public class Event
    {
        public static Event current;
        public EventType type;
        public KeyCode keyCode;
        public char character;
        public Vector2 mousePosition;
        public bool control, command;

        public void Use() { type = EventType.Used; }
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;
        /// <summary>What the last Repaint drew and the sounds played since the host last printed.</summary>
        public static StringBuilder text = new StringBuilder();
    }

    public static class GUIUtility
    {
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
    }

    public static class GUI
    {
        public static GUISkin skin;

        public static void DrawTexture(Rect position, Texture image) { }

        public static void Label(Rect position, string text, GUIStyle style) { Draw("label", position, text); }

        public static void Box(Rect position, string text) { Draw("box", position, text); }

        public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }

        public static bool Button(Rect position, Texture image) { return Button(position, image, skin.button); }

        public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, "[" + image.name + "]", style); }

        /// <summary>True on a MouseDown inside position, which it uses up. The line shows the style's
        /// background by name when it has one (a highlight).</summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Texture2D background = style.normal.background;
            Draw("button", position, background == null ? text : text + " <" + background.name + ">");
            if (Event.current.type != EventType.MouseDown || !position.Contains(Event.current.mousePosition)) return false;
            Event.current.Use();
            return true;
        }

        /// <summary>Adds a typed character on KeyDown, and takes the last one off for Backspace.</summary>
        public static string TextField(Rect position, string text, GUIStyle style)
        {
            Event e = Event.current;
            if (e.type == EventType.KeyDown && e.keyCode == KeyCode.Backspace && text.Length > 0) text = text.Substring(0, text.Length - 1);
            else if (e.type == EventType.KeyDown && e.character != '\0') text = text + e.character;
            Draw("field", position, text);
            return text;
        }

        static void Draw(string kind, Rect r, string text)
        {
            if (Event.current.type == EventType.Repaint)
                Screen.text.AppendLine(kind + " " + r.x + "," + r.y + " " + r.width + "x" + r.height + ": " + (text ?? string.Empty).Replace("\n", " / "));
        }
    }
}
