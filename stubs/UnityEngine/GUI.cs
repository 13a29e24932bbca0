// Stands in for the Unity engine (not to be had here): the immediate-mode GUI. Nothing is drawn: each call
// records what the frame shows as a line of text, and the fields and buttons take the player's typing and click.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static List<string> shown = new List<string>();     // what this frame shows, a line a control
        public static Queue<string> typed = new Queue<string>();   // what the player types into the next fields, in order
        public static string click;                                // the text of the button the player clicks in this frame

        static GUISkin current;
        static readonly GUISkin defaultSkin = new GUISkin();

        public static GUISkin skin
        {
            get { return current ?? defaultSkin; }
            set { current = value; }
        }

        public static void DrawTexture(Rect position, Texture image)
        { }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            shown.Add(text);
        }

        public static string TextField(Rect position, string text, GUIStyle style)
        {
            if (typed.Count > 0)
                text = typed.Dequeue();
            shown.Add("[" + text + "]");
            return text;
        }

        public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style)
        {
            if (typed.Count > 0)
                password = typed.Dequeue();
            password = password.Substring(0, Math.Min(password.Length, maxLength));
            shown.Add("[" + new string(maskChar, password.Length) + "]");
            return password;
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            shown.Add("<" + text + ">");
            return text == click;
        }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// This is empty here. In Unity it changes GUI.matrix, so the controls drawn after it are
        /// scaled around the pivot.
        /// </summary>
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        { }
    }

    public class GUISkin
    {
        public GUIStyle textField = new GUIStyle();
        public GUIStyle button = new GUIStyle();
    }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public bool wordWrap;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public enum TextAnchor
    {
        MiddleLeft, MiddleCenter, MiddleRight
    }

    public class Texture
    { }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
