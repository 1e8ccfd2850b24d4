/*
 * A WPF user control that acts as a palette of Border swatches: a left press on a swatch is marked
 * handled in the preview phase, and the release raises ColorChanged so subscribers can react to
 * the chosen swatch.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace G95Driver.Control
{
    /// <summary>
    /// BaseColorControl.xaml 的交互逻辑
    /// </summary>
    public partial class BaseColorControl : UserControl
    {

        #region 改变
        /// <summary>
        /// The Border passed in, not this control, becomes the event sender, so handlers read the
        /// picked color from it.
        /// </summary>
        protected virtual void OnColorChanged(EventArgs e, Border sb)
        {
            if (ColorChanged != null)
            {
                ColorChanged(sb, e);
            }
        }

        public event EventHandler ColorChanged;
        #endregion

        #region 事件

        public BaseColorControl()
        {
            InitializeComponent();
        }

        private void Border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the tunnelling press handled keeps normal mouse-down handling from acting on
            // it, while the release still arrives.
            e.Handled = true;
        }

        private void Border_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            OnColorChanged(new EventArgs(), border);
        }
        #endregion
    }
}
