/*
 * Code-behind for the key-assignment page, where each of nine mouse keys is a main imageButton
 * paired with a numbered badge, and each shows and edits the function or macro bound to its slot
 * in MainWindow.MainProfileEntity.Key_List. A key's Tag holds its 1-based key number and its slot
 * is that number minus one, so Key_List, MacroRelationByte and every switch below must share this
 * order. Releasing the mouse on a key opens a modal ShowCmd dialog, and that dialog's
 * ShowFunctionEvent calls back into ShowKeyFunctionName to redraw the key's label. When macros are
 * renamed or deleted, ChangeUsingMacroName and DeleteMacroSendDefaultToMouse rewrite the affected
 * slots and save Key_List and MacroRelationByte for the active profile through KBSQLManage.
 * Deletion also calls SendingDataClass.SendKeyData, and the hover handlers swap images between
 * each key and its badge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using BrivoLor;
using System.Media;
using G95Driver.Cmd;
using G95Driver.子界面;

namespace G95Driver.MainTab
{
    /// <summary>
    /// KeyMain.xaml 的交互逻辑
    /// </summary>
    public partial class KeyMain : UserControl
    {
        /// <summary>
        /// Profile entity handed in by KeyMainShow; the handlers below read and write
        /// MainWindow.MainProfileEntity instead, so replacing this object does not change what the
        /// keys show.
        /// </summary>
        public DriverEntity MyDriverEntity=new DriverEntity();

        /// <summary>
        /// Button most recently released on, recorded by btnLeft_PreviewMouseLeftButtonUp before
        /// the left-click check, so it changes even when the dialog is refused. Until the first
        /// click it is a fresh imageButton that is not placed on the page.
        /// </summary>
        imageButton LastSelectKey = new imageButton();
        public KeyMain()
        {
            InitializeComponent();
            // InitializeComponent must run first because it assigns the named XAML elements;
            // before it, btnIndex would add null entries and setting a badge Tag would throw.
            btnIndex();
        }
        /// <summary>
        /// Holds eight of the key buttons in the order btnIndex adds them; btnDpi is not added, and
        /// the order is not by key number, so a slot index cannot be used on this list.
        /// </summary>
        List<imageButton> AllKeyList = new List<imageButton>();
        /// <summary>
        /// Called once from the constructor; a second call would add the eight buttons to
        /// AllKeyList again, since List.Add keeps duplicates.
        /// </summary>
        public void btnIndex()
        {
            AllKeyList.Add(btnLeft);
            AllKeyList.Add(btnRight);
            AllKeyList.Add(btnMid);
            AllKeyList.Add(btnForward);
            AllKeyList.Add(btnBack);
            AllKeyList.Add(btnDpiIncrease);
            AllKeyList.Add(btnLightMode);
            AllKeyList.Add(btnDPISwitch);

            // Each badge's Tag is the key number of the main button it highlights, not the number
            // in its own name: btn_no4 pairs with btnForward (key 6), btn_no5 with btnBack (7),
            // btn_no6 with btnDpiIncrease (5) and btn_no7 with btnDpi (4). The hover handlers
            // below use the same pairing.
            btn_no1.Tag = 1;
            btn_no2.Tag = 2;
            btn_no3.Tag = 3;
            btn_no4.Tag = 6;
            btn_no5.Tag = 7;
            btn_no6.Tag = 5;
            btn_no7.Tag = 4;
            btn_no8.Tag = 8;
            btn_no9.Tag = 9;
        }



        /// <summary>
        /// 界面显示
        /// </summary>
        /// <param name="en">遥控配置实体</param>
        public void KeyMainShow(DriverEntity en)
        {
            // Only stores the reference; no label is redrawn here.
            MyDriverEntity = en;
        }



        private void btnLeft_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Opens the function dialog for the released key unless doing so would leave no
                // slot with FunctionID 0, which the message below treats as the left button.
                int keynum = 0;
                imageButton btn = sender as imageButton;
                LastSelectKey = btn;
                // Counts every slot in the whole list whose FunctionID is 0.
                foreach (KeyCommon item in MainWindow.MainProfileEntity.Key_List)
                {
                    if (item.FunctionID== 0)
                    {
                        keynum++;
                    }
                }
                // The clicked key's own FunctionID 0 is discounted because the dialog may replace
                // it. Example: only slot 0 holds 0; releasing on key 1 gives 1 - 1 = 0 and the
                // message is shown, while releasing on key 2 keeps 1 and the dialog opens.
                if (MainWindow.MainProfileEntity.Key_List[Convert.ToInt16(btn.Tag) - 1].FunctionID == 0)
                {
                    keynum--;
                }
                if (keynum >= 1)
                {
                    // A new dialog is built on each release. The handler is attached before
                    // ShowDialog because ShowDialog blocks until the window closes, and any
                    // ShowFunctionEvent raised while it is open must reach ShowKeyFunctionName.
                    // Owner ties the dialog to the main window, and Bind receives the 1-based key
                    // number.
                    ShowCmd cmdWin = new ShowCmd(btn);
                    cmdWin.ShowFunctionEvent += ShowKeyFunctionName;
                    cmdWin.Owner = Application.Current.MainWindow;
                    cmdWin.Bind(Convert.ToInt32(btn.Tag));
                    cmdWin.ShowDialog();
                }
                else
                {
                    // The dialog is not opened, so the slot keeps its current function.
                    OutBuffClass.ShowMsg("请至少保留一个左键。");
                }
            }
            catch (Exception)
            {
                throw;
            }
           

        }

        /// <summary>
        /// 显示按键上面的文字
        /// </summary>
        /// <param name="keyindex"></param>
        public void ShowKeyFunctionName(int keyindex)
        {
            try
            {
                // keyindex is the 0-based slot and btntag the key number used by the cases. A slot
                // typed 默认功能 first gets its default FunctionID and KeyText back, then every
                // non-macro slot takes its label from FunctionClass.FunctionNameListMouse by
                // FunctionID.
                int btntag = keyindex + 1;
                switch (btntag)
                {
                    case 1:
                        // The reset runs before the label is chosen, so a default slot then falls
                        // into the else branch and shows the table's name for FunctionID 0, not
                        // the KeyText just written.
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.默认功能)
                        {
                            MainWindow.MainProfileEntity.Key_List[keyindex].KeyText = MyXml.liCurrentLan[8];
                            MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID = 0;
                        }
                        // A macro slot finds its name by matching MacroRelationByte at this slot
                        // against MacroID; a macro with that ID must be in MacroNamesList for
                        // MacroName to be read.
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.键盘宏)
                        {
                            btnLeft.Text = MacroMain.MacroNamesList.ToList().Find(var => var.MacroID == MainWindow.MainProfileEntity.MacroRelationByte[btntag - 1]).MacroName;//宏名称
                        }
                        else
                        {
                            // FunctionID indexes the table directly, so it must lie inside
                            // FunctionNameListMouse.
                            btnLeft.Text = FunctionClass.FunctionNameListMouse[MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID].Name;
                        }

                        break;
                    case 2:
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.默认功能)
                        {
                            MainWindow.MainProfileEntity.Key_List[keyindex].KeyText = MyXml.liCurrentLan[9];
                            MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID = 1;
                        }
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.键盘宏)
                        {
                            btnRight.Text = MacroMain.MacroNamesList.ToList().Find(var => var.MacroID == MainWindow.MainProfileEntity.MacroRelationByte[btntag - 1]).MacroName;//宏名称
                        }
                        else
                        {
                            btnRight.Text = FunctionClass.FunctionNameListMouse[MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID].Name;
                        }
                        break;
                    case 3:
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.默认功能)
                        {
                            MainWindow.MainProfileEntity.Key_List[keyindex].KeyText = MyXml.liCurrentLan[10];
                            MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID = 2;
                        }
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.键盘宏)
                        {
                            btnMid.Text = MacroMain.MacroNamesList.ToList().Find(var => var.MacroID == MainWindow.MainProfileEntity.MacroRelationByte[btntag-1]).MacroName;//宏名称
                        }
                        else
                        {
                            btnMid.Text = FunctionClass.FunctionNameListMouse[MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID].Name;
                        }
                        break;
                    case 4:
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.默认功能)
                        {
                            // Keys 4 and 5 use literal texts rather than liCurrentLan entries, so
                            // their default KeyText does not follow the current language.
                            MainWindow.MainProfileEntity.Key_List[keyindex].KeyText = "DPI+";
                            MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID = 8;//是DPI+
                        }
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.键盘宏)
                        {
                            btnDpi.Text = MacroMain.MacroNamesList.ToList().Find(var => var.MacroID == MainWindow.MainProfileEntity.MacroRelationByte[btntag - 1]).MacroName;//宏名称
                        }
                        else
                        {
                            btnDpi.Text = FunctionClass.FunctionNameListMouse[MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID].Name;
                        }
                        break;
                    case 5:
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.默认功能)
                        {
                            MainWindow.MainProfileEntity.Key_List[keyindex].KeyText = "DPI-";
                            MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID = 9;//是DPI-
                        }
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.键盘宏)
                        {
                            btnDpiIncrease.Text = MacroMain.MacroNamesList.ToList().Find(var => var.MacroID == MainWindow.MainProfileEntity.MacroRelationByte[btntag - 1]).MacroName;//宏名称
                        }
                        else
                        {
                            btnDpiIncrease.Text = FunctionClass.FunctionNameListMouse[MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID].Name;
                        }
                        break;
                    case 6:
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.默认功能)
                        {
                            MainWindow.MainProfileEntity.Key_List[keyindex].KeyText = MyXml.liCurrentLan[12];
                            MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID = 4;
                        }
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.键盘宏)
                        {
                            btnForward.Text = MacroMain.MacroNamesList.ToList().Find(var => var.MacroID == MainWindow.MainProfileEntity.MacroRelationByte[btntag - 1]).MacroName;//宏名称
                        }
                        else
                        {
                            btnForward.Text = FunctionClass.FunctionNameListMouse[MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID].Name;
                        }
                        break;
                    case 7:
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.默认功能)
                        {
                            MainWindow.MainProfileEntity.Key_List[keyindex].KeyText = MyXml.liCurrentLan[11];
                            MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID = 3;
                        }
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.键盘宏)
                        {
                            btnBack.Text = MacroMain.MacroNamesList.ToList().Find(var => var.MacroID == MainWindow.MainProfileEntity.MacroRelationByte[btntag - 1]).MacroName;//宏名称
                        }
                        else
                        {
                            btnBack.Text = FunctionClass.FunctionNameListMouse[MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID].Name;
                        }
                        break;
                    case 8:
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.默认功能)
                        {
                            // Keys 8 and 9 differ from the others: their default also copies the
                            // function's code bytes into UsingByte and takes KeyText from the
                            // function table. Clone gives the slot its own array, so later edits
                            // to UsingByte leave the table entry unchanged.
                            MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID = 41;
                            MainWindow.MainProfileEntity.Key_List[keyindex].UsingByte = (byte[])FunctionClass.FunctionNameListMouse[MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID].code.Clone();
                            MainWindow.MainProfileEntity.Key_List[keyindex].KeyText = FunctionClass.FunctionNameListMouse[MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID].Name;
                        }
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.键盘宏)
                        {
                            btnLightMode.Text = MacroMain.MacroNamesList.ToList().Find(var => var.MacroID == MainWindow.MainProfileEntity.MacroRelationByte[btntag - 1]).MacroName;//宏名称
                        }
                        else
                        {
                            btnLightMode.Text = FunctionClass.FunctionNameListMouse[MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID].Name;
                        }
                        break;
                    case 9:
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.默认功能)
                        {
                            MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID = 42;
                            MainWindow.MainProfileEntity.Key_List[keyindex].UsingByte = (byte[])FunctionClass.FunctionNameListMouse[MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID].code.Clone();
                            MainWindow.MainProfileEntity.Key_List[keyindex].KeyText = FunctionClass.FunctionNameListMouse[MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID].Name;
                        }
                        if (MainWindow.MainProfileEntity.Key_List[keyindex]._commonType == KeyCommon.CommonType.键盘宏)
                        {
                            btnDPISwitch.Text = MacroMain.MacroNamesList.ToList().Find(var => var.MacroID == MainWindow.MainProfileEntity.MacroRelationByte[btntag - 1]).MacroName;//宏名称
                        }
                        else
                        {
                            btnDPISwitch.Text = FunctionClass.FunctionNameListMouse[MainWindow.MainProfileEntity.Key_List[keyindex].FunctionID].Name;
                        }
                        break;
                    // A slot past the ninth matches no case, and no label changes.
                    default:
                        break;
                }
            }
            catch (Exception)
            {

                throw;
            }
          
        }

        public void ChangeUsingMacroName(System.Collections.ArrayList macroNameList, string MacroName)
        {
            // Renames the label of every key that uses the renamed macro. Entries of macroNameList
            // are 0-based key slots (MacroRelationByte indices); num is the key number 1 to 9, drawn
            // on the same button as ShowKeyFunctionName.
            for (int i = 0; i < macroNameList.Count; i++)
            {
                // Example: an entry of 4 gives num 5, which relabels btnDpiIncrease and
                // Key_List[4]; entries outside 0 to 8 fall through the switch and change nothing.
                int num = Convert.ToInt32(macroNameList[i]) + 1;
                switch (num)
                {
                    case 1:
                        // KeyText is kept equal to the macro name because
                        // DeleteMacroSendDefaultToMouse finds a macro's keys by comparing KeyText.
                        btnLeft.Text = MainWindow.MainProfileEntity.Key_List[0].KeyText = MacroName; 
                        break;
                    case 2:
                        btnRight.Text = MainWindow.MainProfileEntity.Key_List[1].KeyText = MacroName; 
                        break;
                    case 3:
                        btnMid.Text = MainWindow.MainProfileEntity.Key_List[2].KeyText = MacroName; 
                        break;
                    case 4:
                        btnDpi.Text = MainWindow.MainProfileEntity.Key_List[3].KeyText = MacroName; 
                        break;
                    case 5:
                        btnDpiIncrease.Text = MainWindow.MainProfileEntity.Key_List[4].KeyText = MacroName; 
                        break;
                    case 6:
                        btnForward.Text = MainWindow.MainProfileEntity.Key_List[5].KeyText = MacroName; 
                        break;
                    case 7:
                        btnBack.Text = MainWindow.MainProfileEntity.Key_List[6].KeyText = MacroName; 
                        break;
                    case 8:
                        btnLightMode.Text = MainWindow.MainProfileEntity.Key_List[7].KeyText = MacroName; 
                        break;
                    case 9:
                        btnDPISwitch.Text = MainWindow.MainProfileEntity.Key_List[8].KeyText = MacroName; 
                        break;

                }
            }
            // Saved once after the loop for the profile named by IsUsingProfileName and
            // IsUsingProfileID, and saved even when the list is empty.
            KBSQLManage.SaveKeyAndMacro(MainWindow.MainProfileEntity.Key_List,  MainWindow.MainProfileEntity.MacroRelationByte, MainWindow.IsUsingProfileName, MainWindow.IsUsingProfileID);//保存最改的值
        }


        /// <summary>
        /// 删除的宏恢复默认值并发送至驱动
        /// </summary>
        /// <param name="_deleteKeyIndexList">删除的数据列表</param>
        public void DeleteMacroSendDefaultToMouse(System.Collections.ArrayList _deleteKeyIndexList)
        {
            // Resets every slot whose KeyText equals an entry of the list to that slot's default
            // mouse function, then sends and saves the key data once. Example: with an entry M1
            // and KeyText M1 on slots 0 and 3, slot 0 gets FunctionID 0 and slot 3 gets 8, and
            // both are relabelled from the function table.
            for (int i = 0; i < _deleteKeyIndexList.Count; i++)
            {
                // Every slot is checked for each entry, so a macro bound to several keys resets
                // each of them.
                for (int j = 0; j < MainWindow.MainProfileEntity.Key_List.Count; j++)
                {
                    // Entries are compared through ToString() against KeyText, so the match is by
                    // label text, not by macro ID.
                    if (MainWindow.MainProfileEntity.Key_List[j].KeyText == _deleteKeyIndexList[i].ToString())
                    {
                        // The default depends only on the slot index j.
                        switch (j)
                        {
                            case 0:
                                MainWindow.MainProfileEntity.Key_List[j].FunctionID = 0;//默认左键
                                break;
                            case 1:
                                MainWindow.MainProfileEntity.Key_List[j].FunctionID = 1;//默认右键
                                break;
                            case 2:
                                MainWindow.MainProfileEntity.Key_List[j].FunctionID = 2;//默认中键
                                break;
                            case 3:
                                MainWindow.MainProfileEntity.Key_List[j].FunctionID = 8;//默认DPI+
                                break;
                            case 4:
                                MainWindow.MainProfileEntity.Key_List[j].FunctionID = 9;//默认DPI-
                                break;
                            case 5:
                                MainWindow.MainProfileEntity.Key_List[j].FunctionID = 3;//默认后退
                                break;
                            case 6:
                                MainWindow.MainProfileEntity.Key_List[j].FunctionID = 4;//默认前进
                                break;
                            case 7:
                                MainWindow.MainProfileEntity.Key_List[j].FunctionID = 41;//默认灯光模式
                                break;
                            case 8:
                                MainWindow.MainProfileEntity.Key_List[j].FunctionID = 42;//默认DPI切换
                                break;
                            default:
                                break;
                        }
                        MainWindow.MainProfileEntity.Key_List[j].IsSetting = false;
                        // The slot gets its own copy of the function's code bytes.
                        MainWindow.MainProfileEntity.Key_List[j].UsingByte = (byte[])FunctionClass.FunctionNameListMouse[MainWindow.MainProfileEntity.Key_List[j].FunctionID].code.Clone();
                        // Overwriting KeyText with the function name means a later entry with the
                        // same text no longer matches this slot.
                        MainWindow.MainProfileEntity.Key_List[j].KeyText = FunctionClass.FunctionNameListMouse[MainWindow.MainProfileEntity.Key_List[j].FunctionID].Name;
                        // The type must change to 鼠标功能 before ShowKeyFunctionName. Otherwise that
                        // method takes the macro branch and looks the label up by
                        // MacroRelationByte instead of the function table.
                        MainWindow.MainProfileEntity.Key_List[j]._commonType = KeyCommon.CommonType.鼠标功能;
                        this.ShowKeyFunctionName(j);
                    }
                }
            }
            // Sending and saving run once after both loops, even when no KeyText matched.
            SendingDataClass.SendKeyData();//发送设置到驱动
            KBSQLManage.SaveKeyAndMacro(MainWindow.MainProfileEntity.Key_List, MainWindow.MainProfileEntity.MacroRelationByte, MainWindow.IsUsingProfileName, MainWindow.IsUsingProfileID);//删除的宏恢复默认值保存至数据库
        }




        /// <summary>
        /// 按键变更界面---鼠标按下显示选中的按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLeft_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the tunnelling preview event handled keeps the bubbling MouseLeftButtonDown
            // from reaching ordinary handlers on the button. The key's action is taken in
            // btnLeft_PreviewMouseLeftButtonUp instead.
            e.Handled = true;
        }


        /// <summary>
        /// 设置按键功能界面---添加按键右侧图标---显示按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLeft_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering a key highlights its badge. The key's Tag picks the badge whose Tag
            // matches, and the image file follows the badge's name number. Example: Tag 5
            // (btnDpiIncrease) sets btn_no6 to 7b.png. Each call loads a new BitmapImage from a
            // pack URI into the application's Resources.
            switch (Convert.ToInt16((sender as imageButton).Tag))
            {
            case 1:
                btn_no1.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/1b.png"));
                break;
            case 2:
                btn_no2.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/2b.png"));
                break;
            case 3:
                btn_no3.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/3b.png"));
                break;
            case 5:
                btn_no6.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/7b.png"));
                break;
            case 4:
                btn_no7.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/6b.png"));
                break;
            case 6:
                btn_no4.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/4b.png"));
                break;
            case 7:
                btn_no5.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/5b.png"));
                break;
            case 8:
                btn_no8.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/8b.png"));
                break;
            case 9:
                btn_no9.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/9b.png"));
                break;
            default:
                break;
            }
        }


        /// <summary>
        /// 设置按键功能界面---按键上显示---隐藏鼠标移动过的按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLeft_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores the badge with its c image, using the same Tag-to-badge pairing as
            // btnLeft_MouseEnter.
            switch (Convert.ToInt16((sender as imageButton).Tag))
            {
            case 1:
                btn_no1.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/1c.png"));
                break;
            case 2:
                btn_no2.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/2c.png"));
                break;
            case 3:
                btn_no3.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/3c.png"));
                break;
            case 5:
                btn_no6.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/7c.png"));
                break;
            case 4:
                btn_no7.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/6c.png"));
                break;
            case 6:
                btn_no4.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/4c.png"));
                break;
            case 7:
                btn_no5.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/5c.png"));
                break;
            case 8:
                btn_no8.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/8c.png"));
                break;
            case 9:
                btn_no9.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/9c.png"));
                break;
            default:
                break;
            }
        }


        /// <summary>
        /// 设置按键功能界面---触动按键右侧按钮显示按钮移动过的效果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_no1_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering a badge highlights its key, chosen here by the badge's Name rather than its
            // Tag. Example: btn_no6 lights btnDpiIncrease with 7.png, and btn_no7 lights btnDpi
            // with 6.png.
            switch ((sender as imageButton).Name)
            {
            case "btn_no1":
                btnLeft.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/1.png"));
                break;
            case "btn_no2":
                btnRight.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/2.png"));
                break;
            case "btn_no3":
                btnMid.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/3.png"));
                break;
            case "btn_no4":
                btnForward.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/4.png"));
                break;
            case "btn_no5":
                btnBack.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/5.png"));
                break;
            case "btn_no6":
                btnDpiIncrease.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/7.png"));
                break;
            case "btn_no7":
                btnDpi.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/6.png"));
                break;
            case "btn_no8":
                btnLightMode.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/8.png"));
                break;
            case "btn_no9":
                btnDPISwitch.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/9.png"));
                break;
            default:
                break;
            }
        }



        /// <summary>
        /// 设置按键功能界面---触动按键右侧按钮显示按钮未触动时的效果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_no1_MouseLeave(object sender, MouseEventArgs e)
        {
            // Puts back each key's idle image. These files are named after the key, such as
            // left1.png, rather than by number as the hover images are.
            switch ((sender as imageButton).Name)
            {
            case "btn_no1":
                btnLeft.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/left1.png"));
                break;
            case "btn_no2":
                btnRight.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/right1.png"));
                break;
            case "btn_no3":
                btnMid.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/mid1.png"));
                break;
            case "btn_no4":
                btnForward.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/up1.png"));
                break;
            case "btn_no6":
                btnDpiIncrease.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/DPI-1.png"));
                break;
            case "btn_no5":
                btnBack.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/Down1.png"));
                break;
            case "btn_no7":
                btnDpi.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/DPI+1.png"));
                break;
            case "btn_no8":
                btnLightMode.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/K41.png"));
                break;
            case "btn_no9":
                btnDPISwitch.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/K51.png"));
                break;
            default:
                break;
            }
        }

        public void G9ShowView(int state)
        {
            // State 0 shows key 9 and its badge, and any other value hides them. Hidden keeps
            // their layout space, unlike Collapsed, so the other keys stay where they are.
            if (state == 0)
            {
                btnDPISwitch.Visibility = Visibility.Visible;
                btn_no9.Visibility = Visibility.Visible;
            }
            else
            {
                btnDPISwitch.Visibility = Visibility.Hidden;
                btn_no9.Visibility = Visibility.Hidden;
            }
        }
    }
}
