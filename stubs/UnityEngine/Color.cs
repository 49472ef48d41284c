// Stand-in for the Unity engine: a colour of four floats (r, g, b, a), each 0..1.
namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        private static string F(float value)
        {
            return value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return "RGBA(" + F(r) + ", " + F(g) + ", " + F(b) + ", " + F(a) + ")";
        }
    }
}
