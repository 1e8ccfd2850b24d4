/*
 * Presents a set of IconButtons as a single-choice picker: the chosen button is shown disabled and
 * its numeric Tag is stored in the shared ShowCmd.FunctionID. The constructor fills ListIcon,
 * which Bind, the left-release handler and ClearIsEnable all walk. Bind displays a stored id, a
 * release records a new one, and SetLanAndImage relabels some buttons.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using G95Driver.子界面;
using SYRONOR;

namespace G95Driver.CmdTab
{
    // “ComputerSetting.xaml”
    public partial class ComputerSetting : UserControl
    {
        /// <summary>
        /// Only buttons in this list are searched and re-enabled; with duplicate Tags, Find returns
        /// the one added earliest.
        /// </summary>
        public System.Collections.Generic.List<SYRONOR.IconButton> ListIcon = new System.Collections.Generic.List<SYRONOR.IconButton>();
        public ComputerSetting()
        {
            this.InitializeComponent();
            this.ListIcon.Add(btnMycomputer);
            this.ListIcon.Add(btnclrl);
            this.ListIcon.Add(btnStar);
            this.ListIcon.Add(btnLockScreen);
            this.ListIcon.Add(btnAction);
            this.ListIcon.Add(btnLink);
            this.ListIcon.Add(btnShare);
            this.ListIcon.Add(btnSwitch);
            this.ListIcon.Add(btnClose);
            this.ListIcon.Add(btnRun);
            this.ListIcon.Add(btnLeftLock);
            this.ListIcon.Add(btndouble3);
            this.ListIcon.Add(btndouble5);
        }

        /// <summary>
        /// Shows the stored function as chosen. A disabled button marks the current choice, and
        /// clearing first keeps at most one marked. An id that matches no Tag leaves every button
        /// enabled, but FunctionID is still stored.
        /// </summary>
        public void Bind(int functionid)
        {
            ShowCmd.FunctionID = functionid;
            this.ClearIsEnable();
            // Every Tag must be a numeric string within Int16 range or the search throws; for
            // example Bind(7) disables the button tagged "7".
            IconButton Mtype = this.ListIcon.Find((IconButton var) => System.Convert.ToInt16(var.Tag.ToString()) == ShowCmd.FunctionID);
            if(Mtype != null)
            {
                Mtype.IsEnable = false;
            }
        }
        private void bt_Left_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This is set even when the sender is not an IconButton; then every button ends up
            // enabled and FunctionID keeps its old value.
            ShowCmd.IsSelectFunction = true;
            this.ClearIsEnable();
            IconButton Mtemp = sender as IconButton;
            if(Mtemp != null) 
            {
                Mtemp.IsEnable = false;
                ShowCmd.FunctionID = System.Convert.ToInt32(Mtemp.Tag);
            }
        }
        private void bt_Left_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it bubbling to parent handlers; the release still
            // arrives and makes the choice.
            e.Handled = true;
        }
        public void ClearIsEnable()
        {
            foreach (IconButton Mitem in this.ListIcon)
            {
                if(!Mitem.IsEnable)Mitem.IsEnable = true;
            }
        }

        public void SetLanAndImage()
        {
            // Entries 32 to 37 of the language list must exist; only six of the thirteen buttons
            // are relabelled.
            this.btnMycomputer.Text = G95Driver.Cmd.MyXml.liCurrentLan[32];
            this.btnclrl.Text = G95Driver.Cmd.MyXml.liCurrentLan[33];
            this.btnLink.Text = G95Driver.Cmd.MyXml.liCurrentLan[34];
            this.btnStar.Text = G95Driver.Cmd.MyXml.liCurrentLan[35];
            this.btnLockScreen.Text = G95Driver.Cmd.MyXml.liCurrentLan[36];
            this.btnAction.Text = G95Driver.Cmd.MyXml.liCurrentLan[37];
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
