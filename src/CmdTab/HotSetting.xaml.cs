/*
 * Acts as a single-choice picker over fifteen IconButtons whose numeric Tags are the selectable
 * ids. Bind, the left-release handler and ClearIsEnable walk ListIcon so that one button is shown
 * disabled, and the id goes into ShowCmd.FunctionID, which the other panels also write.
 * SetLanAndImage relabels ten of the buttons from the current language list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using G95Driver.子界面;
using SYRONOR;


namespace G95Driver.CmdTab
{
    // “HotSetting.xaml”
    public partial class HotSetting : UserControl
    {
        public System.Collections.Generic.List<SYRONOR.IconButton> ListIcon = new System.Collections.Generic.List<SYRONOR.IconButton>();
        public HotSetting()
        {
            // This must come before the Adds, because the named button fields are assigned while
            // the XAML loads.
            this.InitializeComponent();
            ListIcon.Clear();
            this.ListIcon.Add(this.bt_cut);
            this.ListIcon.Add(this.bt_copy);
            this.ListIcon.Add(this.bt_paste);
            this.ListIcon.Add(this.bt_cancel);
            this.ListIcon.Add(this.bt_WindowMin);
            this.ListIcon.Add(this.bt_WindowMax);
            this.ListIcon.Add(this.bt_ZoomIn);
            this.ListIcon.Add(this.bt_ZoomOut);
            this.ListIcon.Add(this.bt_ZoomDefault);
            this.ListIcon.Add(this.bt_Redo);
            this.ListIcon.Add(this.bt_Del);
            this.ListIcon.Add(this.bt_All);
            this.ListIcon.Add(this.bt_Create);
            this.ListIcon.Add(this.bt_Print);
            this.ListIcon.Add(this.bt_Save);
        }

        /// <summary>
        /// Writes the same ShowCmd.FunctionID as the other panels, so the last Bind or click on
        /// any panel wins. An unknown id leaves all buttons enabled.
        /// </summary>
        public void Bind(int functionid)
        {
            ShowCmd.FunctionID = functionid;
            this.ClearIsEnable();
            // Tags are parsed through ToString as Int16, so a null, non-numeric or out-of-range
            // Tag makes Bind throw; the first matching button in list order is marked.
            IconButton Mtype = this.ListIcon.Find((IconButton var) => System.Convert.ToInt16(var.Tag.ToString()) == ShowCmd.FunctionID);
            if (Mtype != null)
            {
                Mtype.IsEnable = false;
            }
        }
        private void bt_Left_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ShowCmd.IsSelectFunction = true;
            IconButton Mtemp = sender as IconButton;
            // Sets every button enabled, including ones already enabled, before the sender is
            // marked; a sender that is not an IconButton leaves all buttons enabled and FunctionID
            // unchanged.
            foreach (IconButton Mitem in this.ListIcon)
            {
                Mitem.IsEnable = true;
            }
            if(Mtemp != null) 
            {
                // Convert.ToInt32 on the Tag object turns "12" into 12 and a null Tag into 0.
                ShowCmd.FunctionID = System.Convert.ToInt32(Mtemp.Tag);
                Mtemp.IsEnable = false;
            }
        }
        private void bt_Left_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the press keeps it from bubbling to parent elements; the selection happens
            // on release.
            e.Handled = true;
        }
        public void ClearIsEnable()
        {
            foreach (IconButton Mitem in this.ListIcon)
            {
                if (!Mitem.IsEnable) Mitem.IsEnable = true;
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        public void SetLanAndImage()
        {
            // Needs entries 21 to 30 of the language list; cut, copy and paste take 21 to 23, and
            // five buttons keep their existing text.
            this.bt_cut.Text = G95Driver.Cmd.MyXml.liCurrentLan[21];
            this.bt_copy.Text = G95Driver.Cmd.MyXml.liCurrentLan[22];
            this.bt_paste.Text = G95Driver.Cmd.MyXml.liCurrentLan[23];
            this.bt_cancel.Text = G95Driver.Cmd.MyXml.liCurrentLan[24];
            this.bt_Redo.Text = G95Driver.Cmd.MyXml.liCurrentLan[25];
            this.bt_ZoomIn.Text = G95Driver.Cmd.MyXml.liCurrentLan[26];
            this.bt_ZoomOut.Text = G95Driver.Cmd.MyXml.liCurrentLan[27];
            this.bt_ZoomDefault.Text = G95Driver.Cmd.MyXml.liCurrentLan[28];
            this.bt_WindowMax.Text = G95Driver.Cmd.MyXml.liCurrentLan[29];
            this.bt_WindowMin.Text = G95Driver.Cmd.MyXml.liCurrentLan[30];
        }
    }
}
