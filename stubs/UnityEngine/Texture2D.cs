// Stand-in for the Unity engine: a texture that holds real pixels in memory, row 0 at the bottom
// as in Unity. Nothing is uploaded to a graphics card; Apply does nothing.
namespace UnityEngine
{
    public class Texture2D
    {
        private readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            this.pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }

        public Color GetPixel(int x, int y)
        {
            return pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }

        public void Apply()
        {
        }
    }
}
