/*
 * Edits a copy of one macro step held in public int fields, and shows only the controls that the
 * step's kind uses. txtKey's key handler rewrites KeyValue at once. The OK release folds the combo
 * choices and number boxes into the fields and closes with true. Cancel closes with false,
 * possibly after KeyValue has already changed.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using G95Driver.Cmd;

namespace G95Driver.子界面
{
    /// <summary>
    /// Edits one macro step: its delay and, by its type, the key, the mouse button, the wheel
    /// direction, or the position. The results are read after ShowDialog() gives true.
    /// </summary>
    public partial class MacroEdit : Window
    {
        public int Delay;
        public int EventType;
        public int KeyValue;
        public int PointX;
        public int PointY;

        /// <summary>
        /// The order matches the five comButton labels (texts 8 to 12), so an index and a button
        /// code map both ways: IndexOf in the constructor, and a lookup by index on OK.
        /// </summary>
        private static readonly int[] MouseButtons = { Comconst.ML, Comconst.MR, Comconst.MM, Comconst.MF, Comconst.MB };

        public MacroEdit(LayerItem item)
        {
            InitializeComponent();
            Delay = item.Delay;
            EventType = item.EventType;
            KeyValue = item.KeyValue;
            PointX = item.PointX;
            PointY = item.PointY;
            txtDelay.Text = Delay.ToString();
            btnOK.Text = MyXml.liCurrentLan[48];
            btnCancel.Text = MyXml.liCurrentLan[49];
            // A key step matches none of the three flags, so it gets the press/release choice and
            // txtKey, with the button list hidden.
            bool isPoint = EventType == LayerItem.MouseMoveNow || EventType == LayerItem.MouseMoveWithPoint;
            bool isWheel = EventType == LayerItem.MousewheelUp || EventType == LayerItem.MousewheelDown;
            bool isMouse = EventType == LayerItem.MouseDown || EventType == LayerItem.MouseUp;
            panelPoint.Visibility = isPoint ? Visibility.Visible : Visibility.Collapsed;
            panelAction.Visibility = isPoint ? Visibility.Collapsed : Visibility.Visible;
            comButton.Visibility = isMouse ? Visibility.Visible : Visibility.Collapsed;
            txtKey.Visibility = isMouse || isWheel ? Visibility.Collapsed : Visibility.Visible;
            txtPointX.Text = item.PointX.ToString();
            txtPointY.Text = item.PointY.ToString();
            if (isWheel)
            {
                comAction.Items.Add(MyXml.liCurrentLan[17]);
                comAction.Items.Add(MyXml.liCurrentLan[18]);
                // Only WheelDown selects the second entry; any other KeyValue shows the first,
                // which OK turns into Wheel.
                comAction.SelectedIndex = KeyValue == Comconst.WheelDown ? 1 : 0;
            }
            else
            {
                comAction.Items.Add(MyXml.liCurrentLan[103]);
                comAction.Items.Add(MyXml.liCurrentLan[104]);
                comAction.SelectedIndex = EventType == LayerItem.KeyDown || EventType == LayerItem.MouseDown ? 0 : 1;
            }
            foreach (int lan in new[] { 8, 9, 10, 11, 12 })
            {
                comButton.Items.Add(MyXml.liCurrentLan[lan]);
            }
            // IndexOf gives -1 when KeyValue is not a button code, as for a key step, and Math.Max
            // turns that into 0 so the list always has a selection.
            comButton.SelectedIndex = Math.Max(0, Array.IndexOf(MouseButtons, KeyValue));
            txtKey.Text = KeyInterop.KeyFromVirtualKey(KeyValue).ToString();
        }

        private void txtKey_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            // With Alt held, or for F10, WPF reports Key.System and puts the real key in
            // SystemKey, so Alt+F records F.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            KeyValue = KeyInterop.VirtualKeyFromKey(key);
            txtKey.Text = key.ToString();
        }

        private void Number_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A composition holding any non-digit is dropped whole, so minus signs and letters
            // never enter the box.
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        private void btnOK_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            // On text that does not parse, such as an empty box, TryParse writes 0 into Delay.
            int.TryParse(txtDelay.Text, out Delay);
            bool first = comAction.SelectedIndex == 0;
            switch (EventType)
            {
                case LayerItem.KeyDown:
                case LayerItem.KeyUp:
                    // A step only flips between the down and up form of its own kind.
                    EventType = first ? LayerItem.KeyDown : LayerItem.KeyUp;
                    break;
                case LayerItem.MouseDown:
                case LayerItem.MouseUp:
                    EventType = first ? LayerItem.MouseDown : LayerItem.MouseUp;
                    KeyValue = MouseButtons[comButton.SelectedIndex];
                    break;
                case LayerItem.MousewheelUp:
                case LayerItem.MousewheelDown:
                    // Wheel steps keep their EventType and record the direction in KeyValue
                    // instead.
                    KeyValue = first ? Comconst.Wheel : Comconst.WheelDown;
                    break;
                default:
                    int.TryParse(txtPointX.Text, out PointX);
                    int.TryParse(txtPointY.Text, out PointY);
                    break;
            }
            // Setting DialogResult closes the window and makes ShowDialog return true, and the
            // caller reads the fields after that.
            DialogResult = true;
        }

        /// <summary>
        /// OK and Cancel swallow the press, so it does not reach the window's DragMove and
        /// the release still comes to them.
        /// </summary>
        private void btnOK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnCancel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            DialogResult = false;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
