/*
 * Holds one step of a macro as a serializable, bindable record: its order number, display text,
 * key code, delay, coordinates and a step type. Each setter stores the value and then raises
 * PropertyChanged with the property's own name, so a bound view refreshes that field. Two setters
 * also fill in dependent fields first: Delay writes the Sec text and EventType picks the ImgPath
 * icon. Both dependent fields raise their own change notice before the setter's main one.
 */
using System;
using System.ComponentModel;

namespace G95Driver.Cmd
{
    [Serializable]
    public class LayerItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Step types: the EventType codes that the icon switch below and
        /// SendingDataClass.MacroItemToBuff use.
        /// </summary>
        public const int KeyDown = 2;
        public const int KeyUp = 3;
        public const int MouseDown = 4;
        public const int MouseUp = 5;
        public const int MouseMoveNow = 6;
        public const int MousewheelUp = 8;
        public const int MousewheelDown = 9;
        public const int MouseMoveWithPoint = 10;

        /// <summary>
        /// These are WPF pack-style resource paths. EventType copies one of them into ImgPath at
        /// the moment it is set, so editing these fields afterwards does not change an ImgPath that
        /// is already assigned.
        /// </summary>
        public string HongDown = "/G95Driver;component/Resources/HongDown.png";
        public string HongUp = "/G95Driver;component/Resources/HongUpNew.png";
        public string PointIcon = "/G95Driver;component/Resources/places.png";

        private int num;
        private string content;
        private string myContent;
        private int keyValue;
        private string imgPath;
        private int delay;
        /// <summary>
        /// Holds display text derived from delay and set only through the Delay setter here,
        /// although Sec also has its own public setter.
        /// </summary>
        private string sec;
        private int eventType;
        private int pointX;
        private int pointY;

        public int Num
        {
            get { return num; }
            set
            {
                num = value;
                this.OnPropertyChanged("Num");
            }
        }

        public string Content
        {
            get { return content; }
            set
            {
                content = value;
                this.OnPropertyChanged("Content");
            }
        }

        public string MyContent
        {
            get { return myContent; }
            set
            {
                myContent = value;
                this.OnPropertyChanged("MyContent");
            }

        }

        public int KeyValue
        {
            get { return keyValue; }
            set
            {
                keyValue = value;
                this.OnPropertyChanged("KeyValue");
            }
        }

        public string ImgPath
        {
            get { return imgPath; }
            set
            {
                imgPath = value;
                this.OnPropertyChanged("ImgPath");
            }
        }

        public int Delay
        {
            get { return delay; }
            set
            {
                delay = value;
                // Sec is rebuilt on every Delay assignment, so a listener sees "Sec" before
                // "Delay". For example, Delay = 50 gives Sec "50ms", and Delay = 0 gives "0ms".
                this.Sec = this.delay + "ms";
                this.OnPropertyChanged("Delay");
            }
        }

        public string Sec
        {
            get { return sec; }
            set
            {
                sec = value;
                this.OnPropertyChanged("Sec");
            }
        }

        public int EventType
        {
            get { return eventType; }
            set
            {
                eventType = value;
                // Presses and wheel-down share the HongDown icon, releases and wheel-up share
                // HongUp, and both move types share PointIcon. A code not listed, such as 1 or 7,
                // matches no case and leaves ImgPath at its previous value, which may still be
                // null.
                switch (this.eventType)
                {
                    case KeyDown:
                        this.ImgPath = this.HongDown;
                        break;
                    case KeyUp:
                        this.ImgPath = this.HongUp;
                        break;
                    case MouseDown:
                        this.ImgPath = this.HongDown;
                        break;

                    case MouseUp:
                        this.ImgPath = this.HongUp;
                        break;
                    case MouseMoveNow:
                        this.ImgPath = this.PointIcon;
                        break;
                    case MousewheelUp:
                        this.ImgPath = this.HongUp;
                        break;
                    case MousewheelDown:
                        this.ImgPath = this.HongDown;
                        break;
                    case MouseMoveWithPoint:
                        this.ImgPath = this.PointIcon;
                        break;
                }
                // ImgPath has already raised its own notice inside the switch, so "EventType" is
                // always the last notice raised by this setter.
                this.OnPropertyChanged("EventType");
            }
        }

        public int PointX
        {
            get { return pointX; }
            set
            {
                pointX = value;
                this.OnPropertyChanged("PointX");
            }
        }

        public int PointY
        {
            get { return pointY; }
            set
            {
                pointY = value;
                this.OnPropertyChanged("PointY");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // If no handler is subscribed, nothing is raised and the setter only stores the value.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
