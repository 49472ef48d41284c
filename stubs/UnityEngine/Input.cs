using System.Collections.Generic;

// Stand-in for the Unity engine: the input the host program sets before each frame. The mouse
// position is in GUI coordinates (top left origin). A button release and held keys last for one
// frame: the host calls EndFrame after running it.
namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Tab, Escape, Return, Space, Backspace, Minus, Equals, LeftShift, LeftControl,
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        private static int buttonReleased = -1;

        public static Vector3 mousePosition;

        public static bool GetMouseButtonUp(int button)
        {
            return buttonReleased == button;
        }

        public static bool GetKey(KeyCode key)
        {
            return keysHeld.Contains(key);
        }

        public static void SetMousePosition(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
        }

        public static void ReleaseMouseButton(int button)
        {
            buttonReleased = button;
        }

        public static void HoldKey(KeyCode key)
        {
            keysHeld.Add(key);
        }

        public static void EndFrame()
        {
            buttonReleased = -1;
            keysHeld.Clear();
        }
    }
}
