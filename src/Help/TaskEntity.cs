using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace G95Driver.Help
{
    /// <summary>
    /// One notice shown by TaskForm: title, text, an optional picture and a link.
    /// </summary>
    public class TaskEntity : INotifyPropertyChanged
    {
        private string taskTitle;
        private string contents;

        public string TaskTitle
        {
            get { return taskTitle; }
            set { taskTitle = value; OnPropertyChanged("TaskTitle"); }
        }

        public string Contents
        {
            get { return contents; }
            set { contents = value; OnPropertyChanged("Contents"); }
        }

        /// <summary>
        /// 1 = text only, else the picture at img is shown.
        /// </summary>
        public int TaskType { get; set; }
        public string img { get; set; }
        public string linkUrl { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public static class BindingDataManager
    {
        /// <summary>
        /// Binds source's property path to the target's dependency property.
        /// </summary>
        public static void BindMouseLightData(object source, string path, DependencyObject target, DependencyProperty dp)
        {
            BindingOperations.SetBinding(target, dp, new Binding(path) { Source = source });
        }
    }
}
