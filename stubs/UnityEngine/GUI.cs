using System.Collections.Generic;

// Stand-in for the Unity engine's immediate-mode GUI: nothing is drawn. Each call records its
// rectangle and text in Drawn (cleared by BeginFrame), and a button or toggle reports a click
// when the mouse button was released this frame inside its rectangle. The first control that
// takes a click uses it up, so one click reaches one control.
namespace UnityEngine
{
    public struct DrawnItem
    {
        public Rect Rect;
        public string Text;

        public override string ToString()
        {
            return Rect + " " + Text;
        }
    }

    public static class GUI
    {
        public static readonly List<DrawnItem> Drawn = new List<DrawnItem>();
        private static bool clickUsed;

        public static void BeginFrame()
        {
            Drawn.Clear();
            clickUsed = false;
        }

        private static void Record(Rect position, string text)
        {
            DrawnItem item;
            item.Rect = position;
            item.Text = text ?? "";
            Drawn.Add(item);
        }

        private static bool TakeClick(Rect position)
        {
            if (clickUsed)
                return false;
            if (!Input.GetMouseButtonUp(0) && !Input.GetMouseButtonUp(1))
                return false;
            if (!position.Contains(Input.mousePosition))
                return false;
            clickUsed = true;
            return true;
        }

        public static void Label(Rect position, string text)
        {
            Record(position, text);
        }

        public static void Box(Rect position, string text)
        {
            Record(position, text);
        }

        public static void DrawTexture(Rect position, Texture2D image)
        {
            Record(position, image == null ? "[no texture]" : "[texture " + image.width + "x" + image.height + "]");
        }

        public static bool Button(Rect position, string text)
        {
            Record(position, "[" + text + "]");
            return TakeClick(position);
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            Record(position, (value ? "[x] " : "[ ] ") + text);
            return TakeClick(position) ? !value : value;
        }
    }
}
