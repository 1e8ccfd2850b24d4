using System.Windows.Controls;

namespace G95Driver.子界面
{
    /// <summary>
    /// LightSwitch.xaml 的交互逻辑
    /// </summary>
    public partial class LightSwitch : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LightSwitch" /> class.
        /// </summary>
        public LightSwitch()
        {
            // Only loads the XAML. The panel holds an empty grid and has no handlers.
            this.InitializeComponent();
        }
    }
}
