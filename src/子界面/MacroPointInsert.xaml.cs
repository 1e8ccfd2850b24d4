/*
 * A draggable dialog that collects a macro point: X and Y coordinates plus a delay. Preview
 * handlers filter typed characters and clamp values on key release, the delay to 1–65535 and the
 * coordinate box to -9999–9999. The OK handler checks the boxes, parses them into the public
 * result fields, builds PointText and sets DialogResult to true; any failed check leaves the
 * dialog open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using G95Driver.Cmd;
namespace G95Driver.子界面
{
    /// <summary>
    /// MacroPointInsert.xaml 的交互逻辑
    /// </summary>
    public partial class MacroPointInsert : Window
    {
        private KeyboardHookLib _keyboardHook = null;
        /// <summary>
        /// Set only by a successful OK; until then they stay 0 and PointText stays empty.
        /// </summary>
        public int mPointX;
        public int mPointY;
        public int mDelay;
        public string PointText = string.Empty;
        public MacroPointInsert()
        {
            InitializeComponent();
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
          
        }
        /// <summary>
        /// Hook callback that never intercepts a key: handle is always false.
        /// </summary>
        public void OnKeyPress(KeyboardHookLib.HookStruct hookStruct, out bool handle,
            KeyboardHookLib.KeyAction MyKey)
        {
            handle = false; //是否拦截
        }

        private void txtDelay_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

            if (e.Text.Length > 0)
            {
                System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^0-9]+");
                // Input containing any non-digit character is cancelled whole; digits pass.
                e.Handled = re.IsMatch(e.Text);
            }
        }

        private void txtDelay_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (txtDelay.Text.Length > 0)
            {
                // On each key release "70000" becomes "65535", "0" becomes "1", and an emptied box
                // is refilled with "1".
                if (Convert.ToInt32(txtDelay.Text) > 65535)
                    txtDelay.Text = "65535";
                if (Convert.ToInt32(txtDelay.Text) < 1)
                    txtDelay.Text = "1";
            }
            else
            {
                txtDelay.Text = "1";
            }
            txtDelay.SelectionStart = txtDelay.Text.Length;
        }

        private void txtKey_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

            TextBox txt = sender as TextBox;
            if (e.Text.Length > 0)
            {
                System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^-0-9]+");
                e.Handled = re.IsMatch(e.Text);
            }
            // 如果已有- 则不再接受-输入
            if (e.Text == "-")
            {
                // 如果输入框已有文本
                if (txt.Text.Length > 0)
                {
                    // Any existing text blocks "-", so a minus can only start an empty box: with
                    // "12" present, typing "-" is dropped.
                    e.Handled = true;
                }

                // 如果已选中文本 则接受输入
                if (txt.SelectionLength > 0)
                {
                    // A selection will be replaced by the typed character, so "-" is accepted
                    // then.
                    e.Handled = false;
                }
            }
        }
        //ok按钮状态
        private void btnOK_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The origin (0,0) is refused, and like the empty or lone "-" checks below, it
                // leaves the dialog open with no result.
                if (PointX.Text == "0" && PointY.Text == "0")
                {
                    return;
                }
                if (PointX.Text == "" || PointX.Text == "-")
                    return;
                if (PointY.Text == "" || PointY.Text == "-")
                    return;
                if (txtDelay.Text == "" || txtDelay.Text == "-")
                    return;
                mPointX = Convert.ToInt32(PointX.Text);
                mPointY = Convert.ToInt32(PointY.Text);
                mDelay = Convert.ToInt32(txtDelay.Text);
                // For X=10 and Y=-5 this yields "坐标 , X:10 , Y:-5".
                PointText = "坐标 , X:" + mPointX + " , Y:" + mPointY ;
                this.DialogResult = true;
            }
            catch (Exception)
            {
                // Text that cannot be parsed keeps the dialog open with no result, like the
                // checks above.
                return;
            }
            this.Close();
        }

        private void btnCancel_PreviewMouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void btnOK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the tunneling press also marks the bubbling MouseLeftButtonDown handled, so
            // Window_MouseLeftButtonDown does not start DragMove from the OK button; OK acts on
            // release instead.
            e.Handled = true;
        }

        private void PointY_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            TextBox txt = sender as TextBox;
            try
            {
                if (txt.Text.Length > 0)
                {
                    // "12000" becomes "9999" and "-12000" becomes "-9999"; an emptied box becomes
                    // "1".
                    if (Convert.ToInt32(txt.Text) > 9999)
                        txt.Text = "9999";
                    if (Convert.ToInt32(txt.Text) < -9999)
                        txt.Text = "-9999";
                }
                else
                {
                    txt.Text = "1";
                }
            }
            catch (Exception)
            {
                // Unparsable text such as a lone "-" is left as typed; the loop only sets
                // e.Handled to false when a hyphen follows the first character.
                if (txt.Text.Length > 0)
                {
                    char[] chs = txt.Text.ToCharArray();
                    for (int i = 1; i < chs.Length; i++)
                    {
                        if (chs[i] == '-')
                        {
                            e.Handled = false;
                        }
                    }
                }
            }
            txt.SelectionStart = txt.Text.Length;
        }

    }

 
}
