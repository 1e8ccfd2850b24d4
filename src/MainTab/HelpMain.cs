/*
 * Runs the help panel: it shows language-dependent texts and the firmware version, and it has two
 * buttons. One button opens a web page with the shell, and the other opens a help PDF found in a
 * user folder or the application folder. GetHelpFile reads both folder paths from the main
 * window's Myxml, so it depends on the application's main window being a MainWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Diagnostics;

namespace G95Driver.MainTab
{
    /// <summary>
    /// HelpMain.xaml 的交互逻辑
    /// </summary>
    public partial class HelpMain : UserControl
    {
         
        /// <summary>
        /// Appended as is to each folder path in GetHelpFile.
        /// </summary>
        string HelpPdf=@"\Help.pdf";
        #region 界面功能
        public HelpMain()
        {
            InitializeComponent();
        }
        private void imageButton1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.mousevendor.example/view/software.html") { UseShellExecute = true });
        }

        #endregion
        public void ShowFWVersion(int version)
        {
            // Invoke lets a caller on any thread update the text; for example, version 12 shows
            // the translated label followed by ":  V12".
            this.Dispatcher.Invoke(new Action(delegate
            {
                FwVer.Text = Cmd.MyXml.liCurrentLan[123] + ":  V" + version;
            }));
        }

        private void imageButton2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // An empty result means neither location had the file. UseShellExecute hands the PDF
            // to whatever program the system associates with it.
            string filename = GetHelpFile(HelpPdf);
            if (!string.IsNullOrEmpty(filename))
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(filename) { UseShellExecute = true });
            else
                Cmd.OutBuffClass.ShowMsg("没有帮助文档。");
        }
        /// <summary>
        /// The user folder is checked first, so a copy there takes precedence over the
        /// application's own copy.
        /// </summary>
        public string GetHelpFile(string HelpFileName)
        {
            string HelpPath = string.Empty;
            string UserHelpFile = (Application.Current.MainWindow as MainWindow).Myxml.UserHelpFileFolderDir + HelpFileName;
            string OAppHelpFile = (Application.Current.MainWindow as MainWindow).Myxml.HelpFileFolderDir + HelpFileName;
            //检查获得帮助文档。
            if (File.Exists(UserHelpFile))
            {
                HelpPath = UserHelpFile;
            }
            else if (File.Exists(OAppHelpFile))
            {
                HelpPath = OAppHelpFile;
            }
            return HelpPath;

        }

        public void SetLanAndImage()
        {
            Txt1.Text = Cmd.MyXml.liCurrentLan[118];
            Txt2.Text = Cmd.MyXml.liCurrentLan[117];
            Txt3.Text = Cmd.MyXml.liCurrentLan[119];
            imageButton1.Text = Cmd.MyXml.liCurrentLan[120];
            Txt4.Text = Cmd.MyXml.liCurrentLan[121];
            // The translated label is followed by the fixed text V1.1.
            Txt5.Text = Cmd.MyXml.liCurrentLan[122] + "V1.1";
            Txt6.Text = Cmd.MyXml.liCurrentLan[124];
            imageButton2.Text = Cmd.MyXml.liCurrentLan[125];
            Txt7.Text = Cmd.MyXml.liCurrentLan[126];

        }
    }
}
