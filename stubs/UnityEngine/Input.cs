// Stand-in for Unity's Input (UnityEngine.InputLegacyModule) and immediate-mode GUI (UnityEngine.IMGUIModule):
// the pointer, mouse buttons and keys are what the host sets; ...Down and ...Up hold for one frame.
// GUI draws nothing: Toggle and HorizontalSlider answer a press inside their Rect (origin top left).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, Return, Escape, Delete, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        static readonly HashSet<int> buttons = new HashSet<int>(), buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static Vector3 previousMouse;

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) => buttons.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static float GetAxis(string axisName) =>
            axisName == "Mouse X" ? (mousePosition.x - previousMouse.x) * 0.1f :
            axisName == "Mouse Y" ? (mousePosition.y - previousMouse.y) * 0.1f : 0;

        /// <summary>Host entry: moves the pointer (pixels, origin bottom left).</summary>
        public static void SetMousePosition(float x, float y) => mousePosition = new Vector3(x, y, 0);

        /// <summary>Host entry: presses (true) or releases (false) a mouse button.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && buttons.Add(button)) buttonsDown.Add(button);
            if (!pressed && buttons.Remove(button)) buttonsUp.Add(button);
        }

        /// <summary>Host entry: presses (true) or releases (false) a key.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && keys.Add(key)) keysDown.Add(key);
            if (!pressed) keys.Remove(key);
        }

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            buttonsUp.Clear();
            keysDown.Clear();
            previousMouse = mousePosition;
        }
    }

    public static class GUI
    {
        static bool PressedIn(Rect r) =>
            Input.GetMouseButtonDown(0) && r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));

        public static bool Toggle(Rect position, bool value, string text) => PressedIn(position) ? !value : value;

        public static void Label(Rect position, string text) { }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) =>
            PressedIn(position) ? leftValue + (Input.mousePosition.x - position.x) / position.width * (rightValue - leftValue) : value;
    }
}
