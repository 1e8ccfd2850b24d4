/*
 * A draggable prompt window whose OK button closes it. Closing it by any route calls the main
 * window's ExitDriverEvent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using G95Driver;

namespace G95Driver.子界面
{
    /// <summary>
    /// 固件升级提示窗口
    /// </summary>
    public partial class UpdateFW : Window
    {
        public UpdateFW()
        {
            InitializeComponent();
        }

        private void btnOK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the preview event keeps the window's own left-button handler from starting
            // a drag, so the click only closes.
            e.Handled = true;  //阻止窗口拖动
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            MainWindow window = (MainWindow)Application.Current.MainWindow;
            window.ExitDriverEvent();
        }
    }
}
