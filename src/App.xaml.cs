/*
 * Allows only one running instance through a named mutex. A second launch posts a custom message
 * to the existing window and shuts down. Unhandled UI-thread exceptions are shown in a message
 * box.
 */
using System;
using System.Threading;
using System.Windows;

namespace G95Driver
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {

        private static Mutex mutex;

        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.ToString());
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            mutex = new Mutex(true, "Alvovo G95 Driver");
            if (!mutex.WaitOne(0, false)) //表示线程正在运行
            {
                IntPtr hwnd = Common.FileIO.FindWindow(null, "Alvovo G95 Driver");
                const uint WM_NoRun = 1125;
                Common.FileIO.PostMessage(hwnd, WM_NoRun, 0, 101);
                System.Windows.Application.Current.Shutdown();
            }
            else
            {
                // The mutex was acquired twice, once by initial ownership and once by WaitOne, so
                // this single release keeps it held while this instance runs.
                mutex.ReleaseMutex(); //释放该 Mutex 一次
            }
        }
    }
}
