/*
 * A window with no code behaviour of its own: the constructor only loads its markup, and nothing
 * binds or saves data.
 */
using G95Driver.Control;
using G95Driver.Cmd;
using System.Windows;
using System.Windows.Controls;

namespace G95Driver.子界面
{
    /// <summary>
    /// MouseHeightSetting.xaml 的交互逻辑
    /// </summary>
    public partial class MouseHeightSetting : Window
    {
        public MouseHeightSetting()
        {
            InitializeComponent();
        }
    }
}
