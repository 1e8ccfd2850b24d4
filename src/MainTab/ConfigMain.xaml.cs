/*
 * Code-behind for a user control whose constructor only loads its XAML layout, with no other
 * logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace G95Driver.MainTab
{
    /// <summary>
    /// ConfigMain.xaml 的交互逻辑
    /// </summary>
    public partial class ConfigMain : UserControl
    {
        public ConfigMain()
        {
            InitializeComponent();
        }
    }
}
