/*
 * A WPF user control that wraps a selector named list and re-raises its SelectionChanged as
 * SelectChanged, with this control as sender and empty arguments, so subscribers get no selection
 * details from the event itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace G95Driver.Control
{
    /// <summary>
    /// ComBoxEx.xaml 的交互逻辑
    /// </summary>
    public partial class ComBoxEx : UserControl
    {
        #region Event
        /// <summary>
        /// 选择改变事件
        /// </summary>
        public event EventHandler SelectChanged;
        #endregion

        #region 构造函数
        public ComBoxEx()
        {
            InitializeComponent();
        }
        #endregion

        #region 受保护的

        protected virtual void OnSelectChanged(EventArgs e)
        {
            if (SelectChanged != null)
            {
                // Nothing is raised when no handler is attached.
                SelectChanged(this, e);
            }
        }

        private void list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            OnSelectChanged(EventArgs.Empty);
        }
        #endregion


    }
}
