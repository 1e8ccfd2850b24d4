using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using G95Driver.Cmd;

namespace G95Driver.子界面
{
    /// <summary>
    /// The Windows double-click time: set with the slider, tried on the test area, applied and
    /// stored by Save.
    /// </summary>
    public partial class DoubleClickSetting : Window
    {
        private readonly DriverEntity MyDriverEntity;
        private DateTime lastClick = DateTime.MinValue;

        public DoubleClickSetting(DriverEntity driverEntity)
        {
            InitializeComponent();
            MyDriverEntity = driverEntity;
            int ms = MainWindow.MainProfileEntity.MouseParameterEntity.DoubleClick;
            // A stored time of zero or less counts as unset, so the slider starts at the current
            // Windows double-click time.
            slider1.Value = ms > 0 ? ms : System.Windows.Forms.SystemInformation.DoubleClickTime;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            smallIconButton1.Text = MyXml.liCurrentLan[116];
            btnSave.Text = MyXml.liCurrentLan[109];
            btnDefault.Text = MyXml.liCurrentLan[113];
        }

        /// <summary>
        /// Two clicks within the slider's time count as a double click and flip the area's colour.
        /// </summary>
        private void testArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            DateTime now = DateTime.Now;
            // lastClick starts at DateTime.MinValue, so the first click can never be the second
            // half of a pair.
            if ((now - lastClick).TotalMilliseconds <= slider1.Value)
            {
                testArea.Background = testArea.Background == Brushes.LightGreen ? Brushes.WhiteSmoke : Brushes.LightGreen;
                // After a pair, the next click starts a new pair, so three quick clicks flip the
                // colour once, not twice.
                now = DateTime.MinValue;
            }
            lastClick = now;
        }

        private void btnDefault_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            slider1.Value = 500;
        }

        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The press is swallowed so it does not reach the window's DragMove, and the release
            // still comes to the button.
            e.Handled = true;
        }

        private void btnSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Convert.ToInt32 rounds a double to the nearest integer, with halves going to the
            // even one: 500.5 gives 500.
            int ms = Convert.ToInt32(slider1.Value);
            // Applies the time to the system first, then to the profile, the driver entity when
            // one was given, and the database.
            OutBuffClass.DoubleClickSetting(ms);
            MainWindow.MainProfileEntity.MouseParameterEntity.DoubleClick = ms;
            if (MyDriverEntity != null) MyDriverEntity.DoubleClick = ms;
            KBSQLManage.SaveDPIAndRP(MainWindow.MainProfileEntity.MouseParameterEntity, MainWindow.IsUsingProfileName, MainWindow.IsUsingProfileID);
            OutBuffClass.ShowMsg("设置成功。");
        }

        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
