/*
 * Runs a single-choice picker over ten IconButtons: a left release disables the clicked button and
 * stores its numeric Tag in the shared ShowCmd.FunctionID, and Bind shows an id stored earlier.
 * Both go through ClearIsEnable and ListIcon, so at most one button is disabled at a time.
 * SetLanAndImage relabels eight buttons from the current language list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using G95Driver.子界面;
using SYRONOR;

namespace G95Driver.CmdTab
{
    // “MediaSetting.xaml”
    public partial class MediaSetting : UserControl
    {
        /// <summary>
        /// Order matters only for duplicate Tags, where Find returns the earliest; buttons left out
        /// are never found or re-enabled.
        /// </summary>
        public System.Collections.Generic.List<SYRONOR.IconButton> ListIcon = new System.Collections.Generic.List<SYRONOR.IconButton>();
        public MediaSetting()
        {
            this.InitializeComponent();
            ListIcon.Add(this.btnmedia);
            ListIcon.Add(this.btnmute);
            ListIcon.Add(this.btnnext);
            ListIcon.Add(this.btnplay);
            ListIcon.Add(this.btnpro);
            ListIcon.Add(this.btnstop);
            ListIcon.Add(this.btnvola);
            ListIcon.Add(this.btnvolj);
            ListIcon.Add(this.btnemail);
            ListIcon.Add(this.btnie);
        }

        /// <summary>
        /// FunctionID is shared with the other panels, so the last Bind or click wins. An id
        /// matching no Tag leaves every button enabled.
        /// </summary>
        public void Bind(int functionid)
        {
            ShowCmd.FunctionID = functionid;
            this.ClearIsEnable();
            // Tags are read as Int16 text, so Bind(3) marks the button tagged "3", and a null or
            // non-numeric Tag throws.
            IconButton Mtype = this.ListIcon.Find((IconButton var) => System.Convert.ToInt16(var.Tag.ToString()) == ShowCmd.FunctionID);
            if (Mtype != null) Mtype.IsEnable = false;
        }
        private void bt_Left_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This is set before the sender check, so a sender that is not an IconButton still
            // flags a selection while FunctionID stays as it was.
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
            // Stops the press bubbling to parent handlers; the choice is made on release.
            e.Handled = true;
        }
        public void ClearIsEnable()
        {
            foreach (IconButton Mitem in this.ListIcon)
            {
                if (!Mitem.IsEnable) Mitem.IsEnable = true;
            }
        }

        public void SetLanAndImage()
        {
            // Entries 39 to 46 must exist in the language list; btnemail and btnie keep their
            // current text.
            this.btnplay.Text = G95Driver.Cmd.MyXml.liCurrentLan[39];
            this.btnstop.Text = G95Driver.Cmd.MyXml.liCurrentLan[40];
            this.btnpro.Text = G95Driver.Cmd.MyXml.liCurrentLan[41];
            this.btnnext.Text = G95Driver.Cmd.MyXml.liCurrentLan[42];
            this.btnvola.Text = G95Driver.Cmd.MyXml.liCurrentLan[43];
            this.btnvolj.Text = G95Driver.Cmd.MyXml.liCurrentLan[44];
            this.btnmute.Text = G95Driver.Cmd.MyXml.liCurrentLan[45];
            this.btnmedia.Text = G95Driver.Cmd.MyXml.liCurrentLan[46];
        }
    }

}
