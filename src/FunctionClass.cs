using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using G95Driver.Cmd;

namespace G95Driver
{
    /// <summary>
    /// One assignable key function: its 4-byte device code and its name.
    /// </summary>
    public class FunctionItem
    {
        public byte[] code;
        public string Name;
    }

    /// <summary>
    /// The functions a mouse key can take, keyed by the Tag of their button on the function
    /// panels. Code byte 0 is the function type: 0x01 mouse button (byte 2 the button bits,
    /// byte 1 = 1 latched), 0x02 wheel (byte 2 vertical, byte 3 horizontal), 0x03 repeated click
    /// (byte 3 the count), 0x04 DPI key, 0x05 keyboard (byte 1 the key's usage ID, bytes 2 and 3
    /// the left and right modifier bits Ctrl 1, Shift 2, Alt 4, Win 8), 0x06 consumer (media)
    /// usage (bytes 1-2, low byte first), 0x07 macro, 0x08 light-mode key, 0x0A DPI value.
    /// </summary>
    public static class FunctionClass
    {
        private static Dictionary<int, FunctionItem> functionNameListMouse;

        /// <summary>
        /// Built on first use, after the language table is loaded, so the names follow it.
        /// </summary>
        public static Dictionary<int, FunctionItem> FunctionNameListMouse
        {
            get
            {
                if (functionNameListMouse == null)
                {
                    functionNameListMouse = BuildFunctionList();
                }
                return functionNameListMouse;
            }
        }

        private static Dictionary<int, FunctionItem> BuildFunctionList()
        {
            var list = new Dictionary<int, FunctionItem>();
            // index, name (language index, or plain text), code bytes
            object[] rows =
            {
                0, 8, new byte[] { 0x01, 0, 0x01, 0 },
                1, 9, new byte[] { 0x01, 0, 0x02, 0 },
                2, 10, new byte[] { 0x01, 0, 0x04, 0 },
                3, 12, new byte[] { 0x01, 0, 0x08, 0 },
                4, 11, new byte[] { 0x01, 0, 0x10, 0 },
                5, 17, new byte[] { 0x02, 0, 0x01, 0 },
                6, 18, new byte[] { 0x02, 0, 0xFF, 0 },
                7, 19, new byte[] { 0x03, 0, 0x01, 2 },
                8, "DPI+", new byte[] { 0x04, 0, 0x02, 0 },
                9, "DPI-", new byte[] { 0x04, 0, 0x03, 0 },
                10, 13, new byte[] { 0x04, 0, 0x01, 0 },
                11, "Scroll left", new byte[] { 0x02, 0, 0, 0xFF },
                12, "Scroll right", new byte[] { 0x02, 0, 0, 0x01 },
                13, 21, new byte[] { 0x05, 0x1B, 0x01, 0 },
                14, 22, new byte[] { 0x05, 0x06, 0x01, 0 },
                15, 23, new byte[] { 0x05, 0x19, 0x01, 0 },
                16, 24, new byte[] { 0x05, 0x1D, 0x01, 0 },
                17, 30, new byte[] { 0x05, 0x51, 0x08, 0 },
                18, 25, new byte[] { 0x05, 0x1C, 0x01, 0 },
                19, 26, new byte[] { 0x05, 0x2E, 0x01, 0 },
                20, 27, new byte[] { 0x05, 0x2D, 0x01, 0 },
                21, 28, new byte[] { 0x05, 0x27, 0x01, 0 },
                22, 29, new byte[] { 0x05, 0x52, 0x08, 0 },
                23, "Delete", new byte[] { 0x05, 0x4C, 0, 0 },
                24, "Select all", new byte[] { 0x05, 0x04, 0x01, 0 },
                25, "New", new byte[] { 0x05, 0x11, 0x01, 0 },
                26, "Print", new byte[] { 0x05, 0x13, 0x01, 0 },
                27, "Save", new byte[] { 0x05, 0x16, 0x01, 0 },
                28, 32, new byte[] { 0x05, 0x08, 0x08, 0 },
                29, 33, new byte[] { 0x05, 0x16, 0x08, 0 },
                30, 35, new byte[] { 0x05, 0, 0x08, 0 },
                31, 36, new byte[] { 0x05, 0x0F, 0x08, 0 },
                32, 37, new byte[] { 0x05, 0x04, 0x08, 0 },
                33, 34, new byte[] { 0x05, 0x0E, 0x08, 0 },
                34, "Share", new byte[] { 0x05, 0x0B, 0x08, 0 },
                35, "Switch window", new byte[] { 0x05, 0x2B, 0x04, 0 },
                36, "Close window", new byte[] { 0x05, 0x3D, 0x04, 0 },
                37, "Run", new byte[] { 0x05, 0x15, 0x08, 0 },
                38, "Left lock", new byte[] { 0x01, 0x01, 0x01, 0 },
                39, "Triple click", new byte[] { 0x03, 0, 0x01, 3 },
                40, "Five clicks", new byte[] { 0x03, 0, 0x01, 5 },
                41, "Light mode", new byte[] { 0x08, 0, 0, 0 },
                42, "DPI switch", new byte[] { 0x0A, 0, 9, 0 },
                43, 39, new byte[] { 0x06, 0xCD, 0x00, 0 },
                44, 40, new byte[] { 0x06, 0xB7, 0x00, 0 },
                45, 41, new byte[] { 0x06, 0xB6, 0x00, 0 },
                46, 42, new byte[] { 0x06, 0xB5, 0x00, 0 },
                47, 43, new byte[] { 0x06, 0xE9, 0x00, 0 },
                48, 44, new byte[] { 0x06, 0xEA, 0x00, 0 },
                49, 45, new byte[] { 0x06, 0xE2, 0x00, 0 },
                50, 46, new byte[] { 0x06, 0x83, 0x01, 0 },
                51, "E-mail", new byte[] { 0x06, 0x8A, 0x01, 0 },
                52, "Browser", new byte[] { 0x06, 0x23, 0x02, 0 },
                56, "Keyboard", new byte[] { 0x05, 0, 0, 0 },
            };
            for (int i = 0; i < rows.Length; i += 3)
            {
                string name = rows[i + 1] as string;
                if (name == null)
                {
                    int lan = (int)rows[i + 1];
                    name = lan < MyXml.liCurrentLan.Count ? MyXml.liCurrentLan[lan] : string.Empty;
                }
                list[(int)rows[i]] = new FunctionItem { code = (byte[])rows[i + 2], Name = name };
            }
            return list;
        }

        /// <summary>
        /// Device DPI code of each DPI-switch slider position (0-60 = 200-6200 DPI in steps of
        /// 100), as DPI x 9 / 400, the scale of the default levels 9, 18, 27, 36, 72 and 135.
        /// </summary>
        public static int MG635UAChangeDpiData(int sliderPos)
        {
            return (sliderPos * 100 + 200) * 9 / 400;
        }

        /// <summary>
        /// Device DPI code to slider position, the inverse of MG635UAChangeDpiData.
        /// </summary>
        public static readonly Dictionary<byte, int> MG635UADPIDictionary = BuildDpiDictionary();

        private static Dictionary<byte, int> BuildDpiDictionary()
        {
            var map = new Dictionary<byte, int>();
            for (int pos = 0; pos <= 60; pos++)
            {
                map[(byte)MG635UAChangeDpiData(pos)] = pos;
            }
            return map;
        }

        /// <summary>
        /// The seven colour slots of a new profile.
        /// </summary>
        public static ObservableCollection<Color> GetCheckBoxDefaultColor()
        {
            return new ObservableCollection<Color>
            {
                Colors.Red, Colors.Lime, Colors.Blue, Colors.Yellow, Colors.Cyan, Colors.Magenta, Colors.White
            };
        }

        /// <summary>
        /// The 33-byte lighting report of a new profile: colour cycle, middle speed, full
        /// brightness, the seven default colours scaled to 0-63, slot 0 for every mode.
        /// </summary>
        public static byte[] GetDefaultLightByte()
        {
            byte[] light = new byte[33];
            light[1] = 1;
            light[2] = 1;
            light[3] = 2;
            ObservableCollection<Color> colors = GetCheckBoxDefaultColor();
            for (int i = 0; i < colors.Count; i++)
            {
                light[i * 3 + 5] = SendingDataClass.ChangeColorToData(colors[i].R);
                light[i * 3 + 6] = SendingDataClass.ChangeColorToData(colors[i].G);
                light[i * 3 + 7] = SendingDataClass.ChangeColorToData(colors[i].B);
            }
            return light;
        }
    }
}
