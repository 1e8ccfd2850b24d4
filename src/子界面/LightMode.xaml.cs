/*
 * Lighting-effect settings page for the keyboard profile held in
 * MainWindow.MainProfileEntity.Lightentity, which every handler here reads or writes. ControlInit
 * and GetSevenColorInProfile copy the stored mode, speed, brightness, colour slot and swatch
 * colours into the combo boxes and diyColorControl1. The user then recolours the selected swatch
 * from the palette image (click or drag on canvas1), from baseColorControl1 or from the RGBValue
 * sliders, and each of these paths mirrors the colour into the others. A mode change goes through
 * ColorControlPower to enable or hide controls. Saving packs everything into LightByte, sends it
 * with SendingDataClass.SetLEDmode and stores it with KBSQLManage, and reset rebuilds the defaults
 * and then runs that same save path.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using G95Driver.Cmd;

namespace G95Driver.子界面
{
    /// <summary>
    /// LightMode.xaml 的交互逻辑
    /// </summary>
    public partial class LightMode : UserControl
    {
        /// <summary>
        /// 灯光特效模式
        /// </summary>
        public enum ColorMode
        {
            /// <summary>
            /// The color auto loop
            /// </summary>
            ColorAutoLoop,

            /// <summary>
            /// The always
            /// </summary>
            Always,

            /// <summary>
            /// The seven color loop
            /// </summary>
            SevenColorLoop,

            /// <summary>
            /// The double color
            /// </summary>
            DoubleColor,
            /// <summary>
            /// The color off
            /// </summary>
            ColorOff
        }

        /// <summary>
        /// 7色灯图像
        /// </summary>
        public System.Drawing.Bitmap Map;

        /// <summary>
        /// 是否已经在自定义面板上拖动颜色来改过设置
        /// </summary>
        public bool IsDraw = false;

        /// <summary>
        /// 7色灯控制器
        /// </summary>
        public System.Collections.Generic.List<System.Windows.Media.SolidColorBrush> CopySCBList = new System.Collections.Generic.List<System.Windows.Media.SolidColorBrush>();

        /// <summary>
        /// 7色灯控制器
        /// </summary>
        public LightMode()
        {
            this.InitializeComponent();

            // The palette image is loaded from a Resources folder beside the executable, so the
            // file must exist there when the control is constructed.
            string file = System.Windows.Forms.Application.StartupPath + "\\Resources\\Canvas.png";
            System.Windows.Controls.Image myImage = new System.Windows.Controls.Image();
            // The BitmapImage is used only to read the image's pixel width and height for the next
            // allocation.
            myImage.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(file));
            var bitmapSource = (System.Windows.Media.Imaging.BitmapSource)myImage.Source;

            Map = new System.Drawing.Bitmap(bitmapSource.PixelWidth, bitmapSource.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            Map.Dispose();
            // Map ends up holding the palette file's pixels. DragDelta and the click handler pass
            // canvas coordinates straight to GetPixel, so the image must be at least as large as
            // canvas1 in pixels, or GetPixel throws for points near the far edges.
            Map = new System.Drawing.Bitmap(file);

            // All three sliders share one handler, which rebuilds the colour from all three slider
            // values, so moving any one of them repaints the selected swatch.
            RGBValue.TrR.MyColor_Event += this.TrR_MyColor_Event;
            RGBValue.TrG.MyColor_Event += this.TrR_MyColor_Event;
            RGBValue.TrB.MyColor_Event += this.TrR_MyColor_Event;
        }

        /// <summary>
        /// Gets the seven color in profile.
        /// </summary>
        public void GetSevenColorInProfile()
        {
            // The loop runs over the profile's colour list, so diyColorControl1 must have at least
            // as many swatches as that list has entries.
            for (int i = 0; i < MainWindow.MainProfileEntity.Lightentity.CheckBokColorList.Count; i++)
            {
                diyColorControl1.MyListBorder[i].Background = new System.Windows.Media.SolidColorBrush(MainWindow.MainProfileEntity.Lightentity.CheckBokColorList[i]);
            }
        }

        /// <summary>
        /// 流程数据绑定
        /// </summary>
        public void Bind()
        {
            this.ControlInit();
        }

        /// <summary>
        /// 流程控件内值初始化
        /// </summary>
        public void ControlInit()
        {
            // ColorMode is stored as the combo index plus one (see the save handler). Stored
            // values 1 to 4 select indices 0 to 3, and anything else, including the 5 written for
            // off, selects index 4. Modes 2 to 4 each remember their own colour slot: the slot's
            // swatch is checked and copied into LEDNumber before the slot combo is set below.
            switch (MainWindow.MainProfileEntity.Lightentity.ColorMode)
            {
                case 1:
                    comMode.SelectedIndex = 0;
                    break;
                case 2:
                    comMode.SelectedIndex = 1;
                    diyColorControl1.MyListBorder[MainWindow.MainProfileEntity.Lightentity.ColorBrightIndex].IsChecked = true;
                    MainWindow.MainProfileEntity.Lightentity.LEDNumber = MainWindow.MainProfileEntity.Lightentity.ColorBrightIndex;
                    break;
                case 3:
                    comMode.SelectedIndex = 2;
                    diyColorControl1.MyListBorder[MainWindow.MainProfileEntity.Lightentity.ColorHuXiIndex].IsChecked = true;
                    MainWindow.MainProfileEntity.Lightentity.LEDNumber = MainWindow.MainProfileEntity.Lightentity.ColorHuXiIndex;
                    break;
                case 4:
                    comMode.SelectedIndex = 3;
                    diyColorControl1.MyListBorder[MainWindow.MainProfileEntity.Lightentity.ColorLoopIndex].IsChecked = true;
                    MainWindow.MainProfileEntity.Lightentity.LEDNumber = MainWindow.MainProfileEntity.Lightentity.ColorLoopIndex;
                    break;
                default:
                    comMode.SelectedIndex = 4;
                    break;
            }

            // Brightness and speed are stored as combo indices and are used here without
            // conversion.
            comLightBreather.SelectedIndex = MainWindow.MainProfileEntity.Lightentity.LightBright;
            comBreatherFrame.SelectedIndex = MainWindow.MainProfileEntity.Lightentity.LightSpeed;
            // This line must run after the switch, because the switch rewrites LEDNumber for modes
            // 2 to 4. For example, with ColorMode 3 and ColorHuXiIndex 4, comMode shows index 2
            // and comLightColor shows index 4.
            comLightColor.SelectedIndex = MainWindow.MainProfileEntity.Lightentity.LEDNumber;
        }

        /// <summary>
        /// 灯光图层拖动
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.Primitives.DragDeltaEventArgs"/> instance containing the event data.</param>
        private void DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // The new position is the thumb's current canvas position plus the drag offset. It is
            // then clamped so that the whole thumb stays inside canvas1.
            double left = Canvas.GetLeft(thumb1) + e.HorizontalChange;
            double top = Canvas.GetTop(thumb1) + e.VerticalChange;

            //这里是判断边界
            if (left < 0)
            {
                left = 0;
            }
            if (top < 0)
            {
                top = 0;
            }
            // The right and bottom limits are the canvas size minus the thumb size. For example,
            // with a canvas width of 200 and a thumb width of 20, a computed left of 195 becomes
            // 180.
            if (left + thumb1.Width >= canvas1.Width)
            {
                left = canvas1.Width - thumb1.Width;
            }
            if (top + thumb1.Height >= canvas1.Height)
            {
                top = canvas1.Height - thumb1.Height;
            }

            // The pixel 5 right of and 5 below the thumb's clamped top-left corner is sampled,
            // with the fractional part truncated by the casts. For example, a left of 40.7 and a
            // top of 12.2 read pixel (45,17). The bitmap's alpha is kept in the swatch brush.
            var color = Map.GetPixel((int)left + 5, (int)top + 5);
            diyColorControl1.SelectedBorder.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));

            // The sliders are set to the same components so that they agree with the swatch that
            // was just painted.
            RGBValue.TrR.slider1.Value = color.R;
            RGBValue.TrG.slider1.Value = color.G;
            RGBValue.TrB.slider1.Value = color.B;

            // The thumb is moved after sampling, and it uses the same clamped values, so the
            // sampled pixel matches where the thumb ends up.
            Canvas.SetLeft(thumb1, left);
            Canvas.SetTop(thumb1, top);
        }

        /// <summary>
        /// 取色板取色处理
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void canvas1_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marking the event handled stops the click from bubbling on to parent elements.
            e.Handled = true;
            // The position is taken relative to the element that raised the event, which is the
            // coordinate space used for both Canvas.SetLeft/SetTop and the bitmap lookup.
            System.Windows.Point p = System.Windows.Input.Mouse.GetPosition(e.Source as FrameworkElement);
            // Clicks within 10 units of the top or left edge are ignored. Otherwise the thumb's
            // corner is placed 10 up and left of the pointer, and the thumb's centre pixel is read,
            // as when dragging. Example: a click at (50,60) moves the thumb to (40,50) and samples
            // pixel (45,55).
            if (p.X > 10 && p.Y > 10)
            {
                Canvas.SetLeft(thumb1, p.X - 10);
                Canvas.SetTop(thumb1, p.Y - 10);
                System.Drawing.Color myColor = Map.GetPixel((int)p.X - 5, (int)p.Y - 5);
                diyColorControl1.SelectedBorder.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B));

                RGBValue.TrR.slider1.Value = myColor.R;
                RGBValue.TrG.slider1.Value = myColor.G;
                RGBValue.TrB.slider1.Value = myColor.B;
            }
        }

        /// <summary>
        /// Trs the r_ my color_ event.
        /// </summary>
        public void TrR_MyColor_Event()
        {
            // Alpha is fixed at 255, and each slider value is cast to byte, which drops any
            // fraction (127.9 gives 127).
            var color = System.Drawing.Color.FromArgb(255, (byte)RGBValue.TrR.slider1.Value, (byte)RGBValue.TrG.slider1.Value, (byte)RGBValue.TrB.slider1.Value);
            this.diyColorControl1.SelectedBorder.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
        }

        /// <summary>
        /// 保存数值
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void btnSave_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Combo indices are saved as the profile values. The mode is stored one higher than
            // its index, so off (index 4) is saved as 5.
            MainWindow.MainProfileEntity.Lightentity.LightBright = (byte)comLightBreather.SelectedIndex;
            MainWindow.MainProfileEntity.Lightentity.LightSpeed = (byte)comBreatherFrame.SelectedIndex;
            MainWindow.MainProfileEntity.Lightentity.LEDNumber = (byte)comLightColor.SelectedIndex;
            MainWindow.MainProfileEntity.Lightentity.ColorMode = (byte)(comMode.SelectedIndex + 1);

            // Byte 2 carries the speed and byte 3 the brightness; both are copied from the profile
            // values set just above.
            MainWindow.MainProfileEntity.Lightentity.LightByte[2] = (byte)MainWindow.MainProfileEntity.Lightentity.LightSpeed;
            MainWindow.MainProfileEntity.Lightentity.LightByte[3] = (byte)MainWindow.MainProfileEntity.Lightentity.LightBright;

            // Auto loop (index 0) and off write no slot byte, so bytes 26 to 28 keep their
            // previous values. The slot is also kept in the mode's own index, from which a load
            // rebuilds bytes 26 to 28 and LEDNumber.
            switch (comMode.SelectedIndex)
            {
                case 1:
                    // Constant mode (index 1) keeps its slot in byte 27.
                    MainWindow.MainProfileEntity.Lightentity.LightByte[27] = (byte)MainWindow.MainProfileEntity.Lightentity.LEDNumber;
                    MainWindow.MainProfileEntity.Lightentity.ColorBrightIndex = MainWindow.MainProfileEntity.Lightentity.LEDNumber;
                    break;
                case 2:
                    // Index 2 keeps its slot in byte 28.
                    MainWindow.MainProfileEntity.Lightentity.LightByte[28] = (byte)MainWindow.MainProfileEntity.Lightentity.LEDNumber;
                    MainWindow.MainProfileEntity.Lightentity.ColorHuXiIndex = MainWindow.MainProfileEntity.Lightentity.LEDNumber;
                    break;
                case 3:
                    // Index 3 keeps its slot in byte 26.
                    MainWindow.MainProfileEntity.Lightentity.LightByte[26] = (byte)MainWindow.MainProfileEntity.Lightentity.LEDNumber;
                    MainWindow.MainProfileEntity.Lightentity.ColorLoopIndex = MainWindow.MainProfileEntity.Lightentity.LEDNumber;
                    break;
            }
            // For off, byte 1 is set to the constant-mode value 1 and byte 4 to 90, as the
            // existing comment describes. Every other mode writes its index plus one into byte 1
            // and clears byte 4.
            if (comMode.SelectedIndex == 4)
            {
                //关灯的时候开启键盘单色模式，当作关灯
                MainWindow.MainProfileEntity.Lightentity.LightByte[1] = 1;
                MainWindow.MainProfileEntity.Lightentity.LightByte[4] = 90;
            }
            else
            {
                MainWindow.MainProfileEntity.Lightentity.LightByte[1] = (byte)(comMode.SelectedIndex + 1);
                MainWindow.MainProfileEntity.Lightentity.LightByte[4] = 0;
            }

            // Each swatch i fills three consecutive bytes starting at 5: swatch 0 uses bytes 5 to
            // 7 and swatch 1 uses bytes 8 to 10. With seven swatches the last one uses bytes 23 to
            // 25, just before the slot bytes. Each background must be a SolidColorBrush or the
            // cast throws, and CheckBokColorList needs an entry for every swatch.
            for (int i = 0; i < diyColorControl1.MyListBorder.Count; i++)
            {
                MainWindow.MainProfileEntity.Lightentity.CheckBokColorList[i] = ((System.Windows.Media.SolidColorBrush)diyColorControl1.MyListBorder[i].Background).Color;
                // Each colour channel is converted by ChangeColorToData before it is written, so
                // the stored list keeps the full colour while LightByte holds the converted
                // values.
                MainWindow.MainProfileEntity.Lightentity.LightByte[i * 3 + 5] = SendingDataClass.ChangeColorToData(MainWindow.MainProfileEntity.Lightentity.CheckBokColorList[i].R);
                MainWindow.MainProfileEntity.Lightentity.LightByte[i * 3 + 6] = SendingDataClass.ChangeColorToData(MainWindow.MainProfileEntity.Lightentity.CheckBokColorList[i].G);
                MainWindow.MainProfileEntity.Lightentity.LightByte[i * 3 + 7] = SendingDataClass.ChangeColorToData(MainWindow.MainProfileEntity.Lightentity.CheckBokColorList[i].B);
            }
            // The device is sent the packet only after every byte above has been filled in.
            SendingDataClass.SetLEDmode();

            // The settings are saved under the profile currently in use, after they are sent to
            // the device.
            KBSQLManage.UpdateLightData(MainWindow.IsUsingProfileID, MainWindow.MainProfileEntity.Lightentity);

        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void btnSave_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The press is swallowed here; the save runs on the button-up handler.
            e.Handled = true;
        }

        /// <summary>
        /// 切换灯光模式
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void comMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any multi-selection in the swatch control is turned off on every mode change.
            this.diyColorControl1.IsMulti = false;
            // If the swatches were changed by dragging on the custom panel, they are restored from
            // CopySCBList and the flag is cleared before the new mode is applied.
            if (IsDraw)
            {
                IsDraw = false;
                CopyListSettingValue();
            }
            // Combo indices 0 to 4 map to the enum members in declaration order. Any other index,
            // such as -1 when nothing is selected, leaves the controls unchanged.
            switch (this.comMode.SelectedIndex)
            {
                case 0:
                    ColorControlPower(ColorMode.ColorAutoLoop);
                    break;
                case 1:
                    ColorControlPower(ColorMode.Always);
                    break;
                case 2:
                    ColorControlPower(ColorMode.SevenColorLoop);
                    break;
                case 3:
                    ColorControlPower(ColorMode.DoubleColor);
                    break;
                case 4:
                    ColorControlPower(ColorMode.ColorOff);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 切换灯光颜色
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void comLightColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The colour-slot combo's index is used directly as the swatch index, so the combo and
            // the swatch list must list their items in the same order.
            this.diyColorControl1.MyListBorder[this.comLightColor.SelectedIndex].IsChecked = true;
        }

        /// <summary>
        /// 灯光模式控制
        /// </summary>
        /// <param name="MyMode">My mode.</param>
        public void ColorControlPower(ColorMode MyMode)
        {
            // comBreatherFrame holds the speed and comLightBreather the brightness. Auto loop
            // enables speed and brightness but not the slot. Constant and the fourth mode disable
            // only speed. The seven-colour mode enables all three, and off disables all three. The
            // five colour-editing elements copy baseColorControl1's visibility, which is Hidden
            // for auto loop and off and Visible otherwise.
            switch (MyMode)
            {
                case ColorMode.ColorAutoLoop:
                    this.comBreatherFrame.IsEnabled = true;
                    this.comLightBreather.IsEnabled = true;
                    comLightColor.IsEnabled = false;
                    // Hidden keeps the elements' layout space, so the page does not reflow when
                    // the mode switches.
                    this.baseColorControl1.Visibility = Visibility.Hidden;
                    this.diyColorControl1.Visibility = this.baseColorControl1.Visibility;
                    this.canvas1.Visibility = this.baseColorControl1.Visibility;
                    this.RGBValue.Visibility = this.baseColorControl1.Visibility;
                    this.TextBlockbackcolor.Visibility = this.baseColorControl1.Visibility;
                    this.TxtBaseColor.Visibility = this.baseColorControl1.Visibility;
                    break;
                case ColorMode.Always:
                    this.comBreatherFrame.IsEnabled = false;
                    this.comLightBreather.IsEnabled = true;
                    comLightColor.IsEnabled = true;
                    this.baseColorControl1.Visibility = Visibility.Visible;
                    this.diyColorControl1.Visibility = this.baseColorControl1.Visibility;
                    this.canvas1.Visibility = this.baseColorControl1.Visibility;
                    this.RGBValue.Visibility = this.baseColorControl1.Visibility;
                    this.TextBlockbackcolor.Visibility = this.baseColorControl1.Visibility;
                    this.TxtBaseColor.Visibility = this.baseColorControl1.Visibility;
                    break;
                case ColorMode.SevenColorLoop:
                    this.comBreatherFrame.IsEnabled = true;
                    this.comLightBreather.IsEnabled = true;
                    comLightColor.IsEnabled = true;
                    this.baseColorControl1.Visibility = Visibility.Visible;
                    this.diyColorControl1.Visibility = this.baseColorControl1.Visibility;
                    this.canvas1.Visibility = this.baseColorControl1.Visibility;
                    this.RGBValue.Visibility = this.baseColorControl1.Visibility;
                    this.TextBlockbackcolor.Visibility = this.baseColorControl1.Visibility;
                    this.TxtBaseColor.Visibility = this.baseColorControl1.Visibility;
                    break;
                case ColorMode.DoubleColor:
                    this.comBreatherFrame.IsEnabled = false;
                    this.comLightBreather.IsEnabled = true;
                    comLightColor.IsEnabled = true;
                    this.baseColorControl1.Visibility = Visibility.Visible;
                    this.diyColorControl1.Visibility = this.baseColorControl1.Visibility;
                    this.canvas1.Visibility = this.baseColorControl1.Visibility;
                    this.RGBValue.Visibility = this.baseColorControl1.Visibility;
                    this.TextBlockbackcolor.Visibility = this.baseColorControl1.Visibility;
                    this.TxtBaseColor.Visibility = this.baseColorControl1.Visibility;
                    break;
                case ColorMode.ColorOff:
                    this.comBreatherFrame.IsEnabled = false;
                    this.comLightBreather.IsEnabled = false;
                    comLightColor.IsEnabled = false;
                    this.baseColorControl1.Visibility = Visibility.Hidden;
                    this.diyColorControl1.Visibility = this.baseColorControl1.Visibility;
                    this.canvas1.Visibility = this.baseColorControl1.Visibility;
                    this.RGBValue.Visibility = this.baseColorControl1.Visibility;
                    this.TextBlockbackcolor.Visibility = this.baseColorControl1.Visibility;
                    this.TxtBaseColor.Visibility = this.baseColorControl1.Visibility;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 底色改变
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void baseColorControl1_ColorChanged(object sender, System.EventArgs e)
        {
            // Preset colours apply only while the selected swatch is checked; otherwise the click
            // does nothing.
            if (this.diyColorControl1.SelectedBorder.IsChecked == true)
            {
                // The sender must be the clicked preset Border. Its brush object itself is
                // assigned to the swatch, not a copy, and it must be a SolidColorBrush for the
                // slider update below.
                var border = sender as System.Windows.Controls.Border;
                this.diyColorControl1.SelectedBorder.Background = border.Background;

                var color = ((SolidColorBrush)border.Background).Color;

                RGBValue.TrR.slider1.Value = color.R;
                RGBValue.TrG.slider1.Value = color.G;
                RGBValue.TrB.slider1.Value = color.B;
            }
        }

        /// <summary>
        /// 恢复出厂设置
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void btnReset_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// 恢复出厂设置
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void btnReset_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The reset runs only when the confirmation dialog returns true; a cancel or a closed
            // dialog leaves everything unchanged.
            ifMsg ifmsg = new ifMsg("立即恢默认灯光设定？");
            ifmsg.Owner = System.Windows.Application.Current.MainWindow;
            bool? result = ifmsg.ShowDialog();
            if (result == true)
            {
                // The combos are set before the profile is replaced, so the mode change first
                // adjusts the controls for auto loop. ControlInit then overwrites them from the
                // new defaults.
                comMode.SelectedIndex = 0;
                comLightBreather.SelectedIndex = 0;
                diyColorControl1.MultiIndex = 127;
                // A fresh LightCommon replaces the profile's light settings, and its colour list
                // and LightByte are then filled from FunctionClass defaults.
                MainWindow.MainProfileEntity.Lightentity = new LightCommon();
                MainWindow.MainProfileEntity.Lightentity.CheckBokColorList = FunctionClass.GetCheckBoxDefaultColor();
                MainWindow.MainProfileEntity.Lightentity.LightByte = FunctionClass.GetDefaultLightByte();
                // All three per-mode slots default to 5.
                MainWindow.MainProfileEntity.Lightentity.ColorBrightIndex = 5;
                MainWindow.MainProfileEntity.Lightentity.ColorHuXiIndex = MainWindow.MainProfileEntity.Lightentity.ColorBrightIndex;
                MainWindow.MainProfileEntity.Lightentity.ColorLoopIndex = MainWindow.MainProfileEntity.Lightentity.ColorBrightIndex;
                MainWindow.MainProfileEntity.Lightentity.ColorMode = 2;
                // ControlInit takes the case for ColorMode 2, so it replaces this LEDNumber of 6
                // with ColorBrightIndex, giving 5 and comLightColor index 5.
                MainWindow.MainProfileEntity.Lightentity.LEDNumber = 6;
                MainWindow.MainProfileEntity.Lightentity.LightBright = 0;
                MainWindow.MainProfileEntity.Lightentity.LightSpeed = 1;
                MainWindow.MainProfileEntity.Lightentity.LEDOnOff = 0;
                // The swatches are refilled from the default colours before ControlInit runs, so
                // the swatch checked there already shows its default colour.
                GetSevenColorInProfile();
                this.ControlInit();
                // The save handler reads the combos and swatches, not the profile fields, so it
                // must run after GetSevenColorInProfile and ControlInit. It then sends the
                // defaults to the device and stores them.
                btnSave_PreviewMouseLeftButtonUp(sender, e);
            }
        }

        /// <summary>
        /// Copies the list setting value.
        /// </summary>
        public void CopyListSettingValue()
        {
            // An empty copy list leaves the swatches untouched. Otherwise CopySCBList must hold at
            // least as many brushes as there are swatches, and swatch i receives brush i.
            if (CopySCBList.Count > 0)
            {
                for (int i = 0; i < this.diyColorControl1.MyListBorder.Count; i++)
                {
                    this.diyColorControl1.MyListBorder[i].Background = CopySCBList[i];
                }
            }
        }

        /// <summary>
        /// 颜色顺序，灯
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void diyColorControl1_ColorChanged(object sender, System.EventArgs e)
        {
            // The sender must be a swatch CheckBox with a SolidColorBrush background; its colour
            // is mirrored into the three sliders.
            var control = sender as CheckBox;
            var color = ((System.Windows.Media.SolidColorBrush)control.Background).Color;

            RGBValue.TrR.slider1.Value = color.R;
            RGBValue.TrG.slider1.Value = color.G;
            RGBValue.TrB.slider1.Value = color.B;
        }

        /// <summary>
        /// Sets the 语言 and image.
        /// </summary>
        public void SetLanAndImage()
        {
            // Labels are read from the current language list by fixed positions, so the list must
            // have at least 75 entries.
            labEffect.Text = MyXml.liCurrentLan[60];
            Color1ModeName.Text = MyXml.liCurrentLan[61];
            Color2ModeName.Text = MyXml.liCurrentLan[62];
            Color3ModeName.Text = MyXml.liCurrentLan[63];
            Color4ModeName.Text = MyXml.liCurrentLan[64];
            labSpeed.Text = MyXml.liCurrentLan[65];
            // The three speed labels take entries 68, 67 and 66, in reverse order to their names.
            TextSpeed1.Text = MyXml.liCurrentLan[68];
            TextSpeed2.Text = MyXml.liCurrentLan[67];
            TextSpeed3.Text = MyXml.liCurrentLan[66];

            labloopSpeed.Text = MyXml.liCurrentLan[69];
            TextBright1.Text = MyXml.liCurrentLan[70];
            TextBright2.Text = MyXml.liCurrentLan[71];
            TextBright3.Text = MyXml.liCurrentLan[72];

            // Entry 74 feeds both this label and TextBlockbackcolor, and entry 73 feeds
            // TxtBaseColor.
            labloopColor.Text = MyXml.liCurrentLan[74];

            TextBlockbackcolor.Text = MyXml.liCurrentLan[74];
            TxtBaseColor.Text = MyXml.liCurrentLan[73];
        }
    }
}
