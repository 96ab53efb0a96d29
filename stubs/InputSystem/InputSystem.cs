// Stand-in for Unity's Input System package (UnityEngine.InputSystem: Keyboard.current, Mouse.current and
// their controls): the devices read the same per-frame state as the legacy UnityEngine.Input.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        readonly Func<bool> held, down, up;

        internal ButtonControl(Func<bool> held, Func<bool> down, Func<bool> up) { this.held = held; this.down = down; this.up = up; }

        public bool isPressed => held();
        public bool wasPressedThisFrame => down();
        public bool wasReleasedThisFrame => up();
    }

    public class KeyControl : ButtonControl
    {
        internal KeyControl(KeyCode key) : base(() => Input.GetKey(key), () => Input.GetKeyDown(key), () => Input.GetKeyUp(key)) { }
    }

    public class Vector2Control
    {
        readonly Func<Vector2> read;

        internal Vector2Control(Func<Vector2> read) { this.read = read; }

        public Vector2 ReadValue() => read();
        public Vector2 value => read();
    }
}

namespace UnityEngine.InputSystem
{
    public class Keyboard
    {
        /// <summary>Every keyboard key code (no mouse buttons or joystick buttons).</summary>
        static readonly List<KeyCode> keys = KeyboardKeys();

        public static Keyboard current { get; } = new Keyboard();

        public KeyControl escapeKey { get; } = new KeyControl(KeyCode.Escape);
        public KeyControl rKey { get; } = new KeyControl(KeyCode.R);
        /// <summary>Pressed while any keyboard key is held; released when the last held key comes up.</summary>
        public ButtonControl anyKey { get; } = new ButtonControl(() => Input.anyKey, () => Input.anyKeyDown, () => !Input.anyKey && keys.Exists(Input.GetKeyUp));

        static List<KeyCode> KeyboardKeys()
        {
            var list = new List<KeyCode>();
            foreach (KeyCode key in Enum.GetValues<KeyCode>())
            {
                string name = key.ToString();
                if (name != "None" && !name.StartsWith("Mouse") && !name.StartsWith("Joystick")) list.Add(key);
            }
            return list;
        }
    }

    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();

        public ButtonControl leftButton { get; } = Button(0);
        public ButtonControl rightButton { get; } = Button(1);
        public ButtonControl middleButton { get; } = Button(2);
        /// <summary>The pointer's press, which for a mouse is the left button.</summary>
        public ButtonControl press => leftButton;
        public Vector2Control position { get; } = new Vector2Control(() => Input.mousePosition);

        static ButtonControl Button(int button) => new ButtonControl(() => Input.GetMouseButton(button), () => Input.GetMouseButtonDown(button), () => Input.GetMouseButtonUp(button));
    }
}
