/*
 * A six-level DPI panel built like DPIControl, but over 61 steps of 100 from 200 to 6200. Each
 * DPIButton reports a typed DPI as a slider position through DPIValue_Event. One shared handler
 * stores that position for the level and moves the slider when that level is the selected one.
 * Clicks and LvSwitch choose the selected level, held in currentLv, and move the slider to the
 * position of that level's LvValue. Slider moves then store their position as text in the matching
 * DPIValueN.
 */
using System;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows;

namespace G95Driver.Control
{
    /// <summary>
    /// DPIControlA.xaml 的交互逻辑
    /// </summary>
    public partial class DPIControlA : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Position i on the 61-step slider stands for 200 + 100·i: 0 is 200, 10 is 1200, 60 is
        /// 6200. It is static because DPIButton.ConvertNumber and the key dialog's DPI box read it.
        /// </summary>
        public static int[] DPIArray = Enumerable.Range(0, 61).Select(i => i * 100 + 200).ToArray();

        /// <summary>
        /// Each dPIValueN holds a slider position as text, where position p stands for 200 + 100·p,
        /// so "10" is 1200. Assign through DPIValueN so PropertyChanged fires.
        /// </summary>
        public string dPIValue1;
        public string dPIValue2;
        public string dPIValue3;
        public string dPIValue4;
        public string dPIValue5;
        public string dPIValue6;
        /// <summary>
        /// Zero-based index of the selected level, from 0 to 5, taken from the button's Tag.
        /// </summary>
        public int currentLv;
        public string DPIValue6 { get { return dPIValue6; } set { dPIValue6 = value; OnPropertyChanged("DPIValue6"); } }
        public string DPIValue5 { get { return dPIValue5; } set { dPIValue5 = value; OnPropertyChanged("DPIValue5"); } }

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

        public DPIControlA()
        {
            this.InitializeComponent();
            // All six buttons share one handler, which tells them apart by the Tag string each one
            // sends, so every button's Tag must be its level index from 0 to 5.
            dPIButton1.DPIValue_Event += new DPIButton.DPIValue(dPIButton1_DPIValue_Event);
            dPIButton2.DPIValue_Event += new DPIButton.DPIValue(dPIButton1_DPIValue_Event);
            dPIButton3.DPIValue_Event += new DPIButton.DPIValue(dPIButton1_DPIValue_Event);
            dPIButton4.DPIValue_Event += new DPIButton.DPIValue(dPIButton1_DPIValue_Event);
            dPIButton5.DPIValue_Event += new DPIButton.DPIValue(dPIButton1_DPIValue_Event);
            dPIButton6.DPIValue_Event += new DPIButton.DPIValue(dPIButton1_DPIValue_Event);
        }

        /// <summary>
        /// DPI here is the slider position from ConvertNumber, not a DPI value; typing 1250 arrives
        /// as 10.
        /// </summary>
        public void dPIButton1_DPIValue_Event(int DPI, string Index)
        {
      

            // The slider shows the selected level only, so it follows a typed value only when
            // that level is the selected one; every level keeps its own value.
            if (Convert.ToInt16(Index) == currentLv)
                slider1.Value = DPI;
            // An Index outside 0 to 5 stores nothing.
            switch (Convert.ToInt16(Index))
            {
                case 0:
                    // DPI.ToString() gives the same text that slider1_ValueChanged writes for a
                    // whole position, so both paths store the same form.
                    DPIValue1 = DPI.ToString();
                    break;
                case 1:
                    DPIValue2 = DPI.ToString();
                    break;
                case 2:
                    DPIValue3 = DPI.ToString();
                    break;
                case 3:
                    DPIValue4 = DPI.ToString();
                    break;
                case 4:
                    DPIValue5 = DPI.ToString();
                    break;
                case 5:
                    DPIValue6 = DPI.ToString();
                    break;
            }
        }



        /// <summary>
        /// Leaves all six levels unchecked; callers check one afterwards.
        /// </summary>
        public void clearCheck()
        {
            dPIButton1.SetCheck(false);
            dPIButton2.SetCheck(false);
            dPIButton3.SetCheck(false);
            dPIButton4.SetCheck(false);
            dPIButton5.SetCheck(false);
            dPIButton6.SetCheck(false);
        }

        private void dPIButton1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void dPIButton1_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Clearing first leaves only the clicked button checked.
            clearCheck();
            DPIButton bd = sender as DPIButton;
            // Set before the slider moves, so that slider1_ValueChanged, which reads currentLv,
            // stores the new position into the clicked level.
            currentLv = Convert.ToInt16(bd.Tag);
            // An LvValue of "1200" gives position 10; a value that is not a multiple of 100 within
            // 200 to 6200 gives -1 from FindIndex.
            slider1.Value = Array.FindIndex(DPIArray, var => var == Convert.ToInt32(bd.LvValue));
            bd.SetCheck(true);

            
        }
        /// <summary>
        /// Selects level i in code as a click would, taking the level number from the button's Tag;
        /// an i outside 0 to 5 only clears the checks.
        /// </summary>
        public void LvSwitch(int i)
        {
            clearCheck();
            switch (i)
            {
                case 0:
                    currentLv = Convert.ToInt16(dPIButton1.Tag);
                    // Every step up to 6200 fits in Int16; text that Convert.ToInt16 cannot parse
                    // throws.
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
                case 4:
                    currentLv = Convert.ToInt16(dPIButton5.Tag);
                    slider1.Value = Array.FindIndex(DPIArray, var => var == Convert.ToInt16(dPIButton5.LvValue));
                    dPIButton5.SetCheck(true);
                    break;
                case 5:
                    currentLv = Convert.ToInt16(dPIButton6.Tag);
                    slider1.Value = Array.FindIndex(DPIArray, var => var == Convert.ToInt16(dPIButton6.LvValue));
                    dPIButton6.SetCheck(true);
                    break;
            }
           
        }
        /// <summary>
        /// value is a slider position from 0 to 60; for example, 10 shows 1200.
        /// </summary>
        public void SetSlider(int value)
        {
            slider1.Value = value;
        }
        /// <summary>
        /// Stores the new position for the level in currentLv; for example, position 30 on level 4
        /// sets DPIValue5 to "30", which stands for 3200.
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
                case 4:
                    DPIValue5 = slider1.Value.ToString();
                    break;
                case 5:
                    DPIValue6 = slider1.Value.ToString();
                    break;
            }
        }
        /// <summary>
        /// Maps positions 0 to 7 onto 17 to 24 in order and position 8 onto 16; any other value,
        /// including positions 9 to 60, gives 0.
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
