/*
 * Report-rate picker in which the selected one of four image buttons is marked by IsEnable being
 * false, and each button's Tag holds its rate. Bind marks the stored rate, a click marks the
 * pressed button, and Default marks btn1000. Save reads the first marked button's Tag into the
 * shared profile, stores it through KBSQLManage and sends it with SendingDataClass.SetReportRate.
 */
using G95Driver.Cmd;
using BrivoLor;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace G95Driver.子界面
{
    /// <summary>
    /// RPSetting.xaml 的交互逻辑
    /// </summary>
    public partial class RPSetting : Window
    {
        public int TempRP;
        /// <summary>
        /// The list order 125, 250, 500, 1000 decides which marked button Save picks first.
        /// </summary>
        List<imageButton> listimgbtn = new List<imageButton>();
        public RPSetting()
        {
            InitializeComponent();
            this.listimgbtn.Add(this.btn125);
            this.listimgbtn.Add(this.btn250);
            this.listimgbtn.Add(this.btn500);
            this.listimgbtn.Add(this.btn1000);
            this.Bind(MainWindow.MainProfileEntity.MouseParameterEntity.ReportingRate);
        }

        //绑定数据
        public void Bind(int hz)
        {
            foreach (var imgBtn in this.listimgbtn)
            {
                imgBtn.IsEnable = true;
            }
            // With MainWindow.InChicken set, btn250 is marked whatever hz is. Otherwise hz must
            // equal the Tag text of one button, since Find returns null when none matches.
            if (MainWindow.InChicken)
            {
                btn250.IsEnable = false;
            }
            else
                this.listimgbtn.Find(var => var.Tag.ToString() == hz.ToString()).IsEnable = false;

        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btn250_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btn250_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Shared selection handler: every button is unmarked, then only the sender is marked,
            // so exactly one stays selected.
            foreach (var imgBtn in this.listimgbtn)
            {
                imgBtn.IsEnable = true;
            }
            (sender as imageButton).IsEnable = false;
            System.Diagnostics.Debug.WriteLine(MainWindow.MainProfileEntity.MouseParameterEntity.DoubleClick.ToString());
        }

        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Takes the first button with IsEnable false in list order and converts its Tag with
            // Convert.ToInt16, so the Tag must hold numeric text.
            this.TempRP = Convert.ToInt16(this.listimgbtn.Find(var => !var.IsEnable).Tag);
            MainWindow.MainProfileEntity.MouseParameterEntity.ReportingRate = this.TempRP;
            KBSQLManage.SaveDPIAndRP(MainWindow.MainProfileEntity.MouseParameterEntity, MainWindow.IsUsingProfileName, MainWindow.IsUsingProfileID);
            SendingDataClass.SetReportRate();
            OutBuffClass.ShowMsg("设置成功。");
        }

        private void btnDefault_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            foreach (var imgBtn in this.listimgbtn)
            {
                imgBtn.IsEnable = true;
            }
            // Default marks btn1000 only; the profile changes only when Save is pressed.
            btn1000.IsEnable = false;
        }
        public void SetLanAndImage()
        {
            // The title and save text come from fixed indexes of the current language list; index
            // 109 is shared with the DPI dialog's save button.
            this.smallIconButton1.Text = MyXml.liCurrentLan[110];
            this.btnSave.Text = MyXml.liCurrentLan[109];
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetLanAndImage();
        }

        private void btnClose_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Closing on the tunneling preview up event runs before the button's own handlers.
            this.Close();
        }
    }
}
