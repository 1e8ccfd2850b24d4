/*
 * Shows a notification popup that slides up into the bottom-right corner of the work area, with a
 * title and text bound to a TaskEntity and an optional image. Start places it below the screen and
 * starts the show timer. Once the popup is in place, a five-second timer checks the cursor, and
 * the hide timer slides it down and closes it unless the cursor is over it. Leaving the window
 * restarts the five-second wait, and clicking the image button opens the task's link and hides the
 * popup.
 */
using G95Driver.Cmd;
using G95Driver.Help;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace G95Driver.子界面
{
    /// <summary>
    /// 实时提示窗口
    /// </summary>
    public partial class TaskForm : Window
    {
        public TaskEntity taskEntity;

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
            public POINT(int x, int y)
            {
                this.X = x;
                this.Y = y;
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetCursorPos(out POINT pt);

        public double StopTop { get => stopTop; set => stopTop = value; }

        private double stopTop { get; set; }

        public System.Windows.Threading.DispatcherTimer Showtimer = new System.Windows.Threading.DispatcherTimer();

        public System.Windows.Threading.DispatcherTimer Hidtimer = new System.Windows.Threading.DispatcherTimer();
        public System.Windows.Threading.DispatcherTimer timer2 = new System.Windows.Threading.DispatcherTimer();

        public TaskForm(TaskEntity _taskEntity)
        {
            InitializeComponent();
            this.taskEntity = _taskEntity;

            BindingDataManager.BindMouseLightData(taskEntity, "TaskTitle", txtNewsTitle, TextBlock.TextProperty);
            BindingDataManager.BindMouseLightData(taskEntity, "Contents", txtNews, TextBlock.TextProperty);

            // TaskType 1 selects a text-only layout: the image is hidden and the text is widened
            // to 257 to fill its space.
            if (Convert.ToInt16(taskEntity.TaskType) == 1)
            {
                imgNews.Visibility = System.Windows.Visibility.Hidden;
                txtNews.Width = 257;
                txtNews.Margin = new Thickness(5, 0, 0, 0);
            }
            else
            {
                imgNews.Visibility = System.Windows.Visibility.Visible;

                // The GDI+ bitmap is only needed for the conversion and is disposed right after.
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(taskEntity.img))
                {
                    imgNews.Source = ChangeBitmapToImageSource(bitmap);
                }
            }
            Start();
        }
        public static ImageSource ChangeBitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            // GetHbitmap creates a new GDI handle owned by the caller. It is freed below, and a
            // failed DeleteObject throws a Win32Exception carrying the last error.
            IntPtr hBitmap = bitmap.GetHbitmap();
            ImageSource wpfBitmap = Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap, IntPtr.Zero, Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());
            if (!DeleteObject(hBitmap))
            {
                throw new System.ComponentModel.Win32Exception();
            }
            return wpfBitmap;
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        public void Start()
        {
            Showtimer.Interval = TimeSpan.FromMilliseconds(273);
            Showtimer.Tick += dispatcherTimer_Tick;//设置定时器循环方法

            Hidtimer.Interval = TimeSpan.FromMilliseconds(273);
            Hidtimer.Tick += HiddispatcherTimer_Tick;

            timer2.Interval = TimeSpan.FromMilliseconds(5000);
            timer2.Tick += dispatcherTimer_Tick2;

            // The window starts below the primary screen at the right edge. StopTop is where its
            // bottom meets the work-area bottom: for example, a work area 1040 high and a Height
            // of 120 give 920.
            Left = SystemParameters.WorkArea.Width - Width;
            Top = SystemParameters.PrimaryScreenHeight;
            StopTop = SystemParameters.WorkArea.Height - Height;

            Showtimer.Start();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The whole slide happens inside one tick. The loop moves Top up by 0.00273 until it
            // reaches StopTop, then stops this timer so the loop ends, and starts the five-second
            // timer.
            while (Showtimer.IsEnabled)
            {
                if (Top > StopTop)
                {
                    Top = Top - 0.00273;
                }
                else
                {
                    //关闭引用的计时器
                    Showtimer.Stop();
                    //显示五秒钟自动消失
                    timer2.Start();
                    return;
                }
            }
        }

        private void HiddispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The target is computed once per tick as one Height below the current Top, so the
            // window moves down by its own height before closing.
            double Dtop = Top + Height;
            while (Hidtimer.IsEnabled)
            {
                if (Top < Dtop)
                {
                    Top = Top + 0.00273;
                }
                else
                {
                    // Stopping first makes the loop condition false, so the loop exits after
                    // Close.
                    Hidtimer.Stop();
                    this.Close();
                }
            }
        }

        private void dispatcherTimer_Tick2(object sender, EventArgs e)
        {
            // Stopped on each tick, so the cursor check runs once per five-second wait.
            timer2.Stop();
            IfPoint();
        }

        public void IfPoint()
        {
            POINT lpPoint;
            GetCursorPos(out lpPoint);
            //转换为系统坐标
            System.Windows.Point point = new System.Windows.Point();
            point.X = lpPoint.X;
            point.Y = lpPoint.Y;
            // GetCursorPos gives device pixels; RestoreBounds is in device-independent units.
            point = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice.Transform(point);

            // If the cursor is over the popup, nothing happens here. The popup stays until the
            // mouse leaves and the five-second wait runs again.
            if (!this.RestoreBounds.Contains(point))
            {
                Hidtimer.Start();
            }
        }

        /// <summary>
        /// 事件链接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imageButton_click(object sender, EventArgs e)
        {
            // UseShellExecute lets the system open the link with its default handler instead of
            // running it as an executable.
            Process.Start(new ProcessStartInfo(taskEntity.linkUrl) { UseShellExecute = true });
            Hidtimer.Start();
        }
        private void uc_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restarting the one-shot timer gives another five seconds after the mouse leaves
            // before the cursor is checked.
            this.timer2.Start();
        }
    }
}
