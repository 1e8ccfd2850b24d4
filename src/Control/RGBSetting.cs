using System.Windows;
using System.Windows.Controls;

namespace G95Driver.Control
{
    /// <summary>
    /// One colour channel: a 0-255 slider that raises MyColor_Event when it moves.
    /// </summary>
    public class ColorTrack : StackPanel
    {
        public delegate void ColorEvent();
        public event ColorEvent MyColor_Event;
        public Slider slider1 = new Slider { Minimum = 0, Maximum = 255, Width = 200, IsSnapToTickEnabled = true, TickFrequency = 1 };

        public ColorTrack(string name)
        {
            Orientation = Orientation.Horizontal;
            Children.Add(new TextBlock { Text = name, Width = 20 });
            Children.Add(slider1);
            var value = new TextBlock { Width = 30 };
            Children.Add(value);
            slider1.ValueChanged += (s, e) =>
            {
                value.Text = ((int)slider1.Value).ToString();
                if (MyColor_Event != null) MyColor_Event();
            };
        }
    }

    /// <summary>
    /// Red, green and blue sliders of the lighting page.
    /// </summary>
    public class RGBSetting : UserControl
    {
        public ColorTrack TrR = new ColorTrack("R");
        public ColorTrack TrG = new ColorTrack("G");
        public ColorTrack TrB = new ColorTrack("B");

        public RGBSetting()
        {
            var panel = new StackPanel();
            panel.Children.Add(TrR);
            panel.Children.Add(TrG);
            panel.Children.Add(TrB);
            Content = panel;
        }
    }
}
