// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine): nothing is rendered; each frame's
// drawing is recorded in order, and a button answers the host's tap.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public string name;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin : Object
    {
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }

    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
        public static GUISkin skin;
        /// What this frame drew; the host clears it before OnGUI.
        public static List<string> drawn = new List<string>();
        /// The host's tap this frame, in screen pixels from the top left; a button uses it once.
        public static Vector2? tap;

        public static void Box(Rect position, string text)
        {
            drawn.Add("box");
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            drawn.Add(text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            drawn.Add(image.name);
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            drawn.Add(image.name);
            return Tapped(position);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            drawn.Add(style.name);
            return Tapped(position);
        }

        static bool Tapped(Rect r)
        {
            Rect onScreen = new Rect(matrix.position.x + r.x * matrix.scale.x, matrix.position.y + r.y * matrix.scale.y,
                r.width * matrix.scale.x, r.height * matrix.scale.y);
            if (tap == null || !onScreen.Contains(tap.Value))
                return false;
            tap = null;
            return true;
        }
    }

    /// A screen-space picture; pixelInset is in screen pixels from the bottom left.
    public class GUITexture : Component
    {
        public Texture texture;
        public Rect pixelInset;

        public bool HitTest(Vector2 screenPosition)
        {
            return pixelInset.Contains(screenPosition);
        }
    }
}
