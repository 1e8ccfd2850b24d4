/*
 * A draggable prompt window closed by its OK button. Unlike UpdateFW, closing it triggers nothing
 * else.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace G95Driver.子界面
{
    /// <summary>
    /// 程序升级提示窗口
    /// </summary>
    public partial class UpdateTool : Window
    {
        public UpdateTool()
        {
            InitializeComponent();
        }

        private void btnOK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;  //阻止窗口拖动
            this.Close();
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, hence the check.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
