using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using G95Driver.Cmd;

namespace G95Driver.子界面
{
    /// <summary>
    /// Renames a macro. An empty name, or one another macro in the list has, is refused.
    /// </summary>
    public partial class MacroNameEdit : Window
    {
        public string NewMacroName;
        private readonly string oldName;
        private readonly ListBox macroNameList;

        public MacroNameEdit(string macroName, ListBox macroNameList)
        {
            InitializeComponent();
            oldName = macroName;
            this.macroNameList = macroNameList;
            txtName.Text = macroName;
            btnOK.Text = MyXml.liCurrentLan[48];
            btnCancel.Text = MyXml.liCurrentLan[49];
            txtName.SelectAll();
            txtName.Focus();
        }

        private void btnOK_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            string name = txtName.Text.Trim();
            if (name.Length == 0)
            {
                OutBuffClass.ShowMsg("名称不能为空。");
                return;
            }
            if (name != oldName && macroNameList.Items.OfType<Macro>().Any(m => m.MacroName == name))
            {
                OutBuffClass.ShowMsg("该名称已存在。");
                return;
            }
            NewMacroName = name;
            DialogResult = true;
        }

        /// <summary>
        /// OK and Cancel swallow the press, so it does not reach the window's DragMove and
        /// the release still comes to them.
        /// </summary>
        private void btnOK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnCancel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            DialogResult = false;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
