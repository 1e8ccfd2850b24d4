/*
 * Asks a yes/no question in a dialog with localized title and button texts. Each button answers on
 * the press itself by setting DialogResult, which closes the window and gives ShowDialog its
 * result.
 */
using System.Windows;
using System.Windows.Input;

namespace G95Driver.子界面
{
    /// <summary>
    /// A yes/no question: ShowDialog() is true for yes.
    /// </summary>
    public partial class ifMsg : Window
    {
        public ifMsg(string txts)
        {
            InitializeComponent();
            txt.Text = txts;
            txtTitle.Text = Cmd.MyXml.liCurrentLan[99];
            btnOK.Text = Cmd.MyXml.liCurrentLan[48];
            btnCancel.Text = Cmd.MyXml.liCurrentLan[49];
        }

        private void btnOK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            DialogResult = true;
        }

        private void btnCancel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            DialogResult = false;
        }

        private void Window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so the state is checked first.
            if (e.ButtonState == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
