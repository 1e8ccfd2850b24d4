/*
 * Lets the user choose what one key does: Bind loads that key's current assignment from
 * MainWindow.MainProfileEntity into one of six tabs, tab clicks switch SelectCommType, and OK runs
 * Apply, which writes the chosen bytes, text and function ID back into the profile, sends the key
 * data and saves the profile. The indices SelectKeyindex and SelectKeyMacroindex come from the
 * constructor, so a window must be built with a key before Bind is called. FunctionID and
 * IsSelectFunction are static, so every instance shares them, and Apply changes nothing unless
 * IsSelectFunction is true; this class itself only ever sets it to false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace G95Driver.子界面
{
    /// <summary>
    /// ShowCmd.xaml 的交互逻辑
    /// </summary>
    public partial class ShowCmd : Window
    {
        public delegate void CloseFromEvent();
        public delegate void ShowFunctionName(int functionIndex);

        /// <summary>
        /// Shared function index that GetMouseData writes to the key; tab cases 3 and 4 bind it
        /// instead of the key's own stored FunctionID.
        /// </summary>
        public static int FunctionID;
        public static bool IsSelectFunction = false;

        /// <summary>
        /// Decides which branch Apply takes; it is set by tab clicks, by Bind, and by btnMacro's
        /// ChangeTypeEvent.
        /// </summary>
        public KeyCommon.CommonType SelectCommType;

        public event ShowFunctionName ShowFunctionEvent;
        public event CloseFromEvent CloseFrom_Event;

        /// <summary>
        /// Zero-based index into Key_List; SelectKeyMacroindex is used minus one as the slot for
        /// MacroRelationByte and SendKeyData.
        /// </summary>
        public int SelectKeyindex = 0;
        public int SelectKeyMacroindex = 0;
        public int KeyIndex = 0;

        public ShowCmd()
        {
            InitializeComponent();
        }

        public ShowCmd(Util.Controls.MyRadioButton Selectkey, MouseProfileEntity ProfileEntity)
        {
            InitializeComponent();
            SelectKeyindex = Selectkey.KeyboardIndex;
            SelectKeyMacroindex = Selectkey.MacroIndex;
            // Subscribing here means raising CloseFrom_Event closes this window.
            CloseFrom_Event += ExitshowCmdFrom;
        }

        public ShowCmd(BrivoLor.imageButton Selectkey)
        {
            InitializeComponent();
            // Tag holds a one-based number, so Tag "3" gives SelectKeyindex 2 and
            // SelectKeyMacroindex 3, and SelectKeyMacroindex - 1 then equals SelectKeyindex.
            SelectKeyindex = Convert.ToInt32(Selectkey.Tag) - 1;
            SelectKeyMacroindex = Convert.ToInt32(Selectkey.Tag);
            CloseFrom_Event += ExitshowCmdFrom;
        }

        private void cmd_Loaded(object sender, RoutedEventArgs e)
        {
            SetLanAndImage();
            btnHot.SetLanAndImage();
            ComputerSetting.SetLanAndImage();
            btnMedia.SetLanAndImage();
            btnMouse.SetLanAndImage();
            // Removing the handler before adding it means a repeated Loaded event does not attach
            // ChangeSelectCommType twice.
            btnMacro.ChangeTypeEvent -= ChangeSelectCommType;
            btnMacro.ChangeTypeEvent += ChangeSelectCommType;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The window handle exists only from this point on, so the message hook cannot be
            // added any earlier.
            win_SourceInitialized(this, e);
        }

        private void win_SourceInitialized(object sender, EventArgs e)
        {
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null)
            {
                source.AddHook(WndProc);
            }
        }

        /// <summary>
        /// Only message 1125 with lParam 120 closes the window; handled is never set and zero is
        /// returned, so WPF still processes every message normally.
        /// </summary>
        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 1125)
            {
                if (lParam.ToInt32() == 120)
                {
                    ExitshowCmdFrom();
                }
            }
            return IntPtr.Zero;
        }

        public void ExitshowCmdFrom()
        {
            Close();
        }

        public void ChangeSelectCommType(KeyCommon.CommonType Type)
        {
            SelectCommType = Type;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btnClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it from bubbling to the window's DragMove handler.
            e.Handled = true;
            Close();
        }

        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            IsSelectFunction = false;
            // The cast in this loop requires every child of myTabButton to be a TextBlock;
            // otherwise it throws InvalidCastException.
            foreach (TextBlock item in myTabButton.Children)
            {
                if (!item.IsEnabled)
                    item.IsEnabled = true;
            }
            TextBlock selected = sender as TextBlock;
            // A disabled header marks the selected tab; all others were just re-enabled, so
            // exactly one header stays disabled.
            selected.IsEnabled = false;
            // The tab index comes from the header's Tag, so Tag "4" selects tab 4 and the 多媒体
            // case.
            MyCmd.SelectedIndex = Convert.ToInt16(selected.Tag);
            switch (MyCmd.SelectedIndex)
            {
                case 0:
                    SelectCommType = KeyCommon.CommonType.键盘宏;
                    break;
                case 1:
                    SelectCommType = KeyCommon.CommonType.鼠标功能;
                    btnMouse.Bind(MainWindow.MainProfileEntity.Key_List[SelectKeyindex], true);
                    break;
                case 2:
                    SelectCommType = KeyCommon.CommonType.热键功能;
                    break;
                case 3:
                    // These take the shared FunctionID, not the stored function of the key.
                    ComputerSetting.Bind(FunctionID);
                    SelectCommType = KeyCommon.CommonType.电脑功能;
                    break;
                case 4:
                    btnMedia.Bind(FunctionID);
                    SelectCommType = KeyCommon.CommonType.多媒体;
                    break;
                case 5:
                    // The keyboard tab shows bytes 1 to 3 of the key's stored UsingByte.
                    btnKeyBoard.BindKeyBoard(MainWindow.MainProfileEntity.Key_List[SelectKeyindex].UsingByte[1], MainWindow.MainProfileEntity.Key_List[SelectKeyindex].UsingByte[2], MainWindow.MainProfileEntity.Key_List[SelectKeyindex].UsingByte[3]);
                    SelectCommType = KeyCommon.CommonType.键盘命令;
                    break;
            }
        }

        /// <summary>
        /// Keyindex is one-based: the label and the type are read at Keyindex - 1, while the tab
        /// contents below are read at SelectKeyindex from the constructor.
        /// </summary>
        public void Bind(int Keyindex)
        {
            btnMacro.LoadMacroName();
            KeyName.Text = G95Driver.Cmd.MyXml.liCurrentLan[47] + ": " + MainWindow.MainProfileEntity.Key_List[Keyindex - 1].KeyText;
            KeyIndex = Keyindex;
            switch (MainWindow.MainProfileEntity.Key_List[Keyindex - 1]._commonType)
            {
                case KeyCommon.CommonType.键盘宏:
                    MyCmd.SelectedIndex = 0;
                    SelectCommType = KeyCommon.CommonType.键盘宏;
                    // Disabling the matching header marks it as the open tab, in the same way
                    // TextBlock_MouseDown does.
                    Macro.IsEnabled = false;
                    IsSelectFunction = false;
                    try
                    {
                        List<G95Driver.Cmd.Macro> macros = G95Driver.MainTab.MacroMain.MacroNamesList.ToList();
                        // Find returns null when no macro has the ID stored in MacroRelationByte,
                        // so macro.MacroID then throws and control moves to the catch.
                        G95Driver.Cmd.Macro macro = macros.Find(m => m.MacroID == MainWindow.MainProfileEntity.MacroRelationByte[SelectKeyindex]);
                        btnMacro.Bind(macro.MacroID, MainWindow.MainProfileEntity.Key_List[SelectKeyindex].UsingByte[3]);
                    }
                    catch (Exception)
                    {
                        // The fallback binds the first macro in the list, or 0 and 0 when the list
                        // is empty.
                        if (G95Driver.MainTab.MacroMain.MacroNamesList.Count > 0)
                        {
                            G95Driver.Cmd.Macro first = G95Driver.MainTab.MacroMain.MacroNamesList[0];
                            btnMacro.Bind(first.MacroID, MainWindow.MainProfileEntity.Key_List[SelectKeyindex].UsingByte[3]);
                        }
                        else
                        {
                            btnMacro.Bind(0, 0);
                        }
                    }
                    break;
                case KeyCommon.CommonType.鼠标功能:
                    MyCmd.SelectedIndex = 1;
                    SelectCommType = KeyCommon.CommonType.鼠标功能;
                    Mouse.IsEnabled = false;
                    btnMouse.Bind(MainWindow.MainProfileEntity.Key_List[SelectKeyindex], true);
                    break;
                case KeyCommon.CommonType.热键功能:
                    MyCmd.SelectedIndex = 2;
                    SelectCommType = KeyCommon.CommonType.热键功能;
                    KeyHot.IsEnabled = false;
                    btnHot.Bind(MainWindow.MainProfileEntity.Key_List[SelectKeyindex].FunctionID);
                    break;
                case KeyCommon.CommonType.电脑功能:
                    MyCmd.SelectedIndex = 3;
                    SelectCommType = KeyCommon.CommonType.电脑功能;
                    this.Cmd.IsEnabled = false;
                    ComputerSetting.Bind(MainWindow.MainProfileEntity.Key_List[SelectKeyindex].FunctionID);
                    break;
                case KeyCommon.CommonType.多媒体:
                    MyCmd.SelectedIndex = 4;
                    SelectCommType = KeyCommon.CommonType.多媒体;
                    Media.IsEnabled = false;
                    btnMedia.Bind(MainWindow.MainProfileEntity.Key_List[SelectKeyindex].FunctionID);
                    break;
                case KeyCommon.CommonType.键盘命令:
                    MyCmd.SelectedIndex = 5;
                    SelectCommType = KeyCommon.CommonType.键盘命令;
                    btnKeyBoard.BindKeyBoard(MainWindow.MainProfileEntity.Key_List[SelectKeyindex].UsingByte[1], MainWindow.MainProfileEntity.Key_List[SelectKeyindex].UsingByte[2], MainWindow.MainProfileEntity.Key_List[SelectKeyindex].UsingByte[3]);
                    break;
                default:
                    // An unknown type shows the first tab but keeps 默认功能, so Apply will write
                    // nothing for it.
                    MyCmd.SelectedIndex = 0;
                    SelectCommType = KeyCommon.CommonType.默认功能;
                    break;
            }
        }

        /// <summary>
        /// Nothing is written unless IsSelectFunction is true and the type is not 默认功能; the window
        /// then always closes, except when the macro branch returns early because no macro icon is
        /// selected, which leaves it open.
        /// </summary>
        private void Apply()
        {
            if (IsSelectFunction)
            {
                if (SelectCommType != KeyCommon.CommonType.默认功能)
                {
                    switch (SelectCommType)
                    {
                        case KeyCommon.CommonType.键盘命令:
                            GetMouseData();
                            break;
                        case KeyCommon.CommonType.键盘宏:
                            if (btnMacro.SelectMacroIcon != null && btnMacro.SelectMacroIcon.Tag != null)
                            {
                                // Builds the four-byte macro entry: byte 2 is the zero-based slot
                                // and byte 3 the mode from btnMacro, so SelectKeyMacroindex 3
                                // gives byte 2 = 2.
                                byte[] usingByte = new byte[4];
                                usingByte[0] = 7;
                                usingByte[1] = 0;
                                usingByte[2] = (byte)(SelectKeyMacroindex - 1);
                                usingByte[3] = btnMacro.GetMode();
                                MainWindow.MainProfileEntity.Key_List[SelectKeyindex].UsingByte = usingByte;
                                // Records which macro ID the slot now points to; GetMouseData
                                // resets this byte to 0 for non-macro assignments.
                                MainWindow.MainProfileEntity.MacroRelationByte[SelectKeyMacroindex - 1] = btnMacro.GetMacroIDByte();
                                List<G95Driver.Cmd.Macro> macros = G95Driver.MainTab.MacroMain.MacroNamesList.ToList();
                                G95Driver.Cmd.Macro macro = macros.Find(m => m.MacroID == btnMacro.GetMacroIDByte());
                                MainWindow.MainProfileEntity.Key_List[SelectKeyindex].KeyText = macro.MacroName;
                                MainWindow.MainProfileEntity.Key_List[SelectKeyindex].FunctionID = 255;
                                G95Driver.Cmd.KBSQLManage.MacroDataMethod(macro, G95Driver.Cmd.KBSQLManage.MacroManageType.UpMacroItemData, MainWindow.IsUsingProfileID);
                            }
                            else
                            {
                                return;
                            }
                            break;
                        default:
                            // A mouse assignment is written only when btnMouse has an icon; every
                            // other type always calls GetMouseData.
                            if (SelectCommType == KeyCommon.CommonType.鼠标功能)
                            {
                                if (btnMouse.icon != null)
                                {
                                    GetMouseData();
                                }
                            }
                            else
                            {
                                GetMouseData();
                            }
                            break;
                    }
                    // Records the type and IsSetting after the bytes are written, then sends the
                    // zero-based slot and saves the key list, macro relations and mouse parameters
                    // under the current profile.
                    MainWindow.MainProfileEntity.Key_List[SelectKeyindex]._commonType = SelectCommType;
                    MainWindow.MainProfileEntity.Key_List[SelectKeyindex].IsSetting = true;
                    SendingDataClass.SendKeyData(SelectKeyMacroindex - 1);
                    G95Driver.Cmd.KBSQLManage.SaveKeyAndMacro(MainWindow.MainProfileEntity.Key_List, MainWindow.MainProfileEntity.MacroRelationByte, MainWindow.IsUsingProfileName, MainWindow.IsUsingProfileID);
                    G95Driver.Cmd.KBSQLManage.SaveDPIAndRP(MainWindow.MainProfileEntity.MouseParameterEntity, MainWindow.IsUsingProfileName, MainWindow.IsUsingProfileID);
                    if (ShowFunctionEvent != null)
                    {
                        // Listeners get the zero-based key index.
                        ShowFunctionEvent(SelectKeyindex);
                    }
                }
            }
            Close();
        }

        /// <summary>
        /// Writes the function at FunctionID from FunctionNameListMouse into the selected key.
        /// Function 56 first copies the keyboard tab's three bytes into the shared table entry and
        /// then copies them element by element into the key's existing array; function 42 takes the
        /// bytes from btnMouse.GetDPI(); any other function gets a cloned copy of the table's code,
        /// so later edits to the key leave the table unchanged.
        /// </summary>
        private void GetMouseData()
        {
            if (FunctionID == 56)
            {
                FunctionClass.FunctionNameListMouse[FunctionID].code[1] = btnKeyBoard.KeyID;
                FunctionClass.FunctionNameListMouse[FunctionID].code[2] = btnKeyBoard.Byte1;
                FunctionClass.FunctionNameListMouse[FunctionID].code[3] = btnKeyBoard.Byte2;
                MainWindow.MainProfileEntity.Key_List[SelectKeyindex].UsingByte[0] = FunctionClass.FunctionNameListMouse[FunctionID].code[0];
                MainWindow.MainProfileEntity.Key_List[SelectKeyindex].UsingByte[1] = FunctionClass.FunctionNameListMouse[FunctionID].code[1];
                MainWindow.MainProfileEntity.Key_List[SelectKeyindex].UsingByte[2] = FunctionClass.FunctionNameListMouse[FunctionID].code[2];
                MainWindow.MainProfileEntity.Key_List[SelectKeyindex].UsingByte[3] = FunctionClass.FunctionNameListMouse[FunctionID].code[3];
            }
            else if (FunctionID == 42)
            {
                MainWindow.MainProfileEntity.Key_List[SelectKeyindex].UsingByte = btnMouse.GetDPI();
            }
            else
            {
                MainWindow.MainProfileEntity.Key_List[SelectKeyindex].UsingByte = (byte[])FunctionClass.FunctionNameListMouse[FunctionID].code.Clone();
            }
            MainWindow.MainProfileEntity.Key_List[SelectKeyindex].KeyText = FunctionClass.FunctionNameListMouse[FunctionID].Name;
            MainWindow.MainProfileEntity.Key_List[SelectKeyindex].FunctionID = FunctionID;
            // Clearing the relation byte unlinks the slot from any macro.
            MainWindow.MainProfileEntity.MacroRelationByte[SelectKeyMacroindex - 1] = 0;
        }

        private void btnOK_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the press keeps it from reaching the window's drag handler; the OK action
            // itself runs from btnOK_click.
            e.Handled = true;
        }

        private void btnCancel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Cancel acts on release; handling the press stops it from starting a window drag.
        /// </summary>
        private void btnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void SetLanAndImage()
        {
            // Label texts are looked up by fixed indices in the current language list.
            ShowTips.Text = G95Driver.Cmd.MyXml.liCurrentLan[14];
            Macro.Text = G95Driver.Cmd.MyXml.liCurrentLan[15];
            Mouse.Text = G95Driver.Cmd.MyXml.liCurrentLan[16];
            KeyHot.Text = G95Driver.Cmd.MyXml.liCurrentLan[20];
            this.Cmd.Text = G95Driver.Cmd.MyXml.liCurrentLan[31];
            Media.Text = G95Driver.Cmd.MyXml.liCurrentLan[38];
            btnOK.Text = G95Driver.Cmd.MyXml.liCurrentLan[48];
            btnCancel.Text = G95Driver.Cmd.MyXml.liCurrentLan[49];
        }

        /// <summary>
        /// All saving goes through Apply, which also closes the window.
        /// </summary>
        private void btnOK_click(object sender, EventArgs e)
        {
            Apply();
        }
    }
}
