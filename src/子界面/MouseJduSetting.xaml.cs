/*
 * Toggles the angle-snap setting of the shared mouse profile. The constructor binds the stored
 * value to the open and close buttons. Save writes the value back as 1 or 0, stores it through
 * KBSQLManage, calls SendingDataClass.SetReportRate and shows a message without closing the
 * window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using G95Driver.Cmd;

namespace G95Driver.子界面
{
    /// <summary>
    /// MouseJduSetting.xaml 的交互逻辑
    /// </summary>
    public partial class MouseJduSetting : Window
    {
        public MouseJduSetting()
        {
            InitializeComponent();
            this.Bind(MainWindow.MainProfileEntity.MouseParameterEntity.AngleSnap);
        }
        //绑定数据
        public void Bind(int check)
        {
            // Both buttons are cleared first so that only the value's button ends up checked; a
            // value other than 0 or 1 leaves both unchecked.
            this.btnopen.IsChecked = false;
            this.btnclose.IsChecked = false;
            switch (check)
            {
                case 0:
                    this.btnclose.IsChecked = true;
                    break;
                case 1:
                    this.btnopen.IsChecked = true;
                    break;
                default:
                    break;
            }
        }
        public int TempJdu;
        public DriverEntity myDriverEntity;


        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A checked open button stores 1; anything else stores 0.
            MainWindow.MainProfileEntity.MouseParameterEntity.AngleSnap = (bool)this.btnopen.IsChecked ? 1 : 0;
            KBSQLManage.SaveDPIAndRP(MainWindow.MainProfileEntity.MouseParameterEntity, MainWindow.IsUsingProfileName, MainWindow.IsUsingProfileID);
            SendingDataClass.SetReportRate();
            OutBuffClass.ShowMsg("设置成功。");
        }

        private void btnDefault_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only selects the close button; nothing is stored until Save is pressed.
            this.btnclose.IsChecked = true;
        }
    }
}
