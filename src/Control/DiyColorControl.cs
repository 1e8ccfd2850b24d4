using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace G95Driver.Control
{
    /// <summary>
    /// The seven colour slots of the lighting page. Each slot is a CheckBox whose Background is
    /// its colour; checking one unchecks the others (unless IsMulti) and raises ColorChanged with
    /// that slot as sender.
    /// </summary>
    public class DiyColorControl : UserControl
    {
        public List<CheckBox> MyListBorder = new List<CheckBox>();
        public CheckBox SelectedBorder;
        public bool IsMulti { get; set; }
        public event EventHandler ColorChanged;

        public DiyColorControl()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            for (int i = 0; i < 7; i++)
            {
                var slot = new CheckBox { Width = 28, Height = 28, Margin = new Thickness(2), Background = Brushes.White, Tag = i };
                slot.Checked += Slot_Checked;
                MyListBorder.Add(slot);
                panel.Children.Add(slot);
            }
            SelectedBorder = MyListBorder[0];
            Content = panel;
        }

        /// <summary>
        /// Checks the slots whose bits are set (bit 0 = slot 0).
        /// </summary>
        public int MultiIndex
        {
            set
            {
                for (int i = 0; i < MyListBorder.Count; i++)
                {
                    MyListBorder[i].IsChecked = (value & (1 << i)) != 0;
                }
            }
        }

        private void Slot_Checked(object sender, RoutedEventArgs e)
        {
            SelectedBorder = (CheckBox)sender;
            if (!IsMulti)
            {
                foreach (CheckBox slot in MyListBorder)
                {
                    if (slot != SelectedBorder) slot.IsChecked = false;
                }
            }
            if (ColorChanged != null) ColorChanged(SelectedBorder, EventArgs.Empty);
        }
    }
}
