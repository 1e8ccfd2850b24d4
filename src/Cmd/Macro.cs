/*
 * Holds one macro's settings as a serializable, bindable record: its list number, name, id, repeat
 * count, type, a delay flag, a new-macro flag and its step data. Each property setter stores the
 * value and raises PropertyChanged with its own name, except MacroItemData.
 */
using System;
using System.ComponentModel;

namespace G95Driver.Cmd
{
    [Serializable]
    public class Macro : INotifyPropertyChanged
    {
        private int number;
        private string macroName;
        private int macroID;
        /// <summary>
        /// This is a plain int with no range check here, so zero or negative counts are stored as
        /// given.
        /// </summary>
        private int repeateTime;
        private int macroType;
        private bool delayType;
        private bool isNewMacro;
        private MacroDatas macroItemData;

        public int Number
        {
            get { return number; }
            set
            {
                number = value;
                this.OnPropertyChanged("Number");
            }
        }

        public string MacroName
        {
            get { return macroName; }
            set
            {
                macroName = value;
                this.OnPropertyChanged("MacroName");
            }
        }

        public int MacroID
        {
            get { return macroID; }
            set
            {
                macroID = value;
                this.OnPropertyChanged("MacroID");
            }
        }

        public int RepeateTime
        {
            get { return repeateTime; }
            set
            {
                repeateTime = value;
                this.OnPropertyChanged("RepeateTime");
            }
        }

        public int MacroType
        {
            get { return macroType; }
            set
            {
                macroType = value;
                this.OnPropertyChanged("MacroType");
            }
        }

        public bool DelayType
        {
            get { return delayType; }
            set
            {
                delayType = value;
                this.OnPropertyChanged("DelayType");
            }
        }

        public bool IsNewMacro
        {
            get { return isNewMacro; }
            set
            {
                isNewMacro = value;
                this.OnPropertyChanged("IsNewMacro");
            }
        }

        /// <summary>
        /// This setter raises no PropertyChanged, so a bound view does not refresh when the whole
        /// MacroDatas object is replaced.
        /// </summary>
        public MacroDatas MacroItemData { get => macroItemData; set => macroItemData = value; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, the setters only store their values.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
