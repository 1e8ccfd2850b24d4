/*
 * Runs the command panel: pressing one of two text headers switches the inner tab control to its
 * first or second page, and a driver entity is forwarded to the key-setting view for display.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace G95Driver.MainTab
{
    /// <summary>
    /// CmdMain.xaml 的交互逻辑
    /// </summary>
    public partial class CmdMain : UserControl
    {
        public Control.ShowImageButton Image;

        #region 界面功能

        public CmdMain()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Hands the entity straight to keyMain; nothing is stored in this control.
        /// </summary>
        public void MyMain_KeySetting_event(Cmd.DriverEntity en)
        {
            keyMain.KeyMainShow(en);
        }

        private void TextBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Index 0 is the first page of tabMain and index 1 the second, matching the two
            // headers.
            tabMain.SelectedIndex = 0;
        }

        private void TextBlock_PreviewMouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            tabMain.SelectedIndex = 1;
        } 
        #endregion
    }
}
