/*
 * Shows the given text in a modal message box with a localized title and OK label; the OK handler
 * closes it with DialogResult true, and pressing anywhere on the window drags it.
 */
using System.Windows;
using System.Windows.Input;

namespace G95Driver
{
    /// <summary>
    /// Msg.xaml 的交互逻辑
    /// </summary>
    public partial class Msg : Window
    {
        public delegate void MainHidd();
        public Msg(string txts)
        {
            InitializeComponent();
            txt.Text = txts;
            this.txtTitle.Text = Cmd.MyXml.liCurrentLan[99];
            btnOK.Text = Cmd.MyXml.liCurrentLan[134];
        }

        private void btnOK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            this.DialogResult = true;
            this.Close();
        }

        private void Window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is down, so the state is checked before
            // calling it.
            if (e.ButtonState == MouseButtonState.Pressed)
                this.DragMove();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
