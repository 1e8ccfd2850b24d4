/*
 * Holds one mouse profile as an object graph of settings. The root profile owns a device name, an
 * observable list of per-key assignments, a lighting object, a pointer-parameter object, a 9-byte
 * macro relation buffer and an observable macro list. Every member starts non-null except the
 * lighting color list. The classes implement change notification, but only the key assignment's
 * IsSetting setter raises it. Every other setter and public field changes silently, so bound views
 * must be refreshed another way.
 */
using G95Driver.Cmd;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;

namespace G95Driver
{
    /// <summary>
    /// Serializable, so the whole graph reachable from its fields can be written by .NET
    /// serialization, including the nested key, light and parameter objects.
    /// </summary>
    [Serializable]
    public class MouseProfileEntity : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as an empty collection, so callers can add keys without a null check. Replacing
        /// it through the setter raises no notification.
        /// </summary>
        private ObservableCollection<KeyCommon> key_List = new ObservableCollection<KeyCommon>();
        private string deciveName = string.Empty;
        private LightCommon lightentity = new LightCommon();

        public string DeciveName
        {
            get { return deciveName; }
            set
            {
                deciveName = value;
            }
        }

        public ObservableCollection<KeyCommon> Key_List
        {
            get { return key_List; }
            set
            {
                key_List = value;
            }
        }
        public int G9State = 0;

        private MouseParameter _MouseParameter = new MouseParameter();

        public LightCommon Lightentity
        {
            get { return lightentity; }
            set
            {
                lightentity = value;
            }
        }

        public MouseParameter MouseParameterEntity
        {
            get { return _MouseParameter; }
            set
            {
                _MouseParameter = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. No setter in this class calls
        /// it, so callers must invoke it themselves after changing a member.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Fixed at 9 bytes when the profile is created. Code writing into it must stay within that
        /// length unless a new array is assigned.
        /// </summary>
        public byte[] MacroRelationByte = new byte[9];
        /// <summary>
        /// Private wrapper that reads and writes the same array as the public field, with no copy
        /// in between.
        /// </summary>
        private byte[] macroRelationByte
        {
            get
            {
                return MacroRelationByte;
            }
            set
            {
                MacroRelationByte = value;
            }
        }

        private ObservableCollection<Macro> macroList = new ObservableCollection<Macro>();
        public ObservableCollection<Macro> MacroList
        {
            get { return macroList; }
            set
            {
                macroList = value;
            }
        }
    }

    [Serializable]
    public class KeyCommon : INotifyPropertyChanged
    {
		private bool isSetting = false;
		/// <summary>
		/// The only setter in these classes that raises PropertyChanged. Setting it to true or
		/// false always notifies, even when the value is unchanged.
		/// </summary>
		public bool IsSetting
        {
            get { return isSetting; }
            set
            {
                isSetting = value;
                this.OnPropertyChanged("IsSetting");
            }
        }

        /// <summary>
        /// Seven categories. A new key starts in the first one through _commonType.
        /// </summary>
        public enum CommonType
        {
            默认功能,
            鼠标功能,
            热键功能,
            电脑功能,
            多媒体,
            键盘宏,
            键盘命令
        }
        public string KeyText = string.Empty;
        /// <summary>
        /// Four bytes per key assignment, allocated empty for each new instance.
        /// </summary>
        public byte[] UsingByte = new byte[4];
        public CommonType _commonType = CommonType.默认功能;
        /// <summary>
        /// Defaults to 100, not 0, for a freshly created key.
        /// </summary>
        public int FunctionID = 100;

        private int _Keyindex = 0;
        public int KeyIndex
        {
            get { return _Keyindex; }
            set
            {
                _Keyindex = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }

    [Serializable]
    public class MouseParameter : INotifyPropertyChanged
    {
        private int dpilv = 0;
        public int DPILv
        {
            get { return dpilv; }
            set { dpilv = value; }
        }

        /// <summary>
        /// Six DPI slots, all starting at 0. DPILv is a separate integer next to them.
        /// </summary>
        public int DPIData1 = 0;
        public int DPIData2 = 0;
        public int DPIData3 = 0;
        public int DPIData4 = 0;
        public int DPIData5 = 0;
        public int DPIData6 = 0;
        /// <summary>
        /// The only parameter with a nonzero default. All the others start at 0.
        /// </summary>
        public int ReportingRate = 1000;
        public int DoubleClick = 0;
        public int Roller = 0;
        public int RollerPage = 0;
        public int MouseMoveSpeed = 0;
        public int MouseSpeedaccuracy = 0;
        public int DPISwitcth = 0;
        public int AngleSnap = 0;

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable]
    public class LightCommon : INotifyPropertyChanged
    {
        /// <summary>
        /// Allocated with 33 bytes per lighting object.
        /// </summary>
        public byte[] LightByte = new byte[33];
        public int ColorMode = 0;
        public int LEDNumber = 0;
        /// <summary>
        /// Unlike the other collections, this one is not initialized. Code that reads it must first
        /// assign a collection, or it will get a null reference.
        /// </summary>
        public ObservableCollection<System.Windows.Media.Color> CheckBokColorList;
        public int LightSpeed = 0;
        public int LightBright = 0;
        public int LEDOnOff = 0;
        public int ColorLoopIndex = 0;
        public int ColorBrightIndex = 0;
        public int ColorHuXiIndex = 0;

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }

    /// <summary>
    /// Not marked Serializable and has no change notification, unlike the other classes here.
    /// </summary>
    public class MacroEntity
    { 
        public string Name;
        public int ID;
        public int times;
        /// <summary>
        /// Every instance gets a 128-byte buffer, independent of the value in times or ID.
        /// </summary>
        public byte[] MacroData = new byte[128] ;
    }
}
