/*
 * Lets the user pick the function of a mouse button from fifteen IconButtons whose Tag holds a
 * function number, with the current choice kept in ShowCmd.FunctionID and flagged by
 * ShowCmd.IsSelectFunction. The chosen button is shown by disabling it, and each new choice first
 * re-enables the previous one. Function 42 opens a DPI panel: the slider indexes
 * DPIControlA.DPIArray, typed values are snapped to it after a pause, and GetDPI packs the slider
 * position into a four-byte command. A checkbox stores MainWindow.DPISwitchSetting and saves it
 * through KBSQLManage.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using G95Driver.Control;
using SYRONOR;
using G95Driver.Cmd;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;


namespace G95Driver.CmdTab
{
    /// <summary>
    /// MouseSetting.xaml 的交互逻辑
    /// </summary>
    public partial class MouseSetting : UserControl
    {
        /// <summary>
        /// Last button clicked; moving the slider also sets it to bt_DPISwift.
        /// </summary>
        public SYRONOR.IconButton icon;
        /// <summary>
        /// Buttons are found by parsing their Tag as an integer and comparing it with FunctionID,
        /// so each Tag must hold a number.
        /// </summary>
        public List<IconButton> ListIcon = new List<IconButton>();
        public KeyCommon _MyKey;
        public DispatcherTimer timerDPI1X = new DispatcherTimer();
        /// <summary>
        /// Typing in TxtDPI restarts timerDPI1X, so the snap in timerDPI1X_Tick runs once, 700 ms
        /// after the last key press.
        /// </summary>
        public MouseSetting()
        {
            InitializeComponent();
            timerDPI1X.Interval = TimeSpan.FromMilliseconds(700);//700毫秒触发一次
            timerDPI1X.Tick += new EventHandler(timerDPI1X_Tick);

            ListIcon.Clear();
            ListIcon.Add(bt_Left);
            ListIcon.Add(bt_Right);
            ListIcon.Add(bt_Mid);
            ListIcon.Add(bt_Fore);
            ListIcon.Add(bt_Back);
            ListIcon.Add(bt_WheelDown);
            ListIcon.Add(bt_Wheelup);
            ListIcon.Add(bt_DoubleClick);
            ListIcon.Add(bt_DPIR);
            ListIcon.Add(bt_DPIA);
            ListIcon.Add(bt_DPIJ);
            ListIcon.Add(bt_Light);
            ListIcon.Add(bt_DPISwift);
            ListIcon.Add(bt_MoveLeft);
            ListIcon.Add(bt_MoveRight);
        }

        /// <summary>
        /// 主要判断哪个按键被选中
        /// </summary>
        /// <param name="MyKey"></param>
        /// <param name="isVisible"></param>
        public void Bind(KeyCommon MyKey, bool isVisible)
        {
            _MyKey = MyKey;
            // FunctionID must be set before ShowBar, which reads it to decide whether the DPI
            // panel shows.
            G95Driver.子界面.ShowCmd.FunctionID = MyKey.FunctionID;
            ShowBar(isVisible);
            ShowDPIBar(MyKey);
            DPISwitchCheck();
            // Every button is re-enabled first, then the one matching the bound function is
            // disabled to mark it as chosen.
            ClearIsEnable();
            IconButton bt = ListIcon.Find(var => Convert.ToInt16(var.Tag.ToString()) == G95Driver.子界面.ShowCmd.FunctionID);
            if (bt != null)
                bt.IsEnable = false;
        }
        /// <summary>
        /// 隐藏或显示对应的界面
        /// </summary>
        /// <param name="isVisible"></param>
        void ShowBar(bool isVisible)
        {
            if (isVisible)
            {
                bt_DPISwift.Visibility = Visibility.Visible;
            }
            else
            {
                bt_DPISwift.Visibility = Visibility.Hidden;
            }
            // The DPI panel shows only for function 42, the same ID ShowDPIBar checks; the
            // isVisible flag governs just the bt_DPISwift button.
            if (G95Driver.子界面.ShowCmd.FunctionID == 42)
            {
                spDPISwitch.Visibility = Visibility.Visible;
            }
            else
            {
                spDPISwitch.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// 点击鼠标事件点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_Left_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            G95Driver.子界面.ShowCmd.IsSelectFunction = true;
            icon = sender as SYRONOR.IconButton;
            // This lookup uses the FunctionID of the previous choice, so it must run before
            // FunctionID is overwritten below; it re-enables the old button.
            var s = ListIcon.Find(var => Convert.ToInt32(var.Tag) == G95Driver.子界面.ShowCmd.FunctionID);
            if (s != null)
            {
                s.IsEnable = true;
            }
            if (icon.Name == "bt_DPISwift")
            {
                spDPISwitch.Visibility = Visibility.Visible;
                ShowDPIBar(_MyKey);
            }
            else
            {
                spDPISwitch.Visibility = Visibility.Hidden;
            }
            if (icon != null)
            {
                icon.IsEnable = false;
                G95Driver.子界面.ShowCmd.FunctionID = Convert.ToInt32(icon.Tag);
            }
        }
        /// <summary>
        /// 点击是上下浮动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_Left_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops the routed event from bubbling to parent elements;
            // the selection itself happens on button up.
            e.Handled = true;
        }
        /// <summary>
        /// 把几个拦下的按键恢复
        /// </summary>
        public void ClearIsEnable()
        {
            foreach (IconButton s in ListIcon)
            {
                if (s.IsEnable == false)
                    s.IsEnable = true;
            }
        }
        /// <summary>
        /// 根据选择的语言来设置文字
        /// </summary>
        public void SetLanAndImage()
        {
            bt_Left.Text = G95Driver.Cmd.MyXml.liCurrentLan[8];
            bt_Right.Text = G95Driver.Cmd.MyXml.liCurrentLan[9];
            bt_Mid.Text = G95Driver.Cmd.MyXml.liCurrentLan[10];
            bt_Fore.Text = G95Driver.Cmd.MyXml.liCurrentLan[11];
            bt_Back.Text = G95Driver.Cmd.MyXml.liCurrentLan[12];
            bt_Wheelup.Text = G95Driver.Cmd.MyXml.liCurrentLan[17];
            bt_WheelDown.Text = G95Driver.Cmd.MyXml.liCurrentLan[18];
            bt_DoubleClick.Text = G95Driver.Cmd.MyXml.liCurrentLan[19];
            bt_DPIR.Text = G95Driver.Cmd.MyXml.liCurrentLan[13];
        }
        /// <summary>
        /// 修改DPI的读取内容
        /// </summary>
        /// <returns></returns>
        public byte[] GetDPI()
        {
            // Byte 2 carries the DPI code that FunctionClass.MG635UAChangeDpiData gives for the
            // slider position; ShowDPIBar reads the same byte back through MG635UADPIDictionary to
            // place the slider.
            byte[] ad = new byte[4] { 0x0A, 0x00, 0x00, 0x00 };
            ad[2] = (byte)FunctionClass.MG635UAChangeDpiData(Convert.ToInt16(slider1.Value));
            return ad;
        }
        /// <summary>
        /// 用于显示DPI设置的界面
        /// </summary>
        /// <param name="MyKey"></param>
        public void ShowDPIBar(KeyCommon MyKey)
        {
            // Returns without touching the slider unless the key is function 42.
            if (MyKey.FunctionID != 42)
                return;
            G95Driver.子界面.ShowCmd.IsSelectFunction = true;

            slider1.Value = FunctionClass.MG635UADPIDictionary[MyKey.UsingByte[2]];
        }
        public void DPISwitchCheck()
        {
            // 1 means checked; any other stored value shows it unchecked.
            checkDPI.IsChecked = MainWindow.DPISwitchSetting == 1;
        }
        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            G95Driver.子界面.ShowCmd.IsSelectFunction = true;
            icon = bt_DPISwift;
            // This also fires when the timer moves the slider, and the timer then writes its own
            // text afterwards.
            TxtDPI.Text = DPIControlA.DPIArray[(int)slider1.Value].ToString();
        }

        private void checkDPI_Click(object sender, RoutedEventArgs e)
        {
            // Stores 1 or 0 and writes it out at once, so each click is saved.
            MainWindow.DPISwitchSetting = checkDPI.IsChecked.Value ? 1 : 0;
            G95Driver.Cmd.KBSQLManage.SaveSwitchDPISetting();
        }
        public void timerDPI1X_Tick(object sender, EventArgs e)
        {

            // Stopping first makes the snap run once per pause rather than every 700 ms.
            timerDPI1X.Stop();
            int dpi = 0;
            // Empty text becomes 200, values below 200 or above 6200 are clamped, an exact entry
            // is kept, and otherwise the entry just before the first one larger than the value is
            // taken; 150 gives 200 and 7000 gives 6200.
            for (int i = 0; i < DPIControlA.DPIArray.Length; i++)
            {
                if (String.IsNullOrEmpty(TxtDPI.Text))
                {
                    TxtDPI.Text = "200";
                }
                int num = Convert.ToInt32(TxtDPI.Text);
                if (num < 200)
                {
                    dpi = 200;
                    break;
                }
                if (num > 6200)
                {
                    dpi = 6200;
                    break;
                }
                if (DPIControlA.DPIArray[i] == num)
                {
                    dpi = DPIControlA.DPIArray[i];
                    break;
                }
                if (num < DPIControlA.DPIArray[i])
                {
                    if (i > 0)
                    {
                        dpi = DPIControlA.DPIArray[i - 1];
                    }
                    else
                    {
                        dpi = 200;
                    }
                    break;
                }
            }
            // The slider position is dpi / 100 − 2, so 200 maps to 0, 1200 to 10 and 6200 to 60.
            slider1.Value = dpi / 100 - 2;
            if (slider1.Value == 0)
            {
                TxtDPI.Text = "200";
            }
            else
            {
                TxtDPI.Text = dpi.ToString();
            }
        }
        private void TxtDPI_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Regex r = new Regex("[^0-9]+");//非数字正则表达式为none
            // The test looks at the text already in the box, not the key being pressed; every key
            // press restarts the 700 ms timer.
            e.Handled = r.IsMatch(TxtDPI.Text);
            timerDPI1X.Stop();
            timerDPI1X.Start();
        }

        private void TxtDPI_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
        {
            Regex r = new Regex("[^0-9]+");//非数字正则表达式为none 
            // Rejects any typed text containing a character other than 0–9.
            e.Handled = r.IsMatch(e.Text);
        }
    }
}
