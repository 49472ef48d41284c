// Stand-in for the Unity engine: materials, GUI styles and skins. A material only remembers its
// name and texture; a style measures text with a fixed-width font of 7 by 16 pixels.
namespace UnityEngine
{
    public class Material
    {
        public string name;
        public Texture2D mainTexture;
    }

    public class GUIStyle
    {
        public string name;

        public Vector2 CalcSize(string text)
        {
            int longestLine = 0;
            int lines = 1;
            int current = 0;
            foreach (char c in text ?? "")
            {
                if (c == '\n')
                {
                    lines++;
                    current = 0;
                    continue;
                }
                current++;
                if (current > longestLine)
                    longestLine = current;
            }
            return new Vector2(longestLine * 7, lines * 16);
        }
    }

    public class GUISkin
    {
        public GUIStyle[] customStyles;
    }

    public class MonoBehaviour
    {
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }
}
