using System.Collections.Generic;
using System.Text;

namespace G95Driver.Cmd
{
    /// <summary>
    /// Key-code helpers of the older KeySetting and OutBuffClass; the key mapping is keyASCII's.
    /// </summary>
    public static class ConvertKey
    {
        public static byte ToIndex(byte key)
        {
            return Setting.keyASCII.ToIndex(key);
        }

        public static int Dekey(byte keyId)
        {
            return Setting.keyASCII.ToKey(keyId);
        }

        public static byte[] Changecode(string macroName)
        {
            return Encoding.ASCII.GetBytes(macroName ?? string.Empty);
        }

        /// <summary>
        /// Names the modifier bits (Ctrl 1, Shift 2, Alt 4, Win 8), joined by "+".
        /// </summary>
        public static string SettingSpecial(int modifierBits)
        {
            string[] names = { "Ctrl", "Shift", "Alt", "Win" };
            List<string> parts = new List<string>();
            for (int i = 0; i < names.Length; i++)
            {
                if ((modifierBits & (1 << i)) != 0) parts.Add(names[i]);
            }
            return string.Join("+", parts);
        }
    }
}

namespace G95Driver.MacroFunc
{
}
