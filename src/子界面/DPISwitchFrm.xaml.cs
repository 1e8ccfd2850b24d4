/*
 * Shows a small window reading "当前:" plus the given text and " DPI", fading it in after loading
 * and out on request. Two 60 ms timers step Opacity by 0.1: Showtimer runs from Window_Loaded
 * until the window is opaque, and Closefrm swaps to Hidtimer, which closes the window at zero.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace G95Driver.子界面 {
    /// <summary>
    /// 鼠标DPI提示窗口
    /// </summary>
    public partial class DPISwitchFrm {
        /// <summary>
        /// Only the string constructor attaches tick handlers and intervals to these timers.
        /// </summary>
        public DispatcherTimer Hidtimer = new DispatcherTimer();
        public DispatcherTimer Showtimer = new DispatcherTimer();

        public DPISwitchFrm() {
            InitializeComponent();
        }

        public DPISwitchFrm(string mytxt) {
            InitializeComponent();
            Showtimer.Interval = TimeSpan.FromMilliseconds(60);
            Showtimer.Tick += dispatcherTimer_Tick;
            Hidtimer.Interval = TimeSpan.FromMilliseconds(60);
            Hidtimer.Tick += HiddispatcherTimer_Tick;
            ShowText(mytxt);
        }

        public void ShowText(string mytxt) {
            txt.Text = "当前:" + mytxt + " DPI";
        }

        /// <summary>
        /// Starting from an opacity of 0, ten ticks (about 600 ms) reach 1 and stop the timer.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e) {
            Opacity += 0.1;
            if (Opacity >= 1) {
                Showtimer.Stop();
            }
        }

        private void HiddispatcherTimer_Tick(object sender, EventArgs e) {
            Opacity -= 0.1;
            if (Opacity <= 0) {
                Hidtimer.Stop();
                Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            Showtimer.Start();
        }

        public void Closefrm() {
            // Stopping the fade-in first keeps the two timers from pushing Opacity in opposite
            // directions.
            Showtimer.Stop();
            Hidtimer.Start();
        }
    }
}
