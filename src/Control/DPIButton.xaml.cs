/*
 * A level button with a numeric text box. Each key pressed in the box restarts a one-second timer.
 * When the timer fires, the text is snapped to a step of DPIControlA.DPIArray, written back, and
 * reported through DPIValue_Event as a slider position together with this button's Tag. Typed
 * input only lets digits through. The selected flag is a dependency property whose setter also
 * raises PropertyChanged.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Threading;

namespace G95Driver.Control
{
	/// <summary>
	/// Interaction logic for DPIButton.xaml
	/// </summary>
	public partial class DPIButton : UserControl, INotifyPropertyChanged
	{


        public int[] DPIArray = new int[61];

        /// <summary>
        /// Set by txt_PreviewKeyDown; ConvertNumber reads and rewrites its text.
        /// </summary>
        TextBox txt;
        /// <summary>
        /// The first argument is a slider position from 0 to 60, and the second is the sending
        /// button's Tag as text.
        /// </summary>
        public delegate void DPIValue(int LVDpi,string Index);
        public event DPIValue DPIValue_Event;

        public static DependencyProperty selectedProperty = DependencyProperty.Register("selected", typeof(Boolean), typeof(DPIButton), new PropertyMetadata(false));
        public string Lv
        {
            get { return (string)GetValue(LvProperty); }
            set { SetValue(LvProperty, value); }
        }
        public static DependencyProperty LvProperty = DependencyProperty.Register("Lv", typeof(string), typeof(DPIButton), new PropertyMetadata("等级"));

        public string LvValue
        {
            get { return (string)GetValue(LvValueProperty); }
            set { SetValue(LvValueProperty, value); }
        }
        public static DependencyProperty LvValueProperty = DependencyProperty.Register("LvValue", typeof(string), typeof(DPIButton), new PropertyMetadata("100"));
      
       
        public bool selected
        {
            get { return (bool)GetValue(selectedProperty); }
            // Code that sets selected through this property also raises PropertyChanged; bindings
            // and styles that write selectedProperty go straight through SetValue and do not.
            set { SetValue(selectedProperty, value);OnPropertyChanged("selected"); }
        }

        public DispatcherTimer timer = new DispatcherTimer();

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }




		public DPIButton()
		{
            this.InitializeComponent();
            // Each key press restarts this timer, so conversion runs one second after the last key
            // rather than once per key.
            timer.Interval = TimeSpan.FromMilliseconds(1000);
            timer.Tick += new EventHandler(timer_Tick);
        }

        public void SetCheck(bool isCheck)
        {
            ck.IsChecked = isCheck;
        }
        /// <summary>
        /// Walks the 61 ascending steps and keeps the largest step not above the typed value,
        /// clamped to 200..6200. For example, 1250 passes 1200 and stops at 1300, which gives 1200.
        /// The loop always ends on a break because 6200 is itself the last step.
        /// </summary>
        public void ConvertNumber()
        {
            int dpi = 0;
            for (int i = 0;i< DPIControlA.DPIArray.Length;i++)
            {
                // Empty text counts as 200, and so does text that is no int: a paste with other
                // characters, or more digits than an int holds.
                if (string.IsNullOrEmpty(txt.Text) || !int.TryParse(txt.Text, out _))
                    txt.Text = "200";
                int value = Convert.ToInt32(txt.Text);
                if (value < 200)
                { dpi = 200; break; }
                else if (value > 6200)
                {dpi = 6200;break; }
                else if (DPIControlA.DPIArray[i] == value)
                {dpi = DPIControlA.DPIArray[i];break;}
                else if (value < DPIControlA.DPIArray[i])
                {
                    if (i > 0)
                        dpi = DPIControlA.DPIArray[i-1];
                    else
                        dpi = 200;
                    break;
                    }

            }



            txt.Text = dpi.ToString();
            // Steps are 100 apart starting at 200, so this is the step's position: 1200 gives 10,
            // 200 gives 0, 6200 gives 60.
            int index = (dpi / 100) - 2;

            // Tag must be set on the button, because ToString on a null Tag throws here.
            if (DPIValue_Event != null)
                DPIValue_Event(index, this.Tag.ToString());
        }
        public void timer_Tick(object sender, EventArgs e)
        {
            ConvertNumber();
            // Stopping after one tick makes each burst of typing convert once.
            timer.Stop();
        }
        private void tb_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex re = new Regex("[^0-9]+");
            // Handled blocks any composed text that contains a character other than 0-9.
            e.Handled = re.IsMatch(e.Text);
        }
        private void txt_PreviewKeyDown( object sender, KeyEventArgs e)
        {
            // txt is captured here, and the timer only starts after this, so txt is set whenever
            // ConvertNumber runs from a tick.
            txt = sender as TextBox;
            timer.Stop();
         
                timer.Start();

        }
















    }
}
