/*
 * Lists the saved macros from MacroMain.MacroNamesList as icon buttons and lets the user pick one,
 * together with a repeat mode chosen by three radio buttons. LoadMacroName rebuilds ListIcon and
 * ShowPanel, so it must run before Bind or a click can find an icon. Bind and a click both mark
 * the chosen icon by setting its IsEnable to false after ClearIsEnable re-enables the rest. The
 * mode codes 240, 241 and 242 pass between a macro's RepeateTime, CheckMode and GetMode, and
 * GetMacroIDByte and GetMode read the current choice back as bytes.
 */
using G95Driver.Cmd;
using G95Driver.MainTab;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SYRONOR;

namespace G95Driver.CmdTab
{
    /// <summary>
    /// Interaction logic for MacroSetting.xaml
    /// </summary>
    public partial class MacroSetting : UserControl
    {
        /// <summary>
        /// Raised on a macro click with KeyCommon.CommonType.键盘宏 so a listener can switch the
        /// command type.
        /// </summary>
        public delegate void ChangeCommTypeEvent(KeyCommon.CommonType type);
        public event MacroSetting.ChangeCommTypeEvent ChangeTypeEvent;
        public int MacroID = 0;
        /// <summary>
        /// Holds exactly the buttons placed in ShowPanel; Bind and ClearIsEnable search and reset
        /// only this list.
        /// </summary>
        public List<IconButton> ListIcon = new List<IconButton>();
        /// <summary>
        /// The selected icon; Bind sets it to null when no icon's Tag matches.
        /// </summary>
        public IconButton SelectMacroIcon = new IconButton();
        public MacroSetting()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        public void LoadMacroName()
        {
            // Both collections are cleared first so repeated loads do not duplicate buttons.
            ListIcon.Clear();
            ShowPanel.Children.Clear();
            if (MacroMain.MacroNamesList.Count > 0)
            {
                show.Visibility = Visibility.Visible;
                foreach (Macro m in MacroMain.MacroNamesList)
                {
                    // Macros flagged IsNewMacro get no button.
                    if (!m.IsNewMacro)
                    {

                        IconButton ibt = new IconButton();
                        ibt.ImageUp = new BitmapImage(new Uri("pack://application:,,,/Resources/Macro1.png"));
                        ibt.ImageHover = new BitmapImage(new Uri("pack://application:,,,/Resources/Macro2.png"));
                        ibt.ImageDown = new BitmapImage(new Uri("pack://application:,,,/Resources/Macro3.png"));
                        ibt.ImageDisable = new BitmapImage(new Uri("pack://application:,,,/Resources/Macro2.png"));
                        ibt.Text = m.MacroName;
                        // The Tag carries the macro ID, which Bind, the click handler and
                        // GetMacroIDByte convert back to a number.
                        ibt.Tag = m.MacroID;
                        ibt.MouseLeftButtonDown += new MouseButtonEventHandler(bt_Left_MouseLeftButtonDown);
                        ibt.MouseLeftButtonUp += new MouseButtonEventHandler(Macro_MouseLeftButtonUp);

                        ListIcon.Add(ibt);
                        ShowPanel.Children.Add(ibt);
                    }
                }
            }
            else
            {
                // With no macros the show panel, which also holds the mode radio buttons read by
                // GetMode, is hidden.
                show.Visibility = Visibility.Hidden;
            }

        }
        public void Bind(int functionid,int Mode)
        {
            // All three radios are unchecked first so CheckMode leaves exactly one checked.
            CreateChecked();
            CheckMode(Mode);

            ClearIsEnable();
            // Find returns null when no Tag equals functionid, leaving every icon enabled.
            SelectMacroIcon = ListIcon.Find(var => Convert.ToInt16(var.Tag.ToString()) == functionid);
            if (SelectMacroIcon != null) SelectMacroIcon.IsEnable = false;

        }

        void Macro_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            子界面.ShowCmd.IsSelectFunction = true;
            if (ChangeTypeEvent != null)
            {
                ChangeTypeEvent(KeyCommon.CommonType.键盘宏);
            }
            SelectMacroIcon = sender as IconButton;
            ClearIsEnable();
            SelectMacroIcon.IsEnable = false;
            if (SelectMacroIcon != null)
            {
                try
                {
                    List<Macro> list = MacroMain.MacroNamesList.ToList<Macro>();
                    // If no macro has this ID, Find returns null and reading RepeateTime throws;
                    // the catch then falls back to mode 242.
                    CheckMode(list.Find(var => var.MacroID == Convert.ToByte(SelectMacroIcon.Tag)).RepeateTime);
                }
                catch (Exception)
                {
                    CheckMode(242);
                    return;
                }
            }
        }
        public byte GetMacroIDByte()
        {
            // Needs a prior selection, since SelectMacroIcon can be null after Bind.
            return Convert.ToByte(SelectMacroIcon.Tag);
        }
        void bt_Left_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it bubbling to parent elements, while the release
            // still reaches Macro_MouseLeftButtonUp.
            e.Handled = true;
        }
        public void ClearIsEnable()
        {
            foreach (IconButton b in ListIcon)
            {
                // Re-enables every icon so only the one the caller disables afterward shows as
                // selected.
                if (!b.IsEnable) b.IsEnable = true;
            }
        }

        private void radMacro1_Checked(object sender, RoutedEventArgs e)
        {
            子界面.ShowCmd.IsSelectFunction = true;
        }
        public void CreateChecked()
        {
            radMacro1.IsChecked = false;
            radMacro2.IsChecked = false;
            radMacro3.IsChecked = false;
        }
        public void CheckMode(int Mode)
        {
            switch (Mode)
            {
                case 240://执行次数
                    radMacro1.IsChecked = true;
                    break;
                case 241://持续(按下时执行，松开时暂停)
                    radMacro3.IsChecked = true;
                    break;
                case 242://单次
                    radMacro2.IsChecked = true;
                    break;
                // Any other value, such as 0, checks the same radio as 242.
                default:
                    radMacro2.IsChecked = true;
                    break;
            }
        }
        /// <summary>
        /// 当前dll中的单次、持续、执行次数，换算到总协议中。
        /// </summary>
        /// <returns></returns>
        public byte GetMode()
        {
            // Stays 242 when no radio in show is checked.
            byte mode = 242;
            foreach (object o in show.Children)
            {
                if (o is RadioButton)
                {
                    RadioButton rtb = o as RadioButton;
                    if (rtb.IsChecked.GetValueOrDefault())
                    {
                        子界面.ShowCmd.IsSelectFunction = true;
                        // The radio's Tag is parsed as hexadecimal text, so a Tag of "F0" yields
                        // 240; the first checked radio wins.
                        mode = Convert.ToByte(Convert.ToInt16(rtb.Tag.ToString(), 16));
                        break;
                    }
                }
            }
            return mode;
        }
    }
}
