// Stands in for the Unity engine: the immediate-mode GUI. Nothing is rendered: each frame's draws
// are kept in GUI.draws for the host to show as the screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode
    {
        StretchToFill,
        ScaleToFit
    }

    public enum TextAnchor
    {
        UpperCenter,
        LowerCenter
    }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
    }

    public static class GUI
    {
        /// <summary>One draw: its kind ("texture", "label", "box" or "button"), the texture name or text, and the screen rect.</summary>
        public struct Drawn
        {
            public string kind;
            public string text;
            public Rect rect;

            public override string ToString() { return kind + " " + text + " " + rect; }
        }

        public static readonly List<Drawn> draws = new List<Drawn>();
        public static Color color = new Color(1, 1, 1, 1);
        private static readonly Stack<Vector2> groups = new Stack<Vector2>();

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
        {
            Add("texture", image.name, position);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Add("label", text, position);
        }

        public static void Box(Rect position, string text)
        {
            Add("box", text, position);
        }

        /// <summary>True when the mouse button is released inside the button.</summary>
        public static bool Button(Rect position, string text)
        {
            Rect onScreen = Add("button", text, position);
            return Input.GetMouseButtonUp(0) && onScreen.Contains(Event.current.mousePosition);
        }

        public static void BeginGroup(Rect position)
        {
            groups.Push(Offset(position));
        }

        public static void EndGroup()
        {
            groups.Pop();
        }

        internal static void NewFrame()
        {
            draws.Clear();
            groups.Clear();
            color = new Color(1, 1, 1, 1);
        }

        private static Vector2 Offset(Rect position)
        {
            Vector2 origin = groups.Count > 0 ? groups.Peek() : Vector2.zero;
            return new Vector2(origin.x + position.x, origin.y + position.y);
        }

        private static Rect Add(string kind, string text, Rect position)
        {
            Vector2 at = Offset(position);
            Rect onScreen = new Rect(at.x, at.y, position.width, position.height);
            draws.Add(new Drawn { kind = kind, text = text, rect = onScreen });
            return onScreen;
        }
    }
}
