/*
 * Dialog for editing the four DPI slots and the active slot of the mouse profile held in
 * MainWindow.MainProfileEntity. Bind turns each stored device code into a slider position with
 * DPIDataToBarValue and checks the button of the active level. Save reverses this with
 * ChangeDpiData, writes the profile, sends it with SendingDataClass.SetDPIData, stores it through
 * KBSQLManage and closes. The two mappings are inverses over codes 16–24 and positions 0–8. The
 * constructor does not call Bind, so the control shows its markup defaults until a caller runs it.
 */
using G95Driver.Cmd;
using BrivoLor;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace G95Driver.子界面
{
    /// <summary>
    /// DPISetting.xaml 的交互逻辑
    /// </summary>
    public partial class DPISetting : Window
    {
        public DPISetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// All four slot values are copied into the control as position strings first, so that
        /// afterwards only the active slot's button and slider need setting.
        /// </summary>
        public void Bind()
        {
            this.dPIControl1.DPIValue1 = DPIDataToBarValue(MainWindow.MainProfileEntity.MouseParameterEntity.DPIData1).ToString();
            this.dPIControl1.DPIValue2 = DPIDataToBarValue(MainWindow.MainProfileEntity.MouseParameterEntity.DPIData2).ToString();
            this.dPIControl1.DPIValue3 = DPIDataToBarValue(MainWindow.MainProfileEntity.MouseParameterEntity.DPIData3).ToString();
            this.dPIControl1.DPIValue4 = DPIDataToBarValue(MainWindow.MainProfileEntity.MouseParameterEntity.DPIData4).ToString();
            this.dPIControl1.currentLv = MainWindow.MainProfileEntity.MouseParameterEntity.DPILv;

            // DPILv picks the active slot, 0 to 3. Any other value leaves the buttons and slider
            // untouched, while currentLv above still takes that value.
            switch (MainWindow.MainProfileEntity.MouseParameterEntity.DPILv)
            {
                case 0:
                    this.dPIControl1.dPIButton1.SetCheck(true);
                    this.dPIControl1.dPIButton2.SetCheck(false);
                    this.dPIControl1.dPIButton3.SetCheck(false);
                    this.dPIControl1.dPIButton4.SetCheck(false);
                    this.dPIControl1.SetSlider((DPIDataToBarValue(MainWindow.MainProfileEntity.MouseParameterEntity.DPIData1)));
                   
                    break;
                case 1:
                    this.dPIControl1.dPIButton1.SetCheck(false);
                    this.dPIControl1.dPIButton2.SetCheck(true);
                    this.dPIControl1.dPIButton3.SetCheck(false);
                    this.dPIControl1.dPIButton4.SetCheck(false);
                    this.dPIControl1.SetSlider((DPIDataToBarValue(MainWindow.MainProfileEntity.MouseParameterEntity.DPIData2)));
                    
                    break;
                case 2:
                    this.dPIControl1.dPIButton1.SetCheck(false);
                    this.dPIControl1.dPIButton2.SetCheck(false);
                    this.dPIControl1.dPIButton3.SetCheck(true);
                    this.dPIControl1.dPIButton4.SetCheck(false);
                    this.dPIControl1.SetSlider((DPIDataToBarValue(MainWindow.MainProfileEntity.MouseParameterEntity.DPIData3)));
                    break;
                case 3:
                    this.dPIControl1.dPIButton1.SetCheck(false);
                    this.dPIControl1.dPIButton2.SetCheck(false);
                    this.dPIControl1.dPIButton3.SetCheck(false);
                    this.dPIControl1.dPIButton4.SetCheck(true);
                    this.dPIControl1.SetSlider((DPIDataToBarValue(MainWindow.MainProfileEntity.MouseParameterEntity.DPIData4)));
                    break;
                default:
                    break;
            }
        }
        public void MyHID_DPIStateSyn_Event(byte[] OutByte)
        {

        }

        /// <summary>
        /// DPI值转换为工具条值
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int DPIDataToBarValue(int data)
        {
            // Codes 17–24 map in order to positions 0–7, and code 16 maps to the last position 8;
            // for example, 20 gives 3. Any code outside 16–24 falls to 0, the same as 17.
            int returnValue = 0;
            switch (data)
            {
                case 16:
                    returnValue = 8;
                    break;
                case 17:
                    returnValue = 0;
                    break;
                case 18:
                    returnValue = 1;
                    break;
                case 19:
                    returnValue = 2;
                    break;
                case 20:
                    returnValue = 3;
                    break;
                case 21:
                    returnValue = 4;
                    break;
                case 22:
                    returnValue = 5;
                    break;
                case 23:
                    returnValue = 6;
                    break;
                case 24:
                    returnValue = 7;
                    break;
                default:
                    break;
            }
            return returnValue;
        }

        public string DPIDataToString(int data)
        {
            // Follows the same code order as DPIDataToBarValue but yields display text; for
            // example, 18 gives "500". Unknown codes give an empty string.
            string returnValue = string.Empty;
            switch (data)
            {
                case 16:
                    returnValue = "4000";
                    break;
                case 17:
                    returnValue = "250";
                    break;
                case 18:
                    returnValue = "500";
                    break;
                case 19:
                    returnValue = "750";
                    break;
                case 20:
                    returnValue = "1000";
                    break;
                case 21:
                    returnValue = "1250";
                    break;
                case 22:
                    returnValue = "1500";
                    break;
                case 23:
                    returnValue = "1750";
                    break;
                case 24:
                    returnValue = "2000";
                    break;
                default:
                    break;
            }
            return returnValue;
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Left presses that reach the window start a drag; the buttons mark their presses
            // handled so that clicking them does not start one.
            this.DragMove();
        }

        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the press here keeps it away from the window's DragMove handler; the close
            // itself happens on button up.
            e.Handled = true;
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
            
            // Removal matches by target and method, so a new delegate instance for the same
            // handler detaches the earlier subscription.
            MainWindow.MyHID.DPIStateSyn_Event -= new Common.HIDCommonClass.DPIStateSyn(MyHID_DPIStateSyn_Event);
        }

        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Profile fields are updated before the device send and the database save below. The
            // slider texts are converted back to device codes; for example, position "8" becomes
            // code 16.
            MainWindow.MainProfileEntity.MouseParameterEntity.DPILv =this.dPIControl1.currentLv;
            // Convert.ToInt16 throws FormatException for non-numeric slot text, and by then DPILv
            // has already been written.
            MainWindow.MainProfileEntity.MouseParameterEntity.DPIData1 = this.ChangeDpiData(Convert.ToInt16(this.dPIControl1.DPIValue1));
            MainWindow.MainProfileEntity.MouseParameterEntity.DPIData2 = this.ChangeDpiData(Convert.ToInt16(this.dPIControl1.DPIValue2));
            MainWindow.MainProfileEntity.MouseParameterEntity.DPIData3 = this.ChangeDpiData(Convert.ToInt16(this.dPIControl1.DPIValue3));
            MainWindow.MainProfileEntity.MouseParameterEntity.DPIData4 = this.ChangeDpiData(Convert.ToInt16(this.dPIControl1.DPIValue4));
            SendingDataClass.SetDPIData();
            // The profile name and ID from MainWindow select which stored profile receives the
            // values.
            KBSQLManage.SaveDPIAndRP(MainWindow.MainProfileEntity.MouseParameterEntity, MainWindow.IsUsingProfileName, MainWindow.IsUsingProfileID);
            this.Close();
        }

        public int ChangeDpiData(int barValue)
        {
            // Inverse of DPIDataToBarValue: positions 0–7 give codes 17–24 and position 8 gives
            // 16; for example, 3 gives 20. Any other position yields 0, which DPIDataToBarValue
            // would read back as position 0.
            int returnValue = 0;
            switch (barValue)
            {
                case 0:
                    returnValue = 17;
                    break;
                case 1:
                    returnValue = 18;
                    break;
                case 2:
                    returnValue = 19;
                    break;
                case 3:
                    returnValue = 20;
                    break;
                case 4:
                    returnValue = 21;
                    break;
                case 5:
                    returnValue = 22;
                    break;
                case 6:
                    returnValue = 23;
                    break;
                case 7:
                    returnValue = 24;
                    break;
                case 8:
                    returnValue = 16;
                    break;
                default:
                    break;
            }
            return returnValue;
        }
        public void SetLanAndImage()
        {
            // Labels come from the current language list by fixed index; entry 108 is a prefix
            // followed by the slot number 1–4.
            this.smallIconButton1.Text = MyXml.liCurrentLan[107];
            this.dPIControl1.dPIButton1.Lv = MyXml.liCurrentLan[108] + "1";
            this.dPIControl1.dPIButton2.Lv = MyXml.liCurrentLan[108] + "2";
            this.dPIControl1.dPIButton3.Lv = MyXml.liCurrentLan[108] + "3";
            this.dPIControl1.dPIButton4.Lv = MyXml.liCurrentLan[108] + "4";
            this.btnSave.Text = MyXml.liCurrentLan[109];
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Text is applied on Loaded, so the language that is current when the window is shown
            // is the one used.
            SetLanAndImage();
        }
    }
}
