/*
 * A draggable settings window for the system pointer speed and the pointer precision flag. On load
 * it fills its labels. GetPoint then reads the active profile's stored values, copies the speed
 * into the in-memory profile, and finally shows the live system speed and acceleration flag. Save
 * applies the slider and checkbox to the system through SystemParametersInfo, updates the
 * in-memory profile and stores it with KBSQLManage. Default only resets the controls.
 */
using System;
using System.Windows;
using System.Windows.Input;
using G95Driver.Cmd;
namespace G95Driver.子界面
{
    /// <summary>
    /// MousePointerSetting.xaml 的交互逻辑
    /// </summary>
    public partial class MousePointerSetting : Window
    {
        public const int SPI_GETMOUSESPEED = 0x0070; //获取鼠标的速度
        public const int SPI_SETMOUSESPEED = 0x0071;//设置鼠标速度

        /// <summary>
        /// MousePoint follows the system speed (1–20), except that the slider shows 1 as 0:
        /// GetPoint maps 1 to 0, and Save maps 0 back to 1.
        /// </summary>
        public int MousePoint;
        public int MousePointaccuracy;
        public Cmd.DriverEntity myDriverEntity;


        public MousePointerSetting()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetLanAndImage();
            GetPoint();
            // GetPoint's last step sets MousePointaccuracy from the system acceleration flag, so
            // the checkbox reflects the live system setting, not the stored one.
            cheDaccuracy.IsChecked = MousePointaccuracy > 0;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }


        public void GetPoint()
        {
            MouseParameter parameter = KBSQLManage.FindMouseParameter(MainWindow.IsUsingProfileID);
            if (parameter != null)
            {
                this.slider1.Value = Convert.ToInt16(parameter.MouseMoveSpeed);
                this.MousePointaccuracy = Convert.ToInt16(parameter.MouseSpeedaccuracy);
            }
            else
            {
                this.slider1.Value = System.Windows.Forms.SystemInformation.MouseSpeed;
            }
            this.cheDaccuracy.IsChecked = MousePointaccuracy != 0;
            MousePoint = Convert.ToInt16(slider1.Value);
            MainWindow.MainProfileEntity.MouseParameterEntity.MouseMoveSpeed = MousePoint;

            // The live system speed replaces the stored value on the slider; the stored value was
            // already copied to the profile above.
            Common.FileIO.SystemParametersInfo(SPI_GETMOUSESPEED, 0, ref MousePoint, 0);
            if (MousePoint == 1)
            {
                MousePoint = 0;
            }
            slider1.Value = MousePoint;

            int[] param = new int[3];
            // Action 3 (SPI_GETMOUSE) fills three ints, two thresholds and the acceleration flag;
            // element 2 is the flag behind pointer precision.
            Common.FileIO.SystemParametersInfo(3, 0, param, 0);
            MousePointaccuracy = param[2];
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        public void SetMousePrecision(bool IsPoint)
        {
            int Isbool = IsPoint ? 1 : 0;
            int[] param = new int[3];
            // Action 4 (SPI_SETMOUSE) writes both thresholds as 0 and acceleration as 1 or 0,
            // turning pointer precision on or off.
            param[0] = 0;
            param[1] = 0;
            param[2] = Isbool;
            Common.FileIO.SystemParametersInfo(0x0004, 0, param, 0);

        }
        private void btnSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (slider1.Value == 0)
            {
                // 0 is not a valid system speed, so a slider at 0 is saved as 1.
                MousePoint = 1;
            }
            else
            {
                MousePoint = Convert.ToInt16(slider1.Value);
            }
            // The speed is passed by value for the set call, unlike the ref used to read it.
            Common.FileIO.SystemParametersInfo(SPI_SETMOUSESPEED, 0, MousePoint, 0);
            SetMousePrecision(cheDaccuracy.IsChecked.Value);
            MainWindow.MainProfileEntity.MouseParameterEntity.MouseMoveSpeed = MousePoint;
            // Stored as 1 when checked, 0 otherwise.
            MainWindow.MainProfileEntity.MouseParameterEntity.MouseSpeedaccuracy = (cheDaccuracy.IsChecked == false) ? 0 : 1;
            KBSQLManage.SaveDPIAndRP(MainWindow.MainProfileEntity.MouseParameterEntity, MainWindow.IsUsingProfileName, MainWindow.IsUsingProfileID);
            OutBuffClass.ShowMsg("设置成功。");
        }

        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnDefault_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnDefault_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // 10 is the Windows default speed; this only moves the controls, and nothing reaches
            // the system until Save.
            MousePoint = 10;
            slider1.Value = MousePoint;
            cheDaccuracy.IsChecked = false;
        }

        private void checkBox1_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void checkBox1_Unchecked(object sender, RoutedEventArgs e)
        {
        }



        public void SetLanAndImage()
        {
            smallIconButton1.Text = Cmd.MyXml.liCurrentLan[114];
            btnSave.Text = Cmd.MyXml.liCurrentLan[109];
            btnDefault.Text = Cmd.MyXml.liCurrentLan[113];
            cheDaccuracy.Content = Cmd.MyXml.liCurrentLan[115];
            btnSave.Text = Cmd.MyXml.liCurrentLan[109];
            btnDefault.Text = Cmd.MyXml.liCurrentLan[113];
        }
    }
}
