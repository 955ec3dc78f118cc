using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server.Modules.Input.Keyboard {

    /// <summary>
    /// module pressing keyboard shortcuts
    /// </summary>
    [ModuleKey("keyboard")]
    public class KeyboardModule : IModule {
        private const uint keyup = 0x0002;

        private static readonly Dictionary<string, byte> keys = new Dictionary<string, byte>(StringComparer.OrdinalIgnoreCase) {
            { "SHIFT", 0x10 }, { "CONTROL", 0x11 }, { "MENU", 0x12 },
            { "LSHIFT", 0xA0 }, { "RSHIFT", 0xA1 }, { "LCONTROL", 0xA2 }, { "RCONTROL", 0xA3 }, { "LMENU", 0xA4 }, { "RMENU", 0xA5 },
            { "LWIN", 0x5B }, { "RWIN", 0x5C },
            { "LEFT", 0x25 }, { "UP", 0x26 }, { "RIGHT", 0x27 }, { "DOWN", 0x28 }
        };

        static KeyboardModule() {
            for(char key = 'A'; key <= 'Z'; ++key)
                keys[key.ToString()] = (byte)key;
            for(char key = '0'; key <= '9'; ++key)
                keys[key.ToString()] = (byte)key;
            for(int key = 1; key <= 24; ++key)
                keys[$"F{key}"] = (byte)(0x6F + key);
        }

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte key, byte scan, uint flags, UIntPtr extrainfo);

        /// <summary>
        /// presses the keys in order and releases them in reverse order
        /// </summary>
        /// <param name="keynames">virtual key names joined by '+' (i.e. LControl+VK_Z)</param>
        public void KeyPress(string keynames) {
            byte[] codes = keynames.Split('+').Select(GetKey).ToArray();
            foreach(byte code in codes)
                keybd_event(code, 0, 0, UIntPtr.Zero);
            foreach(byte code in codes.Reverse())
                keybd_event(code, 0, keyup, UIntPtr.Zero);
        }

        private static byte GetKey(string name) {
            name = name.Trim();
            if(name.StartsWith("VK_", StringComparison.OrdinalIgnoreCase))
                name = name.Substring(3);
            if(!keys.TryGetValue(name, out byte code))
                throw new ArgumentException($"Unknown key '{name}'");
            return code;
        }
    }
}
