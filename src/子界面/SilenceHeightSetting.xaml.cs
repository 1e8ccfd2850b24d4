/*
 * A draggable dialog window whose close button just closes it and whose save button closes it with
 * DialogResult true. Each button marks its press as handled, so the press does not start a drag,
 * and does its work on release.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace G95Driver.子界面
{
    /// <summary>
    /// SilenceHeightSetting.xaml 的交互逻辑
    /// </summary>
    public partial class SilenceHeightSetting : Window
    {
        public SilenceHeightSetting()
        {
            InitializeComponent();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }



        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Setting DialogResult makes ShowDialog return true; this works only when the window
            // was opened with ShowDialog.
            this.DialogResult = true;
            Close();
        }

    }
}
