/*
 * Runs a dialog for the mouse wheel scroll amount. On creation it loads the lines-per-notch and
 * page-mode values from the stored profile; when there is none, it reads the current Windows
 * setting instead. The slider, text box and page check box edit those values. Saving writes them
 * to the shared profile entity, applies them system-wide through SystemParametersInfo, and stores
 * them with KBSQLManage. A one-second timer, restarted on each key in the text box, moves focus to
 * the slider and back after typing stops.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
namespace G95Driver.MainTab
{
    /// <summary>
    /// RollerSetting.xaml 的交互逻辑
    /// </summary>
    public partial class RollerSetting : Window
    {
        #region 参数
        public DispatcherTimer timer = new DispatcherTimer();
        public Cmd.DriverEntity myDriverEntity;
        public const int SPIF_TELLALL = 0x0003;		// 更改用户设置的所有窗口
        public const int SPI_GETWHEELSCROLLLINES = 104;	// 每个滚轮动作需要滚动的行数
        public const int SPI_SETWHEELSCROLLLINES = 105;	// 设置每个滚轮动作需要滚动的行数

        /// <summary>
        /// Lines per wheel notch; it starts at 3 until ScrollLoad replaces it from the profile or
        /// the system.
        /// </summary>
        public int WheelSpeed = 3;
        /// <summary>
        /// Nonzero means page scrolling was stored for the profile; it stays 0 when only the system
        /// setting was read.
        /// </summary>
        public int WheelPage = 0;
        #endregion
        public RollerSetting(G95Driver.Cmd.DriverEntity _myDriverEntity)
        {
            InitializeComponent();
            myDriverEntity = _myDriverEntity;
            // ScrollLoad must run first because sliderInitValue clamps and displays the values it
            // loads.
            ScrollLoad();
            sliderInitValue();
        }

        #region 界面功能
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        #region 滚轮
        public void ScrollLoad()
        {
            // When this returns null, the live system value is used instead, and WheelPage stays
            // 0.
            MouseParameter parameter = Cmd.KBSQLManage.FindMouseParameter(MainWindow.IsUsingProfileID);
            if (parameter != null)
            {
                WheelSpeed = Convert.ToInt16(parameter.Roller);
                WheelPage = Convert.ToInt16(parameter.RollerPage);
            }
            else
            {
                // The GET call writes the current system line count into WheelSpeed through the
                // ref argument.
                Common.FileIO.SystemParametersInfo(SPI_GETWHEELSCROLLLINES, 0, ref WheelSpeed, 0);
            }
            // The shared profile entity mirrors the loaded value even if the dialog is closed
            // without saving.
            MainWindow.MainProfileEntity.MouseParameterEntity.Roller = WheelSpeed;
            timer.Interval = TimeSpan.FromMilliseconds(1000);
            // The handler is attached once per window because ScrollLoad runs only from the
            // constructor; a second call would attach it twice.
            timer.Tick += new EventHandler(timer_Tick);
        }
        public void sliderInitValue()
        {
            // Keeps the slider in range: 150 becomes 100, while a negative value such as -5
            // becomes the default 3.
            if (WheelSpeed > 100)
            {
                WheelSpeed = 100;
            }
            if (WheelSpeed < 0)
            {
                WheelSpeed = 3;
            }
            chePage.IsChecked = WheelPage != 0;
            slider1.Value = WheelSpeed;
        }

        private void btnSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The new thread only marshals back through Dispatcher.Invoke, so the whole save runs
            // on the UI thread, where the controls can be read.
            new System.Threading.Thread(ApplyWheel).Start();
        }
        //应用滚轮设置
        public void ApplyWheel()
        {
            this.Dispatcher.Invoke(new Action(delegate
            {
                int scrollLines;
                if (chePage.IsChecked == true)
                {
                    // Windows treats -1, read as unsigned, as page scrolling for
                    // SPI_SETWHEELSCROLLLINES, so one notch moves a whole page.
                    scrollLines = -1;
                }
                else
                {
                    scrollLines = Convert.ToInt16(slider1.Value);
                }
                // The slider value is kept even in page mode, so the line count survives in
                // Roller. Convert.ToInt16 rounds, so 3.6 becomes 4.
                WheelSpeed = Convert.ToInt16(slider1.Value);
                MainWindow.MainProfileEntity.MouseParameterEntity.Roller = WheelSpeed;
                MainWindow.MainProfileEntity.MouseParameterEntity.RollerPage = chePage.IsChecked == false ? 0 : 1;
                // SPIF_TELLALL (0x0003) combines writing the setting to the user profile and
                // broadcasting the change to windows.
                Common.FileIO.SystemParametersInfo(SPI_SETWHEELSCROLLLINES, scrollLines, ref scrollLines, SPIF_TELLALL);
                Common.FileIO.SystemParametersInfo(SPI_SETWHEELSCROLLLINES, scrollLines, 0, SPIF_TELLALL);
                // Persists the new roller values under the active profile's name and id.
                Cmd.KBSQLManage.SaveDPIAndRP(MainWindow.MainProfileEntity.MouseParameterEntity, MainWindow.IsUsingProfileName, MainWindow.IsUsingProfileID);
                Cmd.OutBuffClass.ShowMsg("设置成功。");
            }));
        }
        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void txtWheel_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                
                // Moving focus to the slider and back makes the text box lose and regain focus, so
                // anything that reacts to that focus change runs at once.
                slider1.Focus();
                txtWheel.Focus();
                return;
            }
            else
            {
                // Restarting the timer delays the focus change until one second after the last
                // key.
                timer.Stop();
                timer.Start();
            }
        }

        //限制textbox只能输入数字
        private void tb_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"[^0-9]+");
            // Any text that contains a non-digit is marked handled and so never reaches the text
            // box.
            e.Handled = regex.IsMatch(e.Text);
        }
        public void timer_Tick(object sender, EventArgs e)
        {
            slider1.Focus();
            txtWheel.Focus();
            // Stopping the timer makes each pause in typing produce a single tick.
            timer.Stop();

        }

        private void chePage_Checked(object sender, RoutedEventArgs e)
        {
            // In page mode the line count does not apply, so both of its editors are disabled.
            slider1.IsEnabled = false;
            txtWheel.IsEnabled = false;

        }

        private void chePage_Unchecked(object sender, RoutedEventArgs e)
        {

            slider1.IsEnabled = true;
            txtWheel.IsEnabled = true;
        }
        #endregion
        #endregion

        private void btnDefault_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.slider1.Value = 3;
            this.chePage.IsChecked = false;
            // The text box is set directly so it shows the default 3 at once.
            this.txtWheel.Text = this.slider1.Value.ToString();
        }

        public void SetLanAndImage()
        {
            smallIconButton1.Text = G95Driver.Cmd.MyXml.liCurrentLan[111];
            btnSave.Text = G95Driver.Cmd.MyXml.liCurrentLan[109];
            btnDefault.Text = G95Driver.Cmd.MyXml.liCurrentLan[113];
            chePage.Content = G95Driver.Cmd.MyXml.liCurrentLan[112];
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // Labels are applied once the window has loaded, using the current language list.
            SetLanAndImage();
        }
    }
}
