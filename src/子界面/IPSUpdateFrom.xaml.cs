/*
 * Drives a firmware update window: it reads device and option settings from config.ini, finds the
 * firmware file, reaches the device's bootloader and flashes it on a worker thread. AutoUpdate
 * loads the MTP file, then either starts ISPProgram at once or, if the bootloader is not
 * reachable, finds the HID device, sends it a command report and starts blTimer. blTimer polls for
 * the bootloader every 100 ms and starts ISPProgram when it answers. UpdateAgainTimer counts ticks
 * and, after about 500 of them, retries AutoUpdate unless a run has succeeded or is in progress.
 * The worker reports to the UI through Dispatcher.Invoke, and IsUpdateOK controls whether the
 * buttons end the application.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using CTUSBManager;
using G95Driver.Cmd;
using G95Driver.HID;
using Microsoft.Win32;
using System.Windows.Controls;


namespace G95Driver.子界面
{
    /// <summary>
    /// 固件升级界面
    /// </summary>
    public partial class IPSUpdateFrom : Window
    {
        #region 申明
        private bool isMouseDown;

        /// <summary>
        /// VID, PID, UsagePage and Usage are filled by InitIPSFWUpdate and are the values
        /// FindDevice matches against each enumerated HID device.
        /// </summary>
        private int VID;

        private int PID;

        private int UsagePage;

        private int Usage;

        /// <summary>
        /// ReportID and ReportCount are recorded by FindDevice from the device that matched.
        /// </summary>
        private byte ReportID;

        private ushort ReportCount;

        private int version = 0;

        private string deviceFilePath;

        private Point formLocation;

        private Point mouseOffset;

        /// <summary>
        /// Created stopped in Window_Loaded and started only by AutoUpdate's HID branch; each tick
        /// polls for the bootloader.
        /// </summary>
        private System.Windows.Forms.Timer blTimer;

        /// <summary>
        /// Ticks every 200 ms from window load and drives the retry in UpdateAgainTick.
        /// </summary>
        private System.Windows.Forms.Timer UpdateAgainTimer;

        /// <summary>
        /// When true, ISPProgram runs an extra erase, blank check, program and verify pass with
        /// argument 1 before the argument 0 pass.
        /// </summary>
        private bool isUpdateOption;

        /// <summary>
        /// Passed to EndProgram; when true and EndProgram returns 0, ExitProgram is also called.
        /// </summary>
        private bool isLock;

        /// <summary>
        /// Number of times each erase and program loop in ISPProgram repeats, read from the
        /// verifyLength key.
        /// </summary>
        private uint programs;

        /// <summary>
        /// Path of the MTP firmware file. It is set by UpdateLab or the file dialog, and an empty
        /// value stops UpdateAgainTick from retrying.
        /// </summary>
        private string MTPFilePath = string.Empty;

        private byte[] pProgram = new byte[0];

        private byte[] pOption = new byte[0];

        private byte[] pData = new byte[0];

        private ISPSetup ispSetup = new ISPSetup();
        #endregion

        /// <summary>
        /// Text shown in txt once SetLanAndImage runs on load, so UpdateLab must be called before
        /// the window loads for its message to appear.
        /// </summary>
        string ShowTitle = string.Empty;

        public IPSUpdateFrom()
        {
            InitializeComponent();
            this.ShowTitle = MyXml.liCurrentLan[127];
            // Manual mode by default; UpdateLab switches to auto mode, so it has to be called
            // after construction.
            IsAutoUpdate = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetLanAndImage();
            // Setting Enabled and then calling Stop leaves blTimer stopped until AutoUpdate starts
            // it.
            blTimer = new System.Windows.Forms.Timer();
            blTimer.Tick += new EventHandler(timeOut);
            blTimer.Interval = 100;
            blTimer.Enabled = true;
            blTimer.Stop();

            UpdateAgainTimer = new System.Windows.Forms.Timer();
            UpdateAgainTimer.Tick += new EventHandler(UpdateAgainTick);
            UpdateAgainTimer.Interval = 200;
            // Enabled = true starts the retry counter as soon as the window loads.
            UpdateAgainTimer.Enabled = true;
            InitIPSFWUpdate();

        }

        public void UpdateLab()
        {
            // Auto mode makes the OK button skip the file dialog and use the fixed firmware path
            // set here.
            IsAutoUpdate = true;
            this.ShowTitle = "检测到新版本，V1.0.0 版本，请点击按钮开始升级。";
            MTPFilePath = System.Windows.Forms.Application.StartupPath + @"\FW\G95 V1.0.0.MTP";
        }
        /// <summary>
        /// 初始化参数
        /// </summary>
        public void InitIPSFWUpdate()
        {
            // Each key is read from config.ini. A missing key returns the given default, and an
            // empty result also falls back to it.
            string iniAPPpath = AppDomain.CurrentDomain.BaseDirectory + "config.ini";
            string str;
            string[] keys = new string[]
            {
                "VID",
                "PID",
                "UsagePage",
                "Usage"
            };
            string[] defaults = new string[]
            {
                "04D9",
                "A0F6",
                "FF01",
                "22"
            };
            int[] devPara = new int[5];
            for (int i = 0; i < keys.Length; i++)
            {
                str = this.ispSetup.ReadIniData("DEVICE", keys[i], defaults[i], iniAPPpath);
                if (str.Equals(string.Empty))
                {
                    // Values are parsed as hex, so "22" gives 34 and "FF01" gives 65281. Text that
                    // is not valid hex or is above FFFF throws.
                    devPara[i] = Convert.ToUInt16(defaults[i], 16);
                }
                else
                {
                    devPara[i] = Convert.ToUInt16(str, 16);
                }
            }
            this.VID = devPara[0];
            // PID is assigned only for the MG635U_A device type, where it is taken from
            // HIDCommonClass rather than from the ini.
            if (Cmd.DeviceClass.MyMouseDevice._DeviceType == Cmd.DeviceClass.DeviceType.MG635U_A)
            {
                devPara[1] = Common.HIDCommonClass.ProductID_MG635U_A;
                this.PID = devPara[1];
            }
            this.UsagePage = devPara[2];
            this.Usage = devPara[3];

            str = this.ispSetup.ReadIniData("OPTION", "close", "false", iniAPPpath);
            if (str.Equals(string.Empty))
            {
                // An empty value locks, while a missing key gives "false". Any text other than
                // true or false makes Convert.ToBoolean throw.
                this.isLock = true;
            }
            else
            {
                this.isLock = Convert.ToBoolean(str);
            }

            str = this.ispSetup.ReadIniData("OPTION", "verifyLength", "2", iniAPPpath);
            if (str.Equals(string.Empty))
            {
                // Default "2" runs each erase and program loop twice, while an empty value runs it
                // once.
                this.programs = 1;
            }
            else
            {
                this.programs = Convert.ToUInt16(str);
            }

            str = this.ispSetup.ReadIniData("OPTION", "option", "false", iniAPPpath);
            if (str.Equals(string.Empty))
            {
                // Like close: empty means true, the default "false" means no extra pass.
                this.isUpdateOption = true;
            }
            else
            {
                this.isUpdateOption = Convert.ToBoolean(str);
            }
        }

        /// <summary>
        /// Counts UpdateAgainTimer ticks; at 200 ms per tick, 500 ticks is about 100 seconds.
        /// </summary>
        public int Timecount = 0;
        private void timeOut(object obj, EventArgs e)
        {
            //如果无法连接
            if (!ispSetup.ConnectToBootloader())
            {

                return;
            }

            // blTimer is stopped before the worker starts so the flash thread is started only once
            // from this path.
            blTimer.Stop();
            this.txt.Text = MyXml.liCurrentLan[147] + "...";
            UpdateAgainTimer.Start();
            // Flashing runs on a separate thread so the UI thread, and the timers that tick on it,
            // stay responsive.
            Thread myThread = new Thread(ISPProgram);
            myThread.Start();
        }

        /// <summary>
        /// 超时后重新升级
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private void UpdateAgainTick(object obj, EventArgs e)
        {
            ++Timecount;
            // The check runs once Timecount reaches 500 and the timer is then stopped, so at most
            // one retry comes from this timer.
            if (Timecount >= 500)
            {
                UpdateAgainTimer.Stop();
                if (string.IsNullOrEmpty(MTPFilePath))
                {
                    return;
                }
                else
                {
                    if (Cmd.DeviceClass.MyMouseDevice._DeviceType == Cmd.DeviceClass.DeviceType.MG635U_A)
                    {
                        // For MG635U_A the retry needs a file path containing "G95", the same rule
                        // the OK button applies.
                        if (!MTPFilePath.Contains("G95"))
                        {
                            return;
                        }
                    }
                }
                // A retry starts only if no run has succeeded and none is in progress.
                // IsUpdateState is cleared only by the OK button handler, so a finished run keeps
                // blocking the retry. AutoUpdate loads the file and connects to the bootloader
                // before the worker flashes.
                if (!IsUpdateOK && !IsUpdateState) // 是否正在升级
                {
                    InitIPSFWUpdate();
                    AutoUpdate();
                }
            }
        }

        /// <summary>
        /// Set by the worker at its start and cleared by the OK button handler; it keeps
        /// UpdateAgainTick from starting a second run.
        /// </summary>
        private bool IsUpdateState = false;
        /// <summary>
        /// 下载
        /// </summary>
        private void ISPProgram()
        {
            IsUpdateState = true;
            // The worker waits 20 seconds before any erase.
            Thread.Sleep(20 * 1000);
            // The optional pass uses the same steps as the main pass but with argument 1 and
            // without retries.
            if (this.isUpdateOption)
            {
                UpdateFailShow();
                for (int i = 0; i < this.programs; i++)
                {
                    if (!this.ispSetup.EraseAllPage(1))
                    {
                        UpdateFailShow();
                        return;
                    }
                }

                if (!this.ispSetup.BlankCheck(1))
                {
                    UpdateFailShow();
                    return;
                }

                for (int i = 0; i < this.programs; i++)
                {
                    if (!ispSetup.ProgramAllPage(1))
                    {
                        UpdateFailShow();
                        return;
                    }
                }

                if (!ispSetup.VerifyAllPage(1))
                {
                    UpdateFailShow();
                    return;
                }
            }
            // In the main pass each erase, blank check and program step is retried once before it
            // is treated as a failure.
            for (int i = 0; i < this.programs; i++)
            {
                if (!this.ispSetup.EraseAllPage(0))
                {
                    if (!this.ispSetup.EraseAllPage(0))
                    {
                        UpdateFailShow();
                        // On the UI thread, where the forms timer that AutoUpdate may start ticks.
                        Dispatcher.Invoke(new Action(AutoUpdate));
                        return;
                    }
                }
            }

            if (!this.ispSetup.BlankCheck(0))
            {
                if (!this.ispSetup.BlankCheck(0))
                {
                    UpdateFailShow();
                    return;
                }
            }

            for (int i = 0; i < this.programs; i++)
            {
                if (!this.ispSetup.ProgramAllPage(0))
                {
                    if (!this.ispSetup.ProgramAllPage(0))
                    {
                        UpdateFailShow();
                        return;
                    }
                }
            }

            if (!this.ispSetup.VerifyAllPage(0))
            {
                if (!this.ispSetup.VerifyAllPage(0))
                {
                    return;
                }
            }
            // Only a return of 0 changes state; -8, -9, -10 and any other code leave the window as
            // it is.
            int errorCode = ispSetup.EndProgram(this.isLock);
            switch (errorCode)
            {
                case 0:
                    {
                        if (this.isLock)
                            this.ispSetup.ExitProgram();

                        // Marshalled to the UI thread because this runs on the worker; setting
                        // IsUpdateOK and stopping UpdateAgainTimer blocks any later retry.
                        Dispatcher.Invoke((ThreadStart)delegate
                        {
                            this.txt.Text = MyXml.liCurrentLan[133];
                            this.canvas1.Visibility = Visibility.Hidden;
                            this.btnOK.IsEnabled = true;
                            this.btnCancel.IsEnabled = true;
                            this.btnOK.Text = MyXml.liCurrentLan[148];
                            this.IsUpdateOK = true;
                            this.UpdateAgainTimer.Stop();
                        });
                        break;
                    }
                case -8:
                    break;
                case -9:
                    break;
                case -10:
                    break;
            }

        }

        private bool IsUpdateOK = false;
        private void btnOK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled keeps the press from going further after the window is
            // closed or the app shuts down.
            e.Handled = true;

            if (this.IsUpdateOK)
            {
                // After a successful update the whole application shuts down, otherwise only this
                // window closes.
                System.Windows.Application.Current.Shutdown();
            }
            else
            {
                this.Close();
            }
        }

        private void Window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                // Pressing the left button anywhere on the window drags it.
                DragMove();
            }
        }

        /// <summary>
        /// 是否选择自动或者手动
        /// </summary>
        private bool IsAutoUpdate = false;
        private void btnOK_PreviewMouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {

            // After success the tray icon is hidden before Environment.Exit so it does not stay in
            // the notification area.
            if (IsUpdateOK)
            {
                ((MainWindow)Application.Current.MainWindow).NotifyIcon.Visible = false;
                System.Environment.Exit(0);
            }
            else
            {
                // Cleared so a new run started here is not blocked by a previous one.
                IsUpdateState = false;  
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.InitialDirectory = System.Windows.Forms.Application.StartupPath + "\\FW";
                dlg.Filter = "(*.MTP) | *.MTP";

                dlg.RestoreDirectory = true;
                // In manual mode the user chooses an MTP file under the FW folder next to the
                // executable.
                if (!IsAutoUpdate)
                {
                    if (dlg.ShowDialog() == true)
                    {
                        MainWindow.IsUserInUpdateMode = true;
                        MTPFilePath = dlg.FileName;
                        if (Cmd.DeviceClass.MyMouseDevice._DeviceType == Cmd.DeviceClass.DeviceType.MG635U_A)
                        {
                            // For MG635U_A a file whose path lacks "G95" is silently ignored, and
                            // the buttons stay enabled.
                            if (MTPFilePath.Contains("G95"))
                            {
                                AutoUpdate();
                                btnOK.IsEnabled = false;
                                btnCancel.IsEnabled = false;
                            }
                        }
                        else
                        {
                            // Other device types need the bootloader to answer before AutoUpdate
                            // is called, and AutoUpdate then connects again.
                            if (ispSetup.ConnectToBootloader()) //连接到Bootloader
                            {
                                MTPFilePath = dlg.FileName;
                                AutoUpdate();
                                btnOK.IsEnabled = false;
                                btnCancel.IsEnabled = false;
                            }
                        }
                    }
                }
                else
                {
                    // Auto mode uses the path from UpdateLab and starts only when the HID layer
                    // reports the UpFW state.
                    if (MainWindow.MyHID.MyDeviceState == DeviceState.UpFW)
                    {
                        AutoUpdate();
                        btnOK.IsEnabled = false;
                        btnCancel.IsEnabled = false;
                    }
                }

            }
        }
        public void UpdateFailShow() { }
        /// <summary>
        /// 自动升级
        /// </summary>
        public void AutoUpdate()
        {

            // Return codes -2 and -3 end the attempt with no message; any other value is treated
            // as a loaded file.
            switch (this.ispSetup.LoadMTPFile(MTPFilePath))
            {
                case -2:
                    break;
                case -3:
                    break;
                default: //正常
                    {
                        this.ispSetup.LoadProgramData();
                        string checkSumOfMTP = string.Format("MTP program+option checksum:{0:X4}H", this.ispSetup.GetChecksum(1));
                        //当连接Bootloader模式失败的情况下进行连接HID模式，再进行切换
                        if (this.ispSetup.ConnectToBootloader())    //无鼠标连接Bootloader
                        {
                            // The work is done inside Dispatcher.Invoke so the UI changes are safe
                            // whether AutoUpdate runs on the UI thread or from the worker.
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                this.txt.Text = MyXml.liCurrentLan[147] + "...";
                                this.btnOK.IsEnable = false;
                                this.btnCancel.IsEnable = false;
                                this.canvas1.Visibility = Visibility.Visible;
                                System.Threading.Thread ISPThread = new System.Threading.Thread(ISPProgram);
                                ISPThread.Start();
                            }));

                        }
                        else
                        {
                            // Report type 2 makes FindDevice look at feature value capabilities.
                            // When a device matches, a command is sent and blTimer waits for the
                            // bootloader.
                            if (this.FindDevice(2, out deviceFilePath))    //连接HID设备
                            {
                                SetKeyboardPROGRAM(); //设置切换Bootloader
                                blTimer.Start();
                            }
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// 设置切换为引导程序
        /// </summary>
        public void SetKeyboardPROGRAM()
        {
            //设置升级程序
            byte[] buffer = new byte[9];
            // A fixed 9-byte report is sent with report ID 0x2, then a second report with only
            // byte 1 set to 0x8f, then a feature report is read back.
            buffer[0] = 0x0;
            buffer[1] = 0xf;
            buffer[2] = 0xAA;
            buffer[3] = 0x55;
            buffer[4] = 0xCC;
            buffer[5] = 0x33;
            buffer[6] = 0xBB;
            buffer[7] = 0x99;
            buffer[8] = 0xEE;
            MainWindow.MyHID.SendToDevice64(buffer, 0x2);
            byte[] readFW = new Byte[9];
            readFW[1] = 0x8f;
            MainWindow.MyHID.SendToDevice64(readFW, 0x2);
            byte[] ReadData = new byte[9];
            // The data read back is not inspected here.
            Common.Hid.HidD_GetFeature(MainWindow.MyHID.writeHandle64, ReadData, ReadData.Length);
        }
        private bool FindDevice(uint reportType, out string deviceFilePath)
        {
            // Enumerates HID device paths and returns the first one that matches VID, PID,
            // UsagePage and Usage.
            HIDSetup HIDSetup = new HIDSetup();
            ArrayList paths = HIDSetup.HID_FindDevice();
            deviceFilePath = "";
            // The loop is bounded by DeviceCount as filled by HID_FindDevice, and paths is indexed
            // in the same order.
            for (int i = 0; i < HIDSetup.HIDDevParameter.DeviceCount; i++)
            {
                HIDSetup.HID_GetDevPara(paths[i].ToString());
                if (HIDSetup.HIDDevParameter.vid == this.VID && HIDSetup.HIDDevParameter.pid == this.PID)
                {
                    ushort valueCaps = 0;
                    // Type 1 uses the output value capability count and type 2 the feature count.
                    // Any other type leaves the count at 0, so no device matches.
                    switch (reportType)
                    {
                        case 1:
                            {
                                valueCaps = HIDSetup.HIDDevParameter.OutputValueNumber;
                                break;
                            }
                        case 2:
                            {
                                valueCaps = HIDSetup.HIDDevParameter.FeatureValueNumber;
                                break;
                            }
                    }
                    // Devices with no value capabilities of the chosen type are skipped without
                    // reading a report.
                    if (valueCaps != 0)
                    {
                        HIDSetup.HID_GetValueReport(reportType, valueCaps);
                        if (HIDSetup.HIDDevParameter.ValueUsagePage == this.UsagePage && HIDSetup.HIDDevParameter.ValueUsage == this.Usage)
                        {
                            deviceFilePath = paths[i].ToString();
                            this.ReportID = HIDSetup.HIDDevParameter.ValueReportID;
                            this.ReportCount = HIDSetup.HIDDevParameter.ValueReportCount;

                            Dispatcher.Invoke((ThreadStart)delegate
                            {
                                this.canvas1.Visibility = Visibility.Visible;
                                this.txt.Text = MyXml.liCurrentLan[132];
                            });
                            // Returns at the first match, and deviceFilePath stays empty when
                            // nothing matches.
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 设置语言和图片
        /// </summary>
        public void SetLanAndImage()
        {
            // All labels come from the current language list except txt, which shows ShowTitle.
            this.txtTitle.Text = MyXml.liCurrentLan[149];
            this.txt.Text = this.ShowTitle;
            this.btnOK.Text = MyXml.liCurrentLan[128];
            this.btnCancel.Text = MyXml.liCurrentLan[129];
        }
    }
}
