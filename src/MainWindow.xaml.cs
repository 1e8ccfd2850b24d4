using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Common;
using G95Driver.Cmd;
using G95Driver.Control;
using G95Driver.HID;
using G95Driver.MainTab;
using G95Driver.子界面;

namespace G95Driver
{
    /// <summary>
    /// The main window: loads the data files and the active profile, hosts the five pages, keeps
    /// the profile list, the mouse connection and the tray icon.
    /// </summary>
    public partial class MainWindow : Window
    {
        public static MouseProfileEntity MainProfileEntity = new MouseProfileEntity();
        public static HIDCommonClass MyHID = new HIDCommonClass();
        public static int IsUsingProfileID;
        public static string IsUsingProfileName;
        public static int DPISwitchSetting { get; set; }
        public static bool InChicken;
        public static bool IsUserInUpdateMode;
        public static DataTable MyKeyData;

        public MyXml Myxml;
        public System.Windows.Forms.NotifyIcon NotifyIcon;

        private DPISwitchFrm dpiFrm;
        private readonly DispatcherTimer dpiFrmTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(1500) };
        private bool exiting;
        private bool loadingProfiles;

        public MainWindow()
        {
            Myxml = new MyXml();
            Myxml.InitFileDir();
            Myxml.GetLanguageList();
            MyKeyData = Myxml.ConvertXMLToDataSet();
            InitializeComponent();
            LoadUsingProfile();
            DPISwitchSetting = KBSQLManage.ReaderSwitchDPISetting();
            macroMain.DeleteAndSendDefault_Event += cmdMain.keyMain.DeleteMacroSendDefaultToMouse;
            macroMain.ChangeMacroName_Event += cmdMain.keyMain.ChangeUsingMacroName;
            SetLanAndImage();
            ShowProfile();
            ShowProfileList();
            InitNotifyIcon();
            dpiFrmTimer.Tick += (s, e) => { dpiFrmTimer.Stop(); if (dpiFrm != null) dpiFrm.Closefrm(); dpiFrm = null; };
            MyHID.DPIStateSyn_Event += MyHID_DPIStateSyn_Event;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (MyHID.FindDevice())
            {
                if (MyHID.MyDeviceState == DeviceState.UpFW)
                {
                    IPSUpdateFrom update = new IPSUpdateFrom();
                    update.UpdateLab();
                    update.Owner = this;
                    update.ShowDialog();
                    return;
                }
                SendProfileToMouse();
                byte[] request = new byte[9];
                request[1] = 0x8F;
                MyHID.SendToDevice64(request, 2);
                byte[] answer = new byte[9];
                if (MyHID.GetDataInReport(ref answer)) helpMain.ShowFWVersion(answer[2]);
                SendingDataClass.GetG9ButtonState();
                answer = new byte[9];
                if (MyHID.GetDataInReport(ref answer)) MainProfileEntity.G9State = answer[2];
                cmdMain.keyMain.G9ShowView(MainProfileEntity.G9State);
            }
        }

        /// <summary>
        /// Loads the active profile (the row with IsUsing) and its macros.
        /// </summary>
        private void LoadUsingProfile()
        {
            DataTable profiles = KBSQLManage.SelectData(null, KBSQLManage.SaveType.ProfileSelectAll, null);
            DataRow row = profiles.Rows.Cast<DataRow>().FirstOrDefault(r => Convert.ToBoolean(r["IsUsing"])) ?? profiles.Rows[0];
            IsUsingProfileID = Convert.ToInt32(row["ProfileID"]);
            IsUsingProfileName = row["ProfileName"].ToString();
            KBSQLManage.LoadUsingProfileEntity(IsUsingProfileID);
            MacroMain.MacroNamesList.Clear();
            foreach (Macro macro in KBSQLManage.LoadAllMacroInProfile(IsUsingProfileID))
            {
                MacroMain.MacroNamesList.Add(macro);
            }
        }

        public void SetLanAndImage()
        {
            tabCmd.Header = MyXml.liCurrentLan[50];
            tabLight.Header = MyXml.liCurrentLan[51];
            tabMacro.Header = MyXml.liCurrentLan[52];
            tabAdvanced.Header = MyXml.liCurrentLan[53];
            tabHelp.Header = MyXml.liCurrentLan[54];
            btnNewProfile.Text = MyXml.liCurrentLan[55];
            btnRenameProfile.Text = MyXml.liCurrentLan[56];
            btnDeleteProfile.Text = MyXml.liCurrentLan[57];
            btnDefault.Text = MyXml.liCurrentLan[58];
            btnUpdate.Text = MyXml.liCurrentLan[59];
            advancedMain.SetLanAndImage();
            helpMain.SetLanAndImage();
            macroMain.SetLanAndImage();
            lightMain.lightMode1.SetLanAndImage();
        }

        /// <summary>
        /// Draws the loaded profile on the pages.
        /// </summary>
        private void ShowProfile()
        {
            ShowKeys();
            lightMain.ShowData();
            macroMain.AddMacroNameListData();
        }

        private void ShowKeys()
        {
            for (int i = 0; i < 9; i++)
            {
                cmdMain.keyMain.ShowKeyFunctionName(i);
            }
        }

        private void SendProfileToMouse()
        {
            if (MyHID.MyDeviceState != DeviceState.Normal) return;
            SendingDataClass.SendKeyData();
            SendingDataClass.SetDPIData();
            SendingDataClass.SetReportRate();
            SendingDataClass.SetLEDmode();
        }

        #region 配置文件
        private void ShowProfileList()
        {
            loadingProfiles = true;
            DataView profiles = KBSQLManage.SelectData(null, KBSQLManage.SaveType.ProfileSelectAll, null).DefaultView;
            comProfile.ItemsSource = profiles;
            comProfile.SelectedItem = profiles.Cast<DataRowView>().FirstOrDefault(r => Convert.ToInt32(r["ProfileID"]) == IsUsingProfileID);
            txtProfileName.Text = IsUsingProfileName;
            loadingProfiles = false;
        }

        private void comProfile_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            DataRowView row = comProfile.SelectedItem as DataRowView;
            if (loadingProfiles || row == null || Convert.ToInt32(row["ProfileID"]) == IsUsingProfileID) return;
            KBSQLManage.SwitchProfile(row["ProfileName"].ToString());
            LoadUsingProfile();
            ShowProfile();
            txtProfileName.Text = IsUsingProfileName;
            SendProfileToMouse();
        }

        /// <summary>
        /// The typed name, or "" when it is empty or a profile other than renamed has it
        /// (SwitchProfile finds a profile by its name).
        /// </summary>
        private string ProfileNameInput(DataRowView renamed)
        {
            string name = txtProfileName.Text.Trim();
            if (name.Length == 0)
            {
                OutBuffClass.ShowMsg(MyXml.liCurrentLan[100]);
            }
            else if (comProfile.Items.Cast<DataRowView>().Any(r => r != renamed && r["ProfileName"].ToString() == name))
            {
                OutBuffClass.ShowMsg(MyXml.liCurrentLan[144]);
                return string.Empty;
            }
            return name;
        }

        private void btnNewProfile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string name = ProfileNameInput(null);
            if (name.Length == 0) return;
            DataTable profiles = KBSQLManage.SelectData(null, KBSQLManage.SaveType.ProfileSelectAll, null);
            int number = profiles.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["Number"])).DefaultIfEmpty(0).Max() + 1;
            // A fresh profile gets the defaults a load fills in: the nine default keys and DPI levels.
            MouseProfileEntity current = MainProfileEntity;
            MainProfileEntity = new MouseProfileEntity();
            MainProfileEntity.Key_List = new ObservableCollection<KeyCommon> { new KeyCommon() };
            KBSQLManage.IsKeyListNull();
            KBSQLManage.IsDPINull();
            MainProfileEntity.Lightentity.ColorMode = 1;
            MainProfileEntity.Lightentity.CheckBokColorList = FunctionClass.GetCheckBoxDefaultColor();
            MainProfileEntity.Lightentity.LightByte = FunctionClass.GetDefaultLightByte();
            MainProfileEntity.Lightentity.LightSpeed = MainProfileEntity.Lightentity.LightByte[2];
            MainProfileEntity.Lightentity.LightBright = MainProfileEntity.Lightentity.LightByte[3];
            MouseParameter parameter = MainProfileEntity.MouseParameterEntity;
            parameter.Roller = 3;
            parameter.MouseMoveSpeed = 10;
            parameter.MouseSpeedaccuracy = 1;
            parameter.DoubleClick = 500;
            KBSQLManage.InsertProfile(MainProfileEntity, name, number);
            MainProfileEntity = current;
            ShowProfileList();
        }

        private void btnRenameProfile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DataRowView row = comProfile.SelectedItem as DataRowView;
            if (row == null) return;
            string name = ProfileNameInput(row);
            if (name.Length == 0) return;
            int id = Convert.ToInt32(row["ProfileID"]);
            if (KBSQLManage.UpdateProfileName(id, name, row["ProfileName"].ToString()) > 0 && id == IsUsingProfileID)
            {
                IsUsingProfileName = name;
            }
            ShowProfileList();
        }

        private void btnDeleteProfile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The selected row is always the profile in use: switch to another one, then delete it.
            int deleted = IsUsingProfileID;
            DataRowView other = comProfile.Items.Cast<DataRowView>().FirstOrDefault(r => Convert.ToInt32(r["ProfileID"]) != deleted);
            if (other == null)
            {
                OutBuffClass.ShowMsg(MyXml.liCurrentLan[101]);
                return;
            }
            comProfile.SelectedItem = other;
            KBSQLManage.DelProfileAndMacro(deleted);
            ShowProfileList();
        }
        #endregion

        /// <summary>
        /// After the user confirms: the mouse's key defaults, then the nine default keys saved
        /// and shown.
        /// </summary>
        private void btnDefault_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ifMsg ask = new ifMsg(MyXml.liCurrentLan[102]);
            ask.Owner = this;
            if (ask.ShowDialog() != true) return;
            SendingDataClass.SetKeyboardDefault();
            MainProfileEntity.Key_List = new ObservableCollection<KeyCommon> { new KeyCommon() };
            KBSQLManage.IsKeyListNull();
            MainProfileEntity.MacroRelationByte = new byte[9];
            KBSQLManage.SaveKeyAndMacro(MainProfileEntity.Key_List, MainProfileEntity.MacroRelationByte, IsUsingProfileName, IsUsingProfileID);
            ShowKeys();
            SetDefaultTipsFrom tips = new SetDefaultTipsFrom();
            tips.Owner = this;
            tips.Show();
        }

        private void btnUpdate_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            IPSUpdateFrom update = new IPSUpdateFrom();
            update.Owner = this;
            update.ShowDialog();
        }

        /// <summary>
        /// The mouse changed its DPI level: input report byte 1 is the new level (0-based).
        /// </summary>
        private void MyHID_DPIStateSyn_Event(byte[] OutByte)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (DPISwitchSetting != 1 || OutByte.Length < 2) return;
                MouseParameter p = MainProfileEntity.MouseParameterEntity;
                int[] codes = { p.DPIData1, p.DPIData2, p.DPIData3, p.DPIData4, p.DPIData5, p.DPIData6 };
                int slider;
                if (OutByte[1] >= codes.Length || !FunctionClass.MG635UADPIDictionary.TryGetValue((byte)codes[OutByte[1]], out slider)) return;
                string dpi = DPIControlA.DPIArray[slider].ToString();
                if (dpiFrm == null)
                {
                    dpiFrm = new DPISwitchFrm(dpi);
                    dpiFrm.Show();
                }
                else
                {
                    dpiFrm.ShowText(dpi);
                }
                dpiFrmTimer.Stop();
                dpiFrmTimer.Start();
            }));
        }

        #region 托盘
        private void InitNotifyIcon()
        {
            NotifyIcon = new System.Windows.Forms.NotifyIcon();
            NotifyIcon.Icon = System.Drawing.SystemIcons.Application;
            NotifyIcon.Text = Title;
            NotifyIcon.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
            NotifyIcon.ContextMenuStrip.Items.Add(MyXml.liCurrentLan[105], null, (s, e) => ShowMainWindow());
            NotifyIcon.ContextMenuStrip.Items.Add(MyXml.liCurrentLan[106], null, (s, e) => ExitDriverEvent());
            NotifyIcon.DoubleClick += (s, e) => ShowMainWindow();
            NotifyIcon.Visible = true;
        }

        public void ShowMainWindow()
        {
            Show();
            if (WindowState == WindowState.Minimized) WindowState = WindowState.Normal;
            Activate();
        }

        public void ExitDriverEvent()
        {
            exiting = true;
            NotifyIcon.Visible = false;
            MyHID.CloseDevice();
            Application.Current.Shutdown();
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == WindowState.Minimized) Hide();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (exiting) return;
            e.Cancel = true;
            Hide();
        }
        #endregion

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null) source.AddHook(WndProc);
        }

        /// <summary>
        /// Message 1125 with lParam 101 comes from a second copy of the program: show this one.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 1125 && lParam.ToInt32() == 101)
            {
                ShowMainWindow();
            }
            return IntPtr.Zero;
        }
    }
}
