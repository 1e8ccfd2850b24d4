using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace G95Driver.Control
{
    /// <summary>
    /// A clickable element that shows an image and a text. The image follows the state: ImageUp
    /// normally, ImageHover under the mouse, ImageDown while pressed, ImageDisable when IsEnable
    /// is false. IsEnable is a drawn state only (false marks the chosen item); the element still
    /// raises its mouse events.
    /// </summary>
    public class IconTextButton : Border
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(IconTextButton),
            new PropertyMetadata(string.Empty, (d, e) => ((IconTextButton)d).label.Text = (string)e.NewValue));

        private readonly Image image = new Image { Stretch = Stretch.Uniform, MaxHeight = 48 };
        private readonly TextBlock label = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap };
        private ImageSource imageUp, imageHover, imageDown, imageDisable;
        private bool isEnable = true;
        private bool pressed;

        public IconTextButton()
        {
            var panel = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
            panel.Children.Add(image);
            panel.Children.Add(label);
            Child = panel;
            MinWidth = 24;
            MinHeight = 24;
            Margin = new Thickness(2);
            Padding = new Thickness(6, 2, 6, 2);
            BorderThickness = new Thickness(1);
            BorderBrush = Brushes.Gray;
            Cursor = Cursors.Hand;
            MouseEnter += (s, e) => ShowState();
            MouseLeave += (s, e) => { pressed = false; ShowState(); };
            PreviewMouseLeftButtonDown += (s, e) => { pressed = true; ShowState(); };
            PreviewMouseLeftButtonUp += (s, e) => { pressed = false; ShowState(); };
            ShowState();
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsEnable
        {
            get { return isEnable; }
            set { isEnable = value; ShowState(); }
        }

        public ImageSource ImageUp { get { return imageUp; } set { imageUp = value; ShowState(); } }
        public ImageSource ImageHover { get { return imageHover; } set { imageHover = value; ShowState(); } }
        public ImageSource ImageDown { get { return imageDown; } set { imageDown = value; ShowState(); } }
        public ImageSource ImageDisable { get { return imageDisable; } set { imageDisable = value; ShowState(); } }

        private void ShowState()
        {
            ImageSource shown = imageUp;
            if (!isEnable) shown = imageDisable ?? imageDown ?? imageUp;
            else if (pressed) shown = imageDown ?? imageUp;
            else if (IsMouseOver) shown = imageHover ?? imageUp;
            image.Source = shown;
            image.Visibility = shown == null ? Visibility.Collapsed : Visibility.Visible;
            Background = !isEnable ? Brushes.LightSkyBlue : IsMouseOver ? Brushes.Gainsboro : Brushes.WhiteSmoke;
            BorderBrush = !isEnable ? Brushes.SteelBlue : Brushes.Gray;
        }
    }

    public class SmallIconButton : IconTextButton
    {
    }

    public class BigIconButton : IconTextButton
    {
    }
}

namespace BrivoLor
{
    public class imageButton : G95Driver.Control.IconTextButton
    {
        /// <summary>
        /// True while a macro recording runs.
        /// </summary>
        public bool StartButton { get; set; }
    }
}

namespace SYRONOR
{
    public class IconButton : G95Driver.Control.IconTextButton
    {
    }
}

namespace Util.Controls
{
    public class MyRadioButton : System.Windows.Controls.RadioButton
    {
        public int KeyboardIndex { get; set; }
        public int MacroIndex { get; set; }
    }
}
