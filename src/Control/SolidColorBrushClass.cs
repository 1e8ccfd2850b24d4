/*
 * Wraps one SolidColorBrush so that replacing it raises PropertyChanged for "Sb" and bindings pick
 * up the new brush.
 */
using System.Windows.Media;
using System.ComponentModel;

namespace G95Driver.Control
{
    public class SolidColorBrushClass : INotifyPropertyChanged
    {
        /// <summary>
        /// Only assigning a new brush raises the event; changing the Color of the current brush
        /// does not.
        /// </summary>
        public SolidColorBrush Sb { get => sb; set { sb = value; OnPropertyChanged("Sb"); } }
        private SolidColorBrush sb = new SolidColorBrush();
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

}
