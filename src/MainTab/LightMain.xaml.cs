/*
 * Code-behind for a lighting page that refreshes its lightMode1 control from the current profile
 * and switches between two tabs. The setting event and ShowData both call Bind and then
 * GetSevenColorInProfile on lightMode1. ShowMouseLightData calls Bind and then passes MainWindow's
 * static profile ID and light entity to KBSQLManage.UpdateLightData. The two image-button handlers
 * select tab 0 or 1 and change the tab background.
 */
using G95Driver.Cmd;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace G95Driver.MainTab
{
    /// <summary>
    /// LightMain.xaml 的交互逻辑
    /// </summary>
    public partial class LightMain : UserControl
    {
        public LightMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Refreshes lightMode1 in the same two steps as ShowData.
        /// </summary>
        public void MyMain_LightSetting_event(MouseProfileEntity _MainProfileEntity)
        {

            this.lightMode1.Bind();
            this.lightMode1.GetSevenColorInProfile();
        }

        /// <summary>
        /// 每次用户改变配置文件时，更新鼠标显示数据
        /// </summary>
        public void ShowData()
        {
            this.lightMode1.Bind();
            this.lightMode1.GetSevenColorInProfile();
        }

        public void ShowMouseLightData()
        {
            this.lightMode1.Bind();
            // Reads MainWindow's static IsUsingProfileID and MainProfileEntity, so both must be
            // set before this runs.
            G95Driver.Cmd.KBSQLManage.UpdateLightData(MainWindow.IsUsingProfileID, MainWindow.MainProfileEntity.Lightentity);
        }

        /// <summary>
        /// 点击“灯光设置”
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imageButton1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Tab 0 gets an opaque near-black background (ARGB 255, 18, 18, 18), while tab 1 gets
            // a transparent one.
            this.tabMain.Background = new SolidColorBrush(Color.FromArgb(255, 18, 18, 18));
            this.tabMain.SelectedIndex = 0;
        }

        private void imageButton2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.tabMain.Background = new SolidColorBrush(Colors.Transparent);
            // Index 1 is the Switch tab, shown over a transparent background.
            this.tabMain.SelectedIndex = 1;
        }
    }
}
