/*
 * Runs the advanced-settings panel of large icon buttons. Hovering a button fills three tip text
 * blocks from the current language list, and leaving clears them. Releasing the left button opens
 * the matching settings window as a modal dialog over the main window. The buttons are told apart
 * only by their numeric Tag, so the tip switch and the click switch must agree on the numbers 1 to
 * 6. SetLanAndImage relabels the buttons with the same language indexes that the tips use as
 * titles.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace G95Driver.MainTab
{
    /// <summary>
    /// AdvancedMain.xaml 的交互逻辑
    /// </summary>
    public partial class AdvancedMain : UserControl
    {
        /// <summary>
        /// Driver state passed to the wheel and double-click dialogs when they open.
        /// </summary>
        public Cmd.DriverEntity MyDriverEntity = new Cmd.DriverEntity();
        public G95Driver.子界面.DPISetting dpiFrom;
        /// <summary>
        /// Set by the click handler to the most recently opened DPISettingA window; every click
        /// creates a new one.
        /// </summary>
        public G95Driver.子界面.DPISettingA dpiFromA;
        /// <summary>
        /// Likewise the most recently opened RPSetting window.
        /// </summary>
        public G95Driver.子界面.RPSetting rp;
        #region 界面功能
        public AdvancedMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears the header, title and detail, so no tip stays on screen after the pointer leaves
        /// a button.
        /// </summary>
        private void BigIconButton_MouseLeave(object sender, MouseEventArgs e)
        {
            TxtTips.Text = string.Empty;
            TypeName.Text = string.Empty;
            DetailTxt.Text = string.Empty;
        }

        private void BigIconButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Control.BigIconButton  btn = sender as Control.BigIconButton;
            // Index 99 is the tip header. Each case pairs a title index with a detail index, and
            // the title indexes match the button labels in SetLanAndImage.
            TxtTips.Text = Cmd.MyXml.liCurrentLan[99] + ":";
            // Convert.ToInt16 turns a null Tag into 0, which matches no case. Such a button, or
            // one tagged outside 1 to 6, shows only the header and keeps the previous title and
            // detail.
            switch (Convert.ToInt16(btn.Tag))
            {
                case 1:
                    TypeName.Text = Cmd.MyXml.liCurrentLan[107];
                    DetailTxt.Text = Cmd.MyXml.liCurrentLan[143];
                    break;
                case 2:
                    TypeName.Text = Cmd.MyXml.liCurrentLan[110];
                    DetailTxt.Text = Cmd.MyXml.liCurrentLan[142];
                    break;
                case 3:
                    TypeName.Text = Cmd.MyXml.liCurrentLan[111];
                    DetailTxt.Text = Cmd.MyXml.liCurrentLan[141];
                    break;
                case 4:
                    TypeName.Text = Cmd.MyXml.liCurrentLan[114];
                    DetailTxt.Text = Cmd.MyXml.liCurrentLan[137];
                    break;
                case 5:
                    TypeName.Text = Cmd.MyXml.liCurrentLan[116];
                    DetailTxt.Text = Cmd.MyXml.liCurrentLan[138];
                    break;
                case 6:
                    // These two texts are not taken from the language list, so they stay the same
                    // whatever language is chosen.
                    TypeName.Text = "直线修正";
                    DetailTxt.Text = "鼠标水平画一条直线有点点折线的话会自动处理成一条直线";
                    break;
            }
        }

        private void BigIconButton_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            // ShowDialog does not return until the window closes, and the main window stays
            // disabled meanwhile. A Tag outside 1 to 6 reaches default and opens nothing.
            switch (Convert.ToInt16((sender as Control.BigIconButton).Tag))
            {
                case 1:
                    dpiFromA = new G95Driver.子界面.DPISettingA();
                    // Bind runs before the window is shown, so whatever it loads is in place at
                    // first display.
                    dpiFromA.Bind();
                    dpiFromA.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // Owner must be set for CenterOwner to place the dialog over the main window.
                    dpiFromA.Owner = Application.Current.MainWindow;
                    dpiFromA.ShowDialog();
                    break;
                case 2:
                    rp = new G95Driver.子界面.RPSetting();
                    rp.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    rp.Owner = Application.Current.MainWindow;
                    rp.ShowDialog();
                    break;
                case 3:
                    // The wheel dialog loads its values in its constructor, so each click shows
                    // the profile's current setting.
                    RollerSetting rs = new RollerSetting(MyDriverEntity);
                    rs.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    rs.Owner = Application.Current.MainWindow;
                    rs.ShowDialog();
                    break;
                case 4:
                    G95Driver.子界面.MousePointerSetting mp = new G95Driver.子界面.MousePointerSetting();
                    mp.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    mp.Owner = Application.Current.MainWindow;
                    mp.ShowDialog();
                    break;
                case 5:
                    G95Driver.子界面.DoubleClickSetting dlc = new G95Driver.子界面.DoubleClickSetting(MyDriverEntity);
                    dlc.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    dlc.Owner = Application.Current.MainWindow;
                    dlc.ShowDialog();
                    break;
                case 6:
                    G95Driver.子界面.MouseJduSetting mjd = new G95Driver.子界面.MouseJduSetting();
                    mjd.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    mjd.Owner = Application.Current.MainWindow;
                    mjd.ShowDialog();
                    break;
                default:
                    break;
            }
            return;
        }

        private void BigIconButton_MouseLeftButtonDown_4(object sender, MouseButtonEventArgs e)
        {
            // Marks the press as handled so it does not bubble to ancestor handlers; only the
            // release opens a window.
            e.Handled = true;
        }
        #endregion

        /// <summary>
        /// Uses the same indexes as the tip titles for Tags 1 to 5; the Tag 6 button gets no label
        /// here.
        /// </summary>
        public void SetLanAndImage()
        {
            BtnDPI.Text = Cmd.MyXml.liCurrentLan[107];
            btnRP.Text = Cmd.MyXml.liCurrentLan[110];
            BtnWheel.Text = Cmd.MyXml.liCurrentLan[111];
            BtnPoint.Text = Cmd.MyXml.liCurrentLan[114];
            BtnDoubleClick.Text = Cmd.MyXml.liCurrentLan[116];
        }

    }
}
