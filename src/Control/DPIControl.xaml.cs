/*
 * A four-level DPI panel in which each DPIButton level holds its DPI in LvValue, and a slider
 * shows the chosen level as a position in the nine-entry DPIArray. Clicking a level or calling
 * LvSwitch clears every check mark, records the level in currentLv, moves the slider to that
 * level's position and checks it. Slider changes are then stored as text in DPIValue1 to DPIValue4
 * for the level in currentLv. ChangeDpiData turns a slider position into a separate code number.
 */
using System;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows;

namespace G95Driver.Control
{
    /// <summary>
    /// DPIControl.xaml 的交互逻辑
    /// </summary>
    public partial class DPIControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Slider positions 0 to 8 map to these DPI values by index, so 1000 is position 3 and 4000
        /// is position 8.
        /// </summary>
        public static int[] DPIArray = new int[] { 250, 500, 750, 1000 ,1250, 1500, 1750, 2000, 4000};

        /// <summary>
        /// Each dPIValueN holds a slider position as text, not a DPI value; assign through
        /// DPIValueN so PropertyChanged fires.
        /// </summary>
        public string dPIValue1;
        public string dPIValue2;
        public string dPIValue3;
        public string dPIValue4;
        /// <summary>
        /// Zero-based index of the selected level, taken from the clicked button's Tag.
        /// </summary>
        public int currentLv;
        public string DPIValue4 { get { return dPIValue4; } set { dPIValue4 = value; OnPropertyChanged("DPIValue4"); } }

        public string DPIValue3 { get { return dPIValue3; } set { dPIValue3 = value; OnPropertyChanged("DPIValue3"); } }

        public string DPIValue2 { get { return dPIValue2; } set { dPIValue2 = value; OnPropertyChanged("DPIValue2"); } }
        public string DPIValue1 { get { return dPIValue1; } set { dPIValue1 = value; OnPropertyChanged("DPIValue1"); } }
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public DPIControl()
        {
            this.InitializeComponent();
            
        }

        /// <summary>
        /// Looks up, in DPIArray, the LvValue of the button picked by Index, then moves the slider
        /// there and stores that position for the level; an LvValue of "1000" gives "3". A value
        /// missing from DPIArray gives -1 from FindIndex, and text that Convert.ToInt16 cannot
        /// parse throws.
        /// </summary>
        public void dPIButton1_DPIValue_Event(string DPI, string Index)
        {

            // An Index outside 0 to 3 matches no case, so nothing changes.
            switch (Convert.ToInt16(Index))
            {
                case 0:
                    slider1.Value = Array.FindIndex(DPIArray, var => var == Convert.ToInt16(dPIButton1.LvValue));
                    DPIValue1 = slider1.Value.ToString();
                    break;
                case 1:
                    slider1.Value = Array.FindIndex(DPIArray, var => var == Convert.ToInt16(dPIButton2.LvValue));
                    DPIValue2 = slider1.Value.ToString();
                    break;
                case 2:
                    slider1.Value = Array.FindIndex(DPIArray, var => var == Convert.ToInt16(dPIButton3.LvValue));
                    DPIValue3 = slider1.Value.ToString();
                    break;
                case 3:
                    slider1.Value = Array.FindIndex(DPIArray, var => var == Convert.ToInt16(dPIButton4.LvValue));
                    DPIValue4 = slider1.Value.ToString();
                    break;
     
            }
        }



        /// <summary>
        /// Leaves every level unchecked; callers check one afterwards so that only one shows as
        /// selected.
        /// </summary>
        public void clearCheck()
        {
            dPIButton1.SetCheck(false);
            dPIButton2.SetCheck(false);
            dPIButton3.SetCheck(false);
            dPIButton4.SetCheck(false);
        }

        private void dPIButton1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void dPIButton1_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Clearing first leaves only the clicked button checked at the end.
            clearCheck();
            DPIButton bd = sender as DPIButton;
            // currentLv is updated before the slider moves, so a ValueChanged that follows writes
            // into the clicked level rather than the previous one.
            currentLv = Convert.ToInt16(bd.Tag);
            slider1.Value = Array.FindIndex(DPIArray, var => var == Convert.ToInt16(bd.LvValue));
            bd.SetCheck(true);

            
        }
        /// <summary>
        /// Selects level i in code the same way a click does; an i outside 0 to 3 leaves every
        /// level unchecked and currentLv unchanged.
        /// </summary>
        public void LvSwitch(int i)
        {
            clearCheck();
            switch (i)
            {
                case 0:
                    currentLv = Convert.ToInt16(dPIButton1.Tag);
                    slider1.Value = Array.FindIndex(DPIArray, var => var == Convert.ToInt16(dPIButton1.LvValue));
                    dPIButton1.SetCheck(true);
                    break;
                case 1:
                    currentLv = Convert.ToInt16(dPIButton2.Tag);
                    slider1.Value = Array.FindIndex(DPIArray, var => var == Convert.ToInt16(dPIButton2.LvValue));
                    dPIButton2.SetCheck(true);
                    break;
                case 2:
                    currentLv = Convert.ToInt16(dPIButton3.Tag);
                    slider1.Value = Array.FindIndex(DPIArray, var => var == Convert.ToInt16(dPIButton3.LvValue));
                    dPIButton3.SetCheck(true);
                    break;
                case 3:
                    currentLv = Convert.ToInt16(dPIButton4.Tag);
                    slider1.Value = Array.FindIndex(DPIArray, var => var == Convert.ToInt16(dPIButton4.LvValue));
                    dPIButton4.SetCheck(true);
                    break;

            }
           
        }
        /// <summary>
        /// value is a slider position from 0 to 8, not a DPI.
        /// </summary>
        public void SetSlider(int value)
        {
            slider1.Value = value;
        }
        /// <summary>
        /// Stores the new position as text for the level in currentLv; for example, position 5 on
        /// level 2 sets DPIValue3 to "5".
        /// </summary>
        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)//DPI滑条值改变后
        {
            switch (currentLv)
            {
                case 0:
                    DPIValue1 = slider1.Value.ToString();
                    break;
                case 1:
                    DPIValue2 = slider1.Value.ToString();
                    break;
                case 2:
                    DPIValue3 = slider1.Value.ToString();
                    break;
                case 3:
                    DPIValue4 = slider1.Value.ToString();
                    break;

            }
        }
        /// <summary>
        /// Maps positions 0 to 7 onto 17 to 24 in order and position 8 onto 16, and any other value
        /// gives 0; for example, position 3 gives 20.
        /// </summary>
        public int ChangeDpiData(int barValue)
        {
            int tempData = 0;
            switch (barValue)
            {
                case 0:
                    tempData = 17;
                    break;
                case 1:
                    tempData = 18;
                    break;
                case 2:
                    tempData = 19;
                    break;
                case 3:
                    tempData = 20;
                    break;
                case 4:
                    tempData = 21;
                    break;
                case 5:
                    tempData = 22;
                    break;
                case 6:
                    tempData = 23;
                    break;
                case 7:
                    tempData = 24;
                    break;
                case 8:
                    tempData = 16;
                    break;
            }
            return tempData;

        }
     
    }
}
