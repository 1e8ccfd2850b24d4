/*
 * A small popup placed relative to a given screen point that closes when the mouse leaves it, but
 * only after a one-shot delay has passed. Clicking its setting button opens a modal ShowCmd dialog
 * that it owns. A thread-pool timer hands off to the UI thread to set IsExit, and the leave
 * handler checks that flag and whether the dialog is still visible.
 */
using G95Driver.子界面;
using BrivoLor;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace G95Driver.Control
{
    /// <summary>
    /// ShowImageButton.xaml 的交互逻辑
    /// </summary>
    public partial class ShowImageButton : Window
    {
        private ShowCmd Cmd;
        private System.Threading.Timer timer;
        private bool IsExit = false;
        public ShowImageButton(Double x, Double y)
        {
            InitializeComponent();
            timer = new System.Threading.Timer(new System.Threading.TimerCallback(MyDelegate));
            // The first tick comes after 1500 ms, and MyEventFunc disposes the timer on that tick,
            // so the 4000 ms period does not come into play.
            timer.Change(1500, 4000);
            this.Top = y - 40;
            this.Left = x - 150;
        }

        private delegate void UpdateTimer();//声明一个委托

        //委托需要绑定的方法
        private void MyDelegate(object state)
        {
            this.Dispatcher.BeginInvoke(new UpdateTimer(MyEventFunc));
        }

        private void MyEventFunc()
        {
            IsExit = true;
            timer.Dispose();
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.IsExit)
            {
                if (this.Cmd != null && !this.Cmd.IsVisible)
                {
                    this.Close();
                }
                else if (this.Cmd == null)
                    this.Close();
            }
            ((MainWindow)this.Owner).Activate();
        }

        private void btnSetting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            this.Cmd = new ShowCmd();
            this.Cmd.Owner = this;
            this.Cmd.ShowDialog();
        }
    }
}
