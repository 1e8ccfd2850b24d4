/*
 * Holds one mouse profile as plain data: the button assignments, macros, light settings, seven DPI
 * values with the active level, report rate, the quick-switch options and a link choice. DPIOne is
 * the only member that raises PropertyChanged, so bindings to any other field or property are not
 * refreshed when it changes.
 */
using G95Driver.MainTab;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SYRONOR;

namespace G95Driver.Cmd
{
    public class DriverEntity : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The setter swaps the whole collection without a change notification; an
        /// ObservableCollection reports only edits made inside it to bound views.
        /// </summary>
        public ObservableCollection<KeySetting> Key_List
        {
            get { return key_List; }
            set { key_List = value; }
        }
        public List<Macro> MacroList
        {
            get { return macroList; }
            set { macroList = value; }
        }
        private ObservableCollection<KeySetting> key_List = new ObservableCollection<KeySetting>();
        private List<Macro> macroList=new List<Macro>();
        public LightSetting Light_Setting;
        public int DPIOne
        {
            get { return dPIOne; }
            set { dPIOne = value; OnPropertyChanged("DPIOne"); }
        }
        private int dPIOne;
        public int DPITwo;
        public int DPIThree;
        public int DPIFour;
        public int DPIFive;
        public int DPISix;
        public int DPISeven;
        public int CurrentDPILv;
        public int ReportRate;
        public int LightLEDZA;
        public int LightLogo;
        public int LightLEDZB;
        public int DoubleClick;

        #region Switch快速调节
        public int WheelSpeed;
        public int DPISwitch;
        public int AngleSnap;
        public int MousePoint;
        public int MouseSpeedaccuracy;
        public int WheelPage;
        #endregion

        public bool IsChooseLink {
            get { return isChooseLink; }
            set { isChooseLink = value; }
        }
        public string linkName {
            get { return isLinkName; }
            set { isLinkName = value; }
        }

        private bool isChooseLink;
        private string isLinkName;

        #region INotify接口的实现 属性变更通知
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raising with no subscribers does nothing; the method is virtual, so a subclass can
        /// change how notifications are sent.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
