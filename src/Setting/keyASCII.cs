using System.Collections.Generic;

namespace G95Driver.Setting
{
    /// <summary>
    /// Windows virtual-key code to the key byte the mouse takes in macro steps and keyboard
    /// functions: the USB HID keyboard usage ID. A key with no usage gives 0.
    /// </summary>
    public static class keyASCII
    {
        private static readonly byte[] UsageOfKey = new byte[256];
        private static readonly Dictionary<byte, byte> KeyOfUsage = new Dictionary<byte, byte>();

        static keyASCII()
        {
            for (int i = 0; i < 26; i++) Map(0x41 + i, 0x04 + i);      // A-Z
            for (int i = 0; i < 9; i++) Map(0x31 + i, 0x1E + i);       // 1-9
            Map(0x30, 0x27);                                           // 0
            int[] pairs =
            {
                0x0D, 0x28, 0x1B, 0x29, 0x08, 0x2A, 0x09, 0x2B, 0x20, 0x2C, 0xBD, 0x2D, 0xBB, 0x2E,
                0xDB, 0x2F, 0xDD, 0x30, 0xDC, 0x31, 0xBA, 0x33, 0xDE, 0x34, 0xC0, 0x35, 0xBC, 0x36,
                0xBE, 0x37, 0xBF, 0x38, 0x14, 0x39, 0x2C, 0x46, 0x91, 0x47, 0x13, 0x48, 0x2D, 0x49,
                0x24, 0x4A, 0x21, 0x4B, 0x2E, 0x4C, 0x23, 0x4D, 0x22, 0x4E, 0x27, 0x4F, 0x25, 0x50,
                0x28, 0x51, 0x26, 0x52, 0x90, 0x53, 0x6F, 0x54, 0x6A, 0x55, 0x6D, 0x56, 0x6B, 0x57,
                0x60, 0x62, 0x6E, 0x63, 0xE2, 0x64, 0x5D, 0x65,
                0xA2, 0xE0, 0xA0, 0xE1, 0xA4, 0xE2, 0x5B, 0xE3, 0xA3, 0xE4, 0xA1, 0xE5, 0xA5, 0xE6, 0x5C, 0xE7,
                0x11, 0xE0, 0x10, 0xE1, 0x12, 0xE2,
            };
            for (int i = 0; i < pairs.Length; i += 2) Map(pairs[i], pairs[i + 1]);
            for (int i = 0; i < 9; i++) Map(0x61 + i, 0x59 + i);       // numpad 1-9
            for (int i = 0; i < 12; i++) Map(0x70 + i, 0x3A + i);      // F1-F12
            for (int i = 0; i < 12; i++) Map(0x7C + i, 0x68 + i);      // F13-F24
        }

        private static void Map(int key, int usage)
        {
            UsageOfKey[key] = (byte)usage;
            if (!KeyOfUsage.ContainsKey((byte)usage)) KeyOfUsage[(byte)usage] = (byte)key;
        }

        public static byte ToIndex(byte key)
        {
            return UsageOfKey[key];
        }

        /// <summary>
        /// The inverse of ToIndex: the virtual-key code of a key byte, 0 for none.
        /// </summary>
        public static byte ToKey(byte usage)
        {
            byte key;
            return KeyOfUsage.TryGetValue(usage, out key) ? key : (byte)0;
        }
    }
}
