using System.Windows.Controls;
using System.Windows.Input;
using G95Driver.Cmd;
using G95Driver.Setting;
using G95Driver.子界面;

namespace G95Driver.CmdTab
{
    /// <summary>
    /// The keyboard-shortcut tab: a key pressed in the capture box, with or without Ctrl, Shift,
    /// Alt or Win. KeyID is the key's byte (keyASCII), Byte1 and Byte2 the left and right
    /// modifier bits (Ctrl 1, Shift 2, Alt 4, Win 8).
    /// </summary>
    public partial class KeyBoardSetting : UserControl
    {
        public byte KeyID;
        public byte Byte1;
        public byte Byte2;

        public KeyBoardSetting()
        {
            InitializeComponent();
        }

        public void BindKeyBoard(byte keyId, byte byte1, byte byte2)
        {
            KeyID = keyId;
            Byte1 = byte1;
            Byte2 = byte2;
            ShowKey();
            // FunctionID is shared with the other panels: a reopened shortcut key keeps its own.
            ShowCmd.FunctionID = 56;
        }

        private void ShowKey()
        {
            string mods = ConvertKey.SettingSpecial(Byte1 | Byte2);
            string key = KeyID == 0 ? string.Empty : KeyInterop.KeyFromVirtualKey(keyASCII.ToKey(KeyID)).ToString();
            txtKey.Text = mods.Length > 0 && key.Length > 0 ? mods + "+" + key : mods + key;
        }

        private static byte Bits(Key ctrl, Key shift, Key alt, Key win)
        {
            return (byte)((Keyboard.IsKeyDown(ctrl) ? 1 : 0) | (Keyboard.IsKeyDown(shift) ? 2 : 0) | (Keyboard.IsKeyDown(alt) ? 4 : 0) | (Keyboard.IsKeyDown(win) ? 8 : 0));
        }

        private void txtKey_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            Byte1 = Bits(Key.LeftCtrl, Key.LeftShift, Key.LeftAlt, Key.LWin);
            Byte2 = Bits(Key.RightCtrl, Key.RightShift, Key.RightAlt, Key.RWin);
            bool modifierOnly = key == Key.LeftCtrl || key == Key.RightCtrl || key == Key.LeftShift || key == Key.RightShift
                || key == Key.LeftAlt || key == Key.RightAlt || key == Key.LWin || key == Key.RWin;
            KeyID = modifierOnly ? (byte)0 : keyASCII.ToIndex((byte)KeyInterop.VirtualKeyFromKey(key));
            ShowKey();
            ShowCmd.FunctionID = 56;
            ShowCmd.IsSelectFunction = true;
        }
    }
}
