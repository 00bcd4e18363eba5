// Stand-in for UnityStandardAssets.CrossPlatformInput (Unity Standard Assets): virtual buttons named after KeyCodes, also pressed by the real keys.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        class VirtualButton
        {
            public bool pressed;
            public int lastPressedFrame = -5;
            public int releasedFrame = -5;
        }

        static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();
        static readonly Dictionary<string, KeyCode?> keys = new Dictionary<string, KeyCode?>();

        /// <summary>Presses a virtual button (an on-screen button or the host); GetButtonDown sees it in the next frame.</summary>
        public static void SetButtonDown(string name)
        {
            var b = Button(name);
            if (b.pressed) return;
            b.pressed = true;
            b.lastPressedFrame = Time.frameCount;
        }

        /// <summary>Releases a virtual button; GetButtonUp sees it in the next frame.</summary>
        public static void SetButtonUp(string name)
        {
            var b = Button(name);
            if (!b.pressed) return;
            b.pressed = false;
            b.releasedFrame = Time.frameCount;
        }

        public static bool GetButton(string name)
        {
            VirtualButton b;
            if (buttons.TryGetValue(name, out b) && b.pressed) return true;
            var key = Key(name);
            return key.HasValue && Input.GetKey(key.Value);
        }

        public static bool GetButtonDown(string name)
        {
            VirtualButton b;
            if (buttons.TryGetValue(name, out b) && b.lastPressedFrame == Time.frameCount - 1) return true;
            var key = Key(name);
            return key.HasValue && Input.GetKeyDown(key.Value);
        }

        public static bool GetButtonUp(string name)
        {
            VirtualButton b;
            if (buttons.TryGetValue(name, out b) && b.releasedFrame == Time.frameCount - 1) return true;
            var key = Key(name);
            return key.HasValue && Input.GetKeyUp(key.Value);
        }

        static VirtualButton Button(string name)
        {
            VirtualButton b;
            if (!buttons.TryGetValue(name, out b))
            {
                b = new VirtualButton();
                buttons[name] = b;
            }
            return b;
        }

        // The KeyCode a button name stands for, or null when the name is not a KeyCode.
        static KeyCode? Key(string name)
        {
            KeyCode? key;
            if (keys.TryGetValue(name, out key)) return key;
            KeyCode parsed;
            key = null;
            if (!string.IsNullOrEmpty(name) && char.IsLetter(name[0]) && Enum.TryParse(name, out parsed) && Enum.IsDefined(typeof(KeyCode), parsed))
            {
                key = parsed;
            }
            keys[name] = key;
            return key;
        }
    }
}
