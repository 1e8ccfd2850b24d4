/*
 * Shows a small prompt window whose title and message come from the current language list. It
 * closes on its own four seconds after loading, or at once when the OK button is pressed. Pressing
 * the left mouse button on the window starts a drag.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Threading;
using System.ComponentModel.Design;
using G95Driver.Cmd;
using Microsoft.Win32;
using System.Windows.Media.Animation;

namespace G95Driver.子界面
{
    /// <summary>
    /// 默认设置提示窗口，显示后自动关闭
    /// </summary>
    public partial class SetDefaultTipsFrom :Window
    {
        public SetDefaultTipsFrom()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Created with the window but only started in Window_Loaded, so the countdown begins after
        /// loading.
        /// </summary>
        public DispatcherTimer timer = new DispatcherTimer();

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Texts are set before canvas1 is made visible, so the content appears already
            // localized.
            SetLanAndImage();
            this.timer.Interval = TimeSpan.FromMilliseconds(4000);
            this.timer.Tick += new EventHandler(timer_Tick);
            this.timer.Start();
            this.canvas1.Visibility = Visibility.Visible;
        }
        public void timer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps the timer from ticking again once the window is closed.
            this.timer.Stop();//关闭定时器;
            this.Close();
        }

        private void btnOK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it routing further before the window closes.
            e.Handled = true;
            this.Close();
        }

        private void Window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, hence this check.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void btnOK_PreviewMouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {

        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
           
        }

        public void SetLanAndImage()
        {
            // The list must hold at least 151 entries for indexes 99 and 150.
            this.txtTitle.Text = MyXml.liCurrentLan[99];
            this.txt.Text = MyXml.liCurrentLan[150];
        }

      
    }
}
