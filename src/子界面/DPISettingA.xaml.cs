using System;
using System.Windows;
using System.Windows.Input;
using G95Driver.Cmd;
using G95Driver.Control;

namespace G95Driver.子界面
{
    /// <summary>
    /// The six-level DPI editor. DPIControlA keeps each level as a slider position (0-60 =
    /// 200-6200 DPI); the profile keeps device codes.
    /// </summary>
    public partial class DPISettingA : Window
    {
        private DPIButton[] buttons;

        public DPISettingA()
        {
            InitializeComponent();
            buttons = new[] { dPIControl1.dPIButton1, dPIControl1.dPIButton2, dPIControl1.dPIButton3, dPIControl1.dPIButton4, dPIControl1.dPIButton5, dPIControl1.dPIButton6 };
            // A level's button shows the DPI of the position its level holds.
            dPIControl1.PropertyChanged += (s, e) =>
            {
                int level = e.PropertyName[e.PropertyName.Length - 1] - '1';
                buttons[level].LvValue = DPIControlA.DPIArray[Convert.ToInt32(LevelValue(level))].ToString();
            };
        }

        private string LevelValue(int level)
        {
            string[] values = { dPIControl1.DPIValue1, dPIControl1.DPIValue2, dPIControl1.DPIValue3, dPIControl1.DPIValue4, dPIControl1.DPIValue5, dPIControl1.DPIValue6 };
            return values[level];
        }

        public void Bind()
        {
            MouseParameter p = MainWindow.MainProfileEntity.MouseParameterEntity;
            dPIControl1.DPIValue1 = FunctionClass.MG635UADPIDictionary[(byte)p.DPIData1].ToString();
            dPIControl1.DPIValue2 = FunctionClass.MG635UADPIDictionary[(byte)p.DPIData2].ToString();
            dPIControl1.DPIValue3 = FunctionClass.MG635UADPIDictionary[(byte)p.DPIData3].ToString();
            dPIControl1.DPIValue4 = FunctionClass.MG635UADPIDictionary[(byte)p.DPIData4].ToString();
            dPIControl1.DPIValue5 = FunctionClass.MG635UADPIDictionary[(byte)p.DPIData5].ToString();
            dPIControl1.DPIValue6 = FunctionClass.MG635UADPIDictionary[(byte)p.DPIData6].ToString();
            dPIControl1.LvSwitch(p.DPILv);
        }

        public void SetLanAndImage()
        {
            smallIconButton1.Text = MyXml.liCurrentLan[107];
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Lv = MyXml.liCurrentLan[108] + (i + 1);
            }
            btnSave.Text = MyXml.liCurrentLan[109];
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetLanAndImage();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MouseParameter p = MainWindow.MainProfileEntity.MouseParameterEntity;
            p.DPILv = dPIControl1.currentLv;
            p.DPIData1 = FunctionClass.MG635UAChangeDpiData(Convert.ToInt32(dPIControl1.DPIValue1));
            p.DPIData2 = FunctionClass.MG635UAChangeDpiData(Convert.ToInt32(dPIControl1.DPIValue2));
            p.DPIData3 = FunctionClass.MG635UAChangeDpiData(Convert.ToInt32(dPIControl1.DPIValue3));
            p.DPIData4 = FunctionClass.MG635UAChangeDpiData(Convert.ToInt32(dPIControl1.DPIValue4));
            p.DPIData5 = FunctionClass.MG635UAChangeDpiData(Convert.ToInt32(dPIControl1.DPIValue5));
            p.DPIData6 = FunctionClass.MG635UAChangeDpiData(Convert.ToInt32(dPIControl1.DPIValue6));
            SendingDataClass.SetDPIData();
            KBSQLManage.SaveDPIAndRP(p, MainWindow.IsUsingProfileName, MainWindow.IsUsingProfileID);
            OutBuffClass.ShowMsg("设置成功。");
            Close();
        }
    }
}
