/*
 * Edits the lighting settings of the active profile. Loading copies the stored mode, brightness
 * and speed into the combo box and sliders, and Reset reloads them. Save and Default write the
 * values back into the profile entity and bytes 61 to 64 of its LightByte array, send them with
 * SetLEDmode and store them through KBSQLManage. The speed slider runs opposite to the stored
 * speed, so two mirror mappings convert between them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using G95Driver.Cmd;
using CTUSBManager;
using G95Driver.HID;
namespace G95Driver.子界面
{
    /// <summary>
    /// KBLightSwitch.xaml 的交互逻辑
    /// </summary>
    public partial class KBLightSwitch : UserControl
    {
        public KBLightSwitch()
        {
            InitializeComponent();


        }

        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            // Fills the controls from MainProfileEntity each time the control is loaded, so the
            // controls show the profile as it is when loaded.
            GetProfileLightData();
        }
        public void GetProfileLightData()
        {

            // Only mode, brightness and speed are restored, so comboxColor is not set from the
            // profile.
            this.comMode.SelectedIndex = MainWindow.MainProfileEntity.Lightentity.ColorMode;
            this.sliderBright.Value = MainWindow.MainProfileEntity.Lightentity.LightBright;
            this.sliderSpeed.Value = ChangeLightSpeed(MainWindow.MainProfileEntity.Lightentity.LightSpeed);

        }
        /// <summary>
        /// Maps stored speed to the slider: 0 gives 3, 1 gives 2, 2 gives 1, 3 gives 0. A value
        /// outside 0 to 3 gives 0.
        /// </summary>
        public int ChangeLightSpeed(int Speed) //speek值和caommand值是相反的，所以需要转换
        {
            int value = 0;
            //Command值 0x00快 0X01较快，0X02较慢，0X03慢
            switch (Speed)
            {
                case 0: value = 3; break;
                case 1: value = 2; break;
                case 2: value = 1; break;
                case 3: value = 0; break;

            }
            return value;
        }
        /// <summary>
        /// bar与cmmand值不一致，进行转换
        /// </summary>
        public int ChangeLightSpeedBarToData(int value)
        {
            //data中0快，1较快，2较慢，3慢
            int speed = 0;
            // This is the same mapping as ChangeLightSpeed, which is its own inverse. For example,
            // slider 1 gives data 2.
            switch (value)
            {
                case 0: speed = 3; break;
                case 1: speed = 2; break;
                case 2: speed = 1; break;
                case 3: speed = 0; break;

            }
            return speed;
        }
        private void btnReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GetProfileLightData();
        }

        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Slider values are cast to int, so a fractional slider value is truncated before the
            // mapping.
            MainWindow.MainProfileEntity.Lightentity.LightSpeed = ChangeLightSpeedBarToData((int)this.sliderSpeed.Value);

            MainWindow.MainProfileEntity.Lightentity.LightBright = (int)this.sliderBright.Value;
            MainWindow.MainProfileEntity.Lightentity.ColorMode = this.comMode.SelectedIndex;
            // Bytes 61 to 64 carry mode, color index, brightness and stored speed. Only the color
            // index is kept in LightByte and not in a separate field.
            MainWindow.MainProfileEntity.Lightentity.LightByte[61] = (byte)this.comMode.SelectedIndex;
            MainWindow.MainProfileEntity.Lightentity.LightByte[62] = (byte)this.comboxColor.SelectedIndex;
            MainWindow.MainProfileEntity.Lightentity.LightByte[63] = (byte)this.sliderBright.Value;
            MainWindow.MainProfileEntity.Lightentity.LightByte[64] = (byte)ChangeLightSpeedBarToData((int)this.sliderSpeed.Value);
            // The device is updated before the database, both from the same entity.
            SendingDataClass.SetLEDmode();
            KBSQLManage.UpdateLightData(MainWindow.IsUsingProfileID, MainWindow.MainProfileEntity.Lightentity);

        }

        private void btnDefault_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Defaults are mode 2, LED number 5, brightness 1 and speed 1; speed 1 shows as slider
            // position 2 after the reload.
            MainWindow.MainProfileEntity.Lightentity.ColorMode = 2;
            MainWindow.MainProfileEntity.Lightentity.LEDNumber = 5;
            MainWindow.MainProfileEntity.Lightentity.LightBright = 1;
            MainWindow.MainProfileEntity.Lightentity.LightSpeed = 1;

            // The device gets the mode, brightness and speed just stored, as Save sends them.
            MainWindow.MainProfileEntity.Lightentity.LightByte[61] = (byte)MainWindow.MainProfileEntity.Lightentity.ColorMode;
            MainWindow.MainProfileEntity.Lightentity.LightByte[62] = 0;
            MainWindow.MainProfileEntity.Lightentity.LightByte[63] = (byte)MainWindow.MainProfileEntity.Lightentity.LightBright;
            MainWindow.MainProfileEntity.Lightentity.LightByte[64] = (byte)MainWindow.MainProfileEntity.Lightentity.LightSpeed;
            SendingDataClass.SetLEDmode();
            KBSQLManage.UpdateLightData(MainWindow.IsUsingProfileID, MainWindow.MainProfileEntity.Lightentity);
            // Reloads the controls so they show the defaults just written.
            GetProfileLightData();
        }
    }
}
