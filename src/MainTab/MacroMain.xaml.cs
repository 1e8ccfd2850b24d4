/*
 * Runs a macro editor panel. It keeps a static list of macros and a static list of the selected
 * macro's steps. New steps are recorded from a keyboard hook and from presses and wheel turns on a
 * mouse input button, and the user can reorder, edit, insert, delete, import, export, copy and
 * save them. Each step is appended or placed after InsertMacroIndex, then passed to CompDelay,
 * which fills in the previous step's delay when the next step arrives or recording stops.
 * MacroLength adds up a size for the steps, and CheckMacroFullAndStop ends recording once that
 * size exceeds Len; selecting a macro reloads MacroLayers through a deferred dispatcher call.
 */
using BrivoLor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using G95Driver.Cmd;
using G95Driver.子界面;
using Keys = System.Windows.Forms.Keys;
using Newtonsoft.Json;

namespace G95Driver.MainTab
{
    /// <summary>
    /// MacroMain.xaml 的交互逻辑
    /// </summary>
    public partial class MacroMain : UserControl
    {

        /// <summary>
        /// Shared by the CopyMacro overload that fills and sends a buffer and by
        /// myOutBuff_MessageBox_event; the CopyMsg branch reads MacroID back from this object, so
        /// it must still hold the values of the last send.
        /// </summary>
        public OutBuffClass myOutBuff = new OutBuffClass();
        /// <summary>
        /// While true, MyMacroNameList_SelectionChanged and the rename double-click do nothing.
        /// </summary>
        public bool IsEditMacroName = false;        //正在编辑宏名称
        /// <summary>
        /// Set by an Enter rename so that the NoMsg branch of the message handler saves
        /// TempMacroName rather than the current selection; that branch clears it again.
        /// </summary>
        public bool EnterUpdateName = false;        //输入时，更新一下宏名称
        /// <summary>
        /// The fixed delay in milliseconds parsed from comDelay when a recording or insert starts;
        /// CompDelay uses it when MacroDelay is not checked.
        /// </summary>
        public int ComDelayTime = 0;                //延迟的全局变量
        /// <summary>
        /// The most recent recorded step whose Delay is still open; CompDelay sets its delay when
        /// the next step comes, or when it is called with null.
        /// </summary>
        public LayerItem TempLayerItem = null;       //临时LayerItem
        /// <summary>
        /// When TempLayerItem was recorded; its distance to the next step, in milliseconds, becomes
        /// the measured delay.
        /// </summary>
        private DateTime CurrentDelay;                //创建宏的延迟时间
        /// <summary>
        /// The macro being renamed, set by the double-click rename and read by the Enter handler
        /// and the NoMsg message branch.
        /// </summary>
        public Macro TempMacroName = null;           //保存修改宏名称
        public imageButton TempImgbuttonEdit = null;    //改文字全局控件
        /// <summary>
        /// While this inline text box is visible, selection changes in the macro list are ignored.
        /// </summary>
        public TextBox TempTxtEdit = null; //改文字全局文本

        //保存宏列表
        public static ObservableCollection<Macro> MacroNamesList = new ObservableCollection<Macro>();
        //保存宏步骤列表
        public static ObservableCollection<LayerItem> MacroLayers = new ObservableCollection<LayerItem>();


        public ObservableCollection<string> KeysList = new ObservableCollection<string>();
        //录制宏
        private KeyboardHookLib _keyboardHook = null;
        /// <summary>
        /// Index in MacroLayers after which the next inserted step goes; each insert moves it
        /// forward by one so steps stay in recorded order.
        /// </summary>
        public int InsertMacroIndex = 0;

        //当前宏长度
        public int MacroLength = 0;

        /// <summary>
        /// Set by the start and insert buttons and cleared only by the stop handler; stop closes
        /// the last delay only while it is set.
        /// </summary>
        public bool IsMacroStart = false;

        //是否处于插入录制状态
        public bool Is_InsertMacro = false;

        private LayerItem olditem = new LayerItem();

        /// <summary>
        /// 宏删除时，发送默认宏
        /// </summary>
        public event DeleteAndSendDefault DeleteAndSendDefault_Event;

        /// <summary>
        /// Receives the names of the deleted macro, one entry for each MacroRelationByte slot that
        /// pointed at it.
        /// </summary>
        public delegate void DeleteAndSendDefault(ArrayList _deleteList);

        /// <summary>
        /// 改名时发送
        /// </summary>
        public event ChangeMacroName ChangeMacroName_Event;

        /// <summary>
        /// Receives the MacroRelationByte indexes bound to the renamed macro, together with its new
        /// name.
        /// </summary>
        public delegate void ChangeMacroName(ArrayList _MacroList, string MacroName);

        /// <summary>
        /// 宏长度上限
        /// </summary>
        private int Len = 245;

        /// <summary>
        /// Fills comDelay with the fixed delays "10ms" to "990ms" in steps of 10 and selects
        /// "10ms".
        /// </summary>
        public void InitDelay()
        {
            List<string> delayStrlist = new List<string>();
            // i runs 1 to 99, so the last entry is 99 * 10 = 990ms.
            for (int i = 1; i < 100; i++)
            {
                int delay = i * 10;
                string delayStr = delay + "ms";
                delayStrlist.Add(delayStr);
            }
            this.comDelay.ItemsSource = delayStrlist;
            // The start and insert handlers read comDelay.Text and cut off the last two
            // characters, so every entry must end with exactly "ms".
            this.comDelay.SelectedItem = "10ms";
        }

        /// <summary>
        /// The hook object exists from construction on, but it is installed only when a recording
        /// or insert starts.
        /// </summary>
        public MacroMain()
        {
            InitializeComponent();
            RegeditEvent();
            InitHook();
            InitDelay();
        }

        public void InitHook()
        {
            _keyboardHook = new KeyboardHookLib();
        }

        /// <summary>
        /// 静态连表中添加数据完成以后，运行此函数，来加载当前的数据源
        /// </summary>
        public void AddMacroNameListData()
        {
            // Binds the list to a query over the static collection ordered by Number and selects
            // the first entry; with no macros the list is unbound and the step buttons are
            // disabled by ButtonEnabled.
            if (MacroNamesList.Count > 0)
            {
                this.MyMacroNameList.DisplayMemberPath = "MacroName";
                this.MyMacroNameList.SelectedValuePath = "MacroID";
                // Deferred LINQ query: the list enumerates MacroNamesList in Number order each
                // time it reads the source.
                var sortlist = from p in MacroNamesList orderby p.Number select p;
                this.MyMacroNameList.ItemsSource = sortlist;
                this.MyMacroNameList.SelectedIndex = 0;
            }
            else
            {
                this.MyMacroNameList.ItemsSource = null;
            }
            ButtonEnabled();
        }

        /// <summary>
        /// 根据宏列表状态做相应操作
        /// </summary>
        public void ButtonEnabled()
        {
            // Every macro-dependent button is enabled together only when the list shows at least
            // one macro.
            bool B = MyMacroNameList.Items.Count > 0;
            btnApplyMacro.IsEnabled = B;
            btnCopyMacro.IsEnabled = B;
            btnMacroDel.IsEnabled = B;
            btnOut.IsEnabled = B;
            btnStart.IsEnabled = B;
            btnInsert.IsEnabled = B;
            btnStop.IsEnabled = B;
            btnItemUp.IsEnabled = B;
            btnitemDown.IsEnabled = B;
            btnDel.IsEnabled = B;
        }

        //录制宏期间，设置各个按钮可用状态
        public void CopyEnabled(bool IsEnabled)
        {
            // Each property is written only when it differs from the wanted value.
            if (IsEnabled != btnCopyMacro.IsEnabled)
                btnCopyMacro.IsEnabled = IsEnabled;
            if (IsEnabled != btnMacroAdd.IsEnabled)
                btnMacroAdd.IsEnabled = IsEnabled;
            if (IsEnabled != btnMacroDel.IsEnabled)
                btnMacroDel.IsEnabled = IsEnabled;
        }

        private void btnMacroAdd_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The name number and the ID are searched for separately, so a new macro named with
            // number 3 can get ID 1 if that ID is free.
            int macroNumber = AddMacroName();
            int macroID = AddMacroID();
            // The new macro starts unsaved (IsNewMacro) and takes the lowest free Number; the
            // first save inserts it and later saves update it.
            var model = new Macro()
            {
                MacroName = MyXml.liCurrentLan[145] + macroNumber,
                Number = CopyNumber(1),
                MacroID = macroID,
                MacroType = 0,
                IsNewMacro = true
            };
            model.RepeateTime = 1;
            // Cleared first so AddMacro gives the new macro an empty step list.
            MacroLayers.Clear();
            AddMacro(model);
            ButtonEnabled();
        }

        /// <summary>
        /// Copies only macros already saved; for an unsaved macro a message is shown and nothing is
        /// added.
        /// </summary>
        private void btnCopyMacro_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MyMacroNameList.SelectedItem != null)
            {
                Macro copyMacro;
                Macro model = MyMacroNameList.SelectedItem as Macro;
                // The copy gets a new free name, Number and ID, and takes the source's saved flag
                // and delay type.
                copyMacro = new Macro()
                 {
                     MacroName = CopyMacroName(model.MacroName),
                     Number = CopyNumber(model.Number),
                     MacroID = AddMacroID(),
                     MacroType = 0,
                     IsNewMacro = model.IsNewMacro,
                     DelayType = model.DelayType,
                     MacroItemData = new MacroDatas(MacroLayers)
                 };
                ObservableCollection<LayerItem> entityList;
                if (model.IsNewMacro)
                {
                    OutBuffClass.ShowMsg(MyXml.liCurrentLan[97]);
                }
                else
                {

                    // The copy gets its own collection of its own steps, each read back from its
                    // stored JSON form, so editing the copy leaves the source macro as it is.
                    entityList = new ObservableCollection<LayerItem>();
                    for (int i = 0; i < model.MacroItemData.MacroLayers.Count; i++)
                    {
                        entityList.Add(JsonConvert.DeserializeObject<LayerItem>(JsonConvert.SerializeObject(model.MacroItemData.MacroLayers[i])));
                    }
                    copyMacro.MacroItemData.MacroLayers = entityList;
                    copyMacro.RepeateTime = model.RepeateTime;
                    // CopyMacro adds the copy to MacroNamesList before SaveMacro runs. SaveMacro
                    // looks the copy up there by MacroID, because a copy of a saved macro is not
                    // flagged new.
                    CopyMacro(copyMacro);
                    SaveMacro(copyMacro, KBSQLManage.MacroManageType.MacroItemData);
                }
            }
        }

        //寻找一个可用的副本名
        public string CopyMacroName(string MacroName)
        {
            // Builds "<base>_Copy_<n>" for the lowest n from 1 to 100 that no macro name has yet.
            bool success = false;
            string copyMacroName = string.Empty;
            string copyMacroNameTemp = string.Empty;
            // For example, "Macro3" gives the base "Macro3_Copy_", and "Macro3_Copy_2" is cut at
            // "_Copy" to the same base, so copies of copies are not nested.
            if (!MacroName.Contains("_Copy"))
            {
                copyMacroNameTemp = MacroName + "_Copy_";
            }
            else
            {
                int start = MacroName.IndexOf("_Copy");
                copyMacroNameTemp = MacroName.Substring(0, start) + "_Copy_";
            }

            // If every name from _Copy_1 to _Copy_100 is taken, the loop ends with the last
            // candidate tried, _Copy_100.
            for (int i = 1; i <= 100; i++)
            {
                success = true;
                copyMacroName = copyMacroNameTemp + i;
                foreach (var item in MacroNamesList)
                {
                    if (copyMacroName == item.MacroName)
                    {
                        success = false;
                    }
                }

                if (success)
                {
                    break;
                }
            }
            return copyMacroName;
        }

        /// <summary>
        /// 复制后，宏名副本
        /// </summary>
        /// <returns></returns>
        public int CopyNumber(int Number)
        {
            // Returns the lowest Number from 1 to 100 not held by any macro, whatever value is
            // passed in; with all 100 taken it returns 100.
            bool success = false;
            int copyNumber = 0;
            for (int i = 1; i <= 100; i++)
            {
                success = true;
                copyNumber = i;
                foreach (var item in MacroNamesList)
                {
                    if (copyNumber == item.Number)
                    {
                        success = false;
                    }
                }

                if (success)
                {
                    break;
                }
            }
            return copyNumber;
        }

        /// <summary>
        /// 从静态链表中添加数据
        /// </summary>
        /// <param name="m"></param>
        public void AddMacro(Macro m)
        {
            // The macro gets its own collection holding the same LayerItem objects now in
            // MacroLayers, so clearing MacroLayers later leaves this list filled.
            m.MacroItemData = new MacroDatas();
            ObservableCollection<LayerItem> entity2 = new ObservableCollection<LayerItem>();
            for (int i = 0; i < MacroLayers.Count; i++)
            {
                entity2.Add(MacroLayers[i]);
            }
            m.MacroItemData.MacroLayers = entity2;

            MacroNamesList.Add(m);

            this.MyMacroNameList.DisplayMemberPath = "MacroName";
            this.MyMacroNameList.SelectedValuePath = "MacroID";
            // Rebinds to a new ordered query so the added macro shows in Number order.
            var sortlist = from p in MacroNamesList orderby p.Number select p;
            this.MyMacroNameList.ItemsSource = sortlist;
            // Selecting the macro raises SelectionChanged, which queues a reload of MacroLayers
            // from this macro's stored steps.
            this.MyMacroNameList.SelectedItem = m;
            // Set after the selection moves, so CheckDelay writes it into this macro and not the
            // one selected before.
            MacroDelay.IsChecked = m.DelayType;

            // After an add the list has at least one item, so copy and delete become available.
            if (MyMacroNameList.SelectedItem != null || MyMacroNameList.Items.Count > 0)
            {
                btnCopyMacro.IsEnabled = true;
                btnMacroDel.IsEnabled = true;
            }

            MyMacroNameList.ScrollIntoView(m);
        }


        /// <summary>
        /// Does the same as AddMacro: the macro takes the current MacroLayers entries as its steps,
        /// is added and selected, and its delay type is shown.
        /// </summary>
        public void ImportMacro(Macro m)
        {
            m.MacroItemData = new MacroDatas();
            ObservableCollection<LayerItem> entity2 = new ObservableCollection<LayerItem>();
            for (int i = 0; i < MacroLayers.Count; i++)
            {
                entity2.Add(MacroLayers[i]);
            }
            m.MacroItemData.MacroLayers = entity2;

            MacroNamesList.Add(m);

            this.MyMacroNameList.DisplayMemberPath = "MacroName";
            this.MyMacroNameList.SelectedValuePath = "MacroID";
            var sortlist = from p in MacroNamesList orderby p.Number select p;
            this.MyMacroNameList.ItemsSource = sortlist;
            this.MyMacroNameList.SelectedItem = m;
            // Set after the selection moves, so CheckDelay writes it into this macro and not the
            // one selected before.
            MacroDelay.IsChecked = m.DelayType;

            if (MyMacroNameList.SelectedItem != null || MyMacroNameList.Items.Count > 0)
            {
                btnCopyMacro.IsEnabled = true;
                btnMacroDel.IsEnabled = true;
            }

            MyMacroNameList.ScrollIntoView(m);
        }

        /// <summary>
        /// Adds an already built macro, such as a copy with its own step list, without touching its
        /// steps or the delay checkbox, and selects it.
        /// </summary>
        public void CopyMacro(Macro m)
        {
            MacroNamesList.Add(m);

            this.MyMacroNameList.DisplayMemberPath = "MacroName";
            this.MyMacroNameList.SelectedValuePath = "MacroID";
            var sortlist = from p in MacroNamesList orderby p.Number select p;
            this.MyMacroNameList.ItemsSource = sortlist;
            this.MyMacroNameList.SelectedItem = m;

            MyMacroNameList.ScrollIntoView(m);
        }

        /// <summary>
        /// 创建唯一ID，创建一个新的宏的时候执行一次
        /// </summary>
        /// <returns></returns>
        public int AddMacroID()
        {
            // Returns the lowest MacroID from 1 to 100 that no macro uses. If all are taken,
            // macroID keeps its starting value 1.
            int macroID = 1;
            bool success = true;
            for (int i = 1; i <= 100; i++)
            {
                success = true;
                foreach (var item in MacroNamesList)
                {
                    if (i == item.MacroID)
                    {
                        success = false;
                        break;
                    }
                }

                if (success)
                {
                    macroID = i;
                    break;
                }
            }
            return macroID;
        }

        /// <summary>
        /// 创建时唯一的 
        /// </summary>
        /// <returns>返回一个可用的宏编号</returns>
        public int AddMacroName()
        {
            // Returns the lowest i from 1 to 100 for which the language text at index 145 followed
            // by i is not a macro name; with all taken it returns 100.
            int macroNumber = 0;
            bool success = true;
            string str = MyXml.liCurrentLan[145];
            string newMacroName = string.Empty;

            for (int i = 1; i <= 100; i++)
            {
                success = true;
                newMacroName = str + i;
                macroNumber = i;
                foreach (var item in MacroNamesList)
                {
                    if (newMacroName == item.MacroName)
                    {
                        success = false;
                    }
                }
                if (success)
                {
                    break;
                }
            }
            return macroNumber;
        }

        /// <summary>
        /// 删除宏按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMacroDel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Deleting removes the macro from the list and the database, clears every
            // MacroRelationByte slot that pointed at it, and moves the selection.
            if (MyMacroNameList.Items.Count == 0 || MyMacroNameList.SelectedItem == null) return;
            int tempIndex = this.MyMacroNameList.SelectedIndex;
            Macro delMacro = (Macro)(this.MyMacroNameList.SelectedItem);
            // Removed from the static list before the database call, so the UI list loses it even
            // if the database step fails.
            MacroNamesList.Remove(delMacro);
            MacroLayers.Clear();
            DefaultKeyEntityID(delMacro.MacroID);
            KBSQLManage.MacroDataMethod(delMacro, KBSQLManage.MacroManageType.DelMacro, MainWindow.IsUsingProfileID);
                

            ArrayList deleteList = new ArrayList();
            // Each slot holding the deleted ID is reset to 0, and the name is added once per such
            // slot; the event fires only when at least one slot matched.
            for (int i = 0; i < MainWindow.MainProfileEntity.MacroRelationByte.Length; i++)
            {
                if (MainWindow.MainProfileEntity.MacroRelationByte[i] == delMacro.MacroID)
                {
                    MainWindow.MainProfileEntity.MacroRelationByte[i] = 0;
                    deleteList.Add(delMacro.MacroName);
                }
            }
            if (deleteList.Count > 0)
            {
                if (this.DeleteAndSendDefault_Event != null)
                {
                    this.DeleteAndSendDefault_Event(deleteList);
                }
            }
            // Rebinds to a plain list in collection order rather than the Number-ordered query
            // used elsewhere.
            this.MyMacroNameList.ItemsSource = MacroNamesList.ToList();

            // Deleting the first entry selects the new first one. Otherwise the entry before the
            // deleted one is selected: deleting index 2 of 5 leaves 4 entries and selects index 1.
            if (tempIndex == 0 && MyMacroNameList.Items.Count > 0)
            {
                MyMacroNameList.SelectedIndex = 0;
            }
            else if (tempIndex <= MyMacroNameList.Items.Count)
            {
                MyMacroNameList.SelectedIndex = tempIndex - 1;
            }
            // With no macros left, the step list is unbound and ButtonEnabled disables the step
            // buttons.
            if (MyMacroNameList.Items.Count == 0)
                MyMacroDataList.ItemsSource = null;
            ButtonEnabled();
        }

        public void DefaultKeyEntityID(int MacroID)
        {
        }

        /// <summary>
        /// 键盘钩子回调
        /// </summary>
        /// <param name="hookStruct"></param>
        /// <param name="handle"></param>
        /// <param name="MyKey"></param>
        public void OnKeyPress(KeyboardHookLib.HookStruct hookStruct, out bool handle, KeyboardHookLib.KeyAction MyKey)
        {
            // handle is always false here.
            handle = false;
            Keys key = (Keys)hookStruct.vkCode;
            // Steps are added only while the length is still within Len; once it exceeds Len the
            // check stops recording instead.
            if (!CheckMacroFullAndStop())
            {
                // Both are called for every hook event, but each acts only on its own key action,
                // so one event adds at most one step.
                KeyBoardDown(key, MyKey);
                KeyBoardUp(key, MyKey);
                // Renumbers all steps by position, which matters after an insert in the middle of
                // the list.
                SortMacroLayers();
            }
        }

        /// <summary>
        /// Called with a new step, it closes the delay of the pending step and makes the new step
        /// pending. Called with null, it closes the pending step without replacing it.
        /// </summary>
        public void CompDelay(LayerItem item)
        {
            if (item == null)
            {
                if (TempLayerItem != null)
                {
                    // True only when MacroDelay is checked; an unchecked or undetermined box uses
                    // the fixed ComDelayTime.
                    if (MacroDelay.IsChecked.GetValueOrDefault() && MacroDelay.IsChecked.HasValue)
                    {
                        // One tick is 100 ns, so dividing by 10000 gives milliseconds; a step 120
                        // ms after the previous one sets its delay to 120.
                        TempLayerItem.Delay = (int)((DateTime.Now.Ticks - CurrentDelay.Ticks) / 10000);
                    }
                    else
                    {
                        TempLayerItem.Delay = ComDelayTime;
                    }
                    // A delay above 254 adds 4 units to MacroLength; a measured delay of 300 on a
                    // key step makes that step count 2 + 4 = 6.
                    if (TempLayerItem.Delay > 254)
                    {
                        MacroLength += 4;
                    }
                }
            }
            else
            {
                // The first step of a recording or insert has nothing before it, so it only starts
                // the clock and becomes pending.
                if (TempLayerItem == null)
                {
                    CurrentDelay = DateTime.Now;
                    TempLayerItem = item;
                }
                else
                {
                    if (MacroDelay.IsChecked.GetValueOrDefault() && MacroDelay.IsChecked.HasValue)
                    {
                        TempLayerItem.Delay = (int)((DateTime.Now.Ticks - CurrentDelay.Ticks) / 10000);
                        if (TempLayerItem.Delay > 254)
                        {
                            MacroLength += 4;
                        }
                    }
                    else
                    {
                        TempLayerItem.Delay = ComDelayTime;
                        if (ComDelayTime > 254)
                        {
                            MacroLength += 4;
                        }
                    }

                    // item is non-null in this branch, so the new step always becomes the pending
                    // one.
                    if (item != null)
                    {
                        TempLayerItem = item;
                    }
                    // A long delay just added may push the length over Len and end recording here.
                    CheckMacroFullAndStop();
                    CurrentDelay = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Looks up the display text of a key in the first row of MyKeyData, in the column named
        /// "CODE_" plus two upper-case hex digits of the key's low byte; Keys.A (65) reads column
        /// "CODE_41".
        /// </summary>
        public static string KeyConvertKeyStr(Keys KeyValue)
        {
            byte key = (byte)KeyValue;
            return MainWindow.MyKeyData.Rows[0]["CODE_" + key.ToString("X2")].ToString();
        }
        /// <summary>
        /// 按键按下处理
        /// </summary>
        /// <param name="MyKey"></param>
        public void KeyBoardDown(Keys DownKey, KeyboardHookLib.KeyAction MyKey)
        {
            // Recording a key press: in insert mode the step goes after InsertMacroIndex,
            // otherwise it is appended; either way it adds 2 to MacroLength.
            if (MyKey == KeyboardHookLib.KeyAction.KeyDown)
            {
                LayerItem LI;
                if (Is_InsertMacro)
                {
                    // Num is a first guess from the progress count; OnKeyPress renumbers all steps
                    // afterwards through SortMacroLayers.
                    LI = new LayerItem()
                    {
                        KeyValue = (byte)DownKey,
                        Content = DownKey.ToString(),
                        MyContent = KeyConvertKeyStr(DownKey),
                        EventType = LayerItem.KeyDown,
                        Num = (int)progressBarCount.Value + 1,
                        Delay = 0
                    };
                    // With InsertMacroIndex 2 the step goes to index 3 and the index becomes 3, so
                    // the next inserted step lands at 4, right after it.
                    MacroLayers.Insert(InsertMacroIndex + 1, LI);
                    MacroLength += 2;
                    // The length is checked before CompDelay, so a step that reaches the limit is
                    // kept and recording stops.
                    CheckMacroFullAndStop();
                    CompDelay(LI);
                    MyMacroDataList.SelectedIndex = InsertMacroIndex;
                    InsertMacroIndex++;
                }
                else
                {
                    LI = new LayerItem()
                    {
                        KeyValue = (byte)DownKey,
                        Content = DownKey.ToString(),
                        MyContent = KeyConvertKeyStr(DownKey),
                        EventType = LayerItem.KeyDown,
                        Num = (int)progressBarCount.Value + 1,
                        Delay = 0
                    };
                    MacroLayers.Add(LI);
                    MacroLength += 2;
                    CheckMacroFullAndStop();
                    CompDelay(LI);
                    // Selects the new last step; ItemBind then scrolls to the end of the list.
                    MyMacroDataList.SelectedIndex = MacroLayers.Count - 1;
                }
                ItemBind();
            }
        }


        /// <summary>
        /// 按键释放时的处理
        /// </summary>
        /// <param name="UpKey"></param>
        /// <param name="MyKey"></param>
        public void KeyBoardUp(Keys UpKey, KeyboardHookLib.KeyAction MyKey)
        {
            // Same as KeyBoardDown for a key release, except that it does not check the length
            // itself. OnKeyPress checks the length before each key event.
            if (MyKey == KeyboardHookLib.KeyAction.KeyUp)
            {
                LayerItem LI;
                if (Is_InsertMacro)
                {
                    LI = new LayerItem()
                    {
                        KeyValue = (byte)UpKey,
                        Content = UpKey.ToString(),
                        MyContent = KeyConvertKeyStr(UpKey),
                        EventType = LayerItem.KeyUp,
                        Num = (int)progressBarCount.Value + 1,
                        Delay = 0
                    };
                    // Inserting after the advancing InsertMacroIndex keeps a down and its up next
                    // to each other, in the order pressed.
                    MacroLayers.Insert(InsertMacroIndex + 1, LI);
                    MacroLength += 2;
                    CompDelay(LI);
                    MyMacroDataList.SelectedIndex = InsertMacroIndex;
                    InsertMacroIndex++;
                }
                else
                {
                    LI = new LayerItem()
                    {
                        KeyValue = (byte)UpKey,
                        Content = UpKey.ToString(),
                        MyContent = KeyConvertKeyStr(UpKey),
                        EventType = LayerItem.KeyUp,
                        Num = (int)progressBarCount.Value + 1,
                        Delay = 0
                    };
                    MacroLayers.Add(LI);
                    MacroLength += 2;
                    CompDelay(LI);
                    MyMacroDataList.SelectedIndex = MacroLayers.Count - 1;
                }
                ItemBind();
            }
        }

        /// <summary>
        /// 重新设置步骤序号
        /// </summary>
        public void SortMacroLayers()
        {
            // Makes every Num equal to its 1-based position, for example after an insert or a
            // swap.
            for (int i = 0; i < MacroLayers.Count; i++)
            {
                MacroLayers[i].Num = i + 1;
            }
        }

        /// <summary>
        /// 鼠标按键录制函数
        /// </summary>
        /// <param name="action"></param>
        /// <param name="e"></param>
        private void ButtonMacro(string action, MouseButtonEventArgs e)
        {
            // Only the five standard buttons are recorded, and only while the start or insert
            // button is active.
            switch (e.ChangedButton)
            {
                case MouseButton.Left:
                case MouseButton.Middle:
                case MouseButton.Right:
                case MouseButton.XButton1:
                case MouseButton.XButton2:
                    if (this.btnStart.StartButton || this.btnInsert.StartButton)
                    {
                        int mouse_Var = 0;
                        int EventType = 0;
                        string MacroText = string.Empty;
                        switch (e.ChangedButton)
                        {
                            case MouseButton.Left:
                                MacroText = MyXml.liCurrentLan[8];
                                mouse_Var = Comconst.ML;
                                break;
                            case MouseButton.Middle:
                                MacroText = MyXml.liCurrentLan[10];
                                mouse_Var = Comconst.MM;
                                break;
                            case MouseButton.Right:
                                MacroText = MyXml.liCurrentLan[9];
                                mouse_Var = Comconst.MR;
                                break;
                            case MouseButton.XButton2:
                                // Forward and back carry fixed text here, while editing a step
                                // later resolves them through GetMouseText.
                                MacroText = "前进";
                                mouse_Var = Comconst.MF; break;
                            case MouseButton.XButton1:
                                MacroText = "后退";
                                mouse_Var = Comconst.MB; break;
                        }

                        // The handlers pass the language text at index 103 or 104 followed by ":",
                        // and any text containing the first one is taken as a press, everything
                        // else as a release.
                        if (action.Contains(MyXml.liCurrentLan[103] + ":"))
                        {
                            EventType = LayerItem.MouseDown;
                        }
                        else
                        {
                            EventType = LayerItem.MouseUp;
                        }

                        // Button steps start with Delay 10. CompDelay replaces it when the next
                        // step arrives or recording stops.
                        LayerItem LI;
                        if (Is_InsertMacro)
                        {
                            LI = new LayerItem()
                            {
                                KeyValue = mouse_Var,
                                Content = e.ChangedButton.ToString(),
                                MyContent = MacroText,
                                EventType = EventType,
                                Num = (int)progressBarCount.Value + 1,
                                Delay = 10
                            };
                            MacroLength += 2;
                            // Here CompDelay runs before the step joins the list; the order does
                            // not matter, because CompDelay only touches TempLayerItem and the
                            // clock.
                            CompDelay(LI);
                            MacroLayers.Insert(InsertMacroIndex + 1, LI);
                            MyMacroDataList.SelectedIndex = InsertMacroIndex;
                            InsertMacroIndex++;
                        }
                        else
                        {
                            LI = new LayerItem()
                            {
                                KeyValue = mouse_Var,
                                Content = e.ChangedButton.ToString(),
                                MyContent = MacroText,
                                EventType = EventType,
                                Num = (int)progressBarCount.Value + 1,
                                Delay = 10
                            };
                            MacroLength += 2;
                            CompDelay(LI);
                            MacroLayers.Add(LI);
                            MyMacroDataList.SelectedIndex = MacroLayers.Count - 1;
                        }
                        ItemBind();
                        SortMacroLayers();
                    }
                    break;
            }
            // The mouse event is marked handled for every button, whether or not it was recorded.
            e.Handled = true;
        }

        /// <summary>
        /// 刷新步骤列表并滚动到最后一项
        /// </summary>
        public void ItemBind()
        {
            // The progress bar counts steps added since recording started; its value change
            // updates the count text.
            progressBarCount.Value += 1;
            MyMacroDataList.ItemsSource = MacroLayers;
            // Scrolls to the last step even in insert mode, where the newest step may sit in the
            // middle; needs at least one step, which every caller has just added.
            MyMacroDataList.ScrollIntoView(MacroLayers[MacroLayers.Count - 1]);
        }

        /// <summary>
        /// 准备录制，和开始录制的值绑定了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStart_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled keeps it from going further; recording itself starts on
            // button release.
            e.Handled = true;
        }

        //正式开始录制
        private void btnStart_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A new recording starts from an empty step list with length 0 and the limit reset.
            Len = 245;
            IsMacroStart = true;
            MacroLength = 0;
            // Focus moves to txtime and it becomes read-only, so typed keys are not entered into a
            // text field while the hook records them.
            txtime.Focus();
            txtime.IsReadOnly = true;
            progressBarCount.Value = 0;
            btnStart.StartButton = true;
            btnStop.StartButton = false;
            btnDel.IsEnable = false;
            btnitemDown.IsEnable = false;
            btnItemUp.IsEnable = false;
            btnInsert.IsEnable = false;
            Is_InsertMacro = false;


            btnMacroAdd.IsEnable = false;
            btnCopyMacro.IsEnable = false;
            btnMacroDel.IsEnable = false;
            btnInput.IsEnable = false;
            btnOut.IsEnable = false;
            btnApplyMacro.IsEnable = false;

            MyMacroNameList.IsEnabled = false;
            // Clears only the shared working list. The selected macro keeps its stored steps until
            // Apply replaces them.
            MacroLayers.Clear();
            // The first key caught only starts the clock, as in CompDelay.
            TempLayerItem = null;
            comDelay.IsEnabled = false;
            // "30ms" is cut to "30" and parsed as 30; the text must be one of the "<n>ms" entries.
            ComDelayTime = Convert.ToInt16(comDelay.Text.Substring(0, comDelay.Text.Length - 2));
            MyMacroDataList.ItemsSource = MacroLayers;
            // Every key event from now on goes to OnKeyPress until MacroStop removes the hook.
            _keyboardHook.InstallHook(OnKeyPress);
        }
        /// <summary>
        /// Restores the controls disabled for recording and removes the keyboard hook. It leaves
        /// IsMacroStart and the add, copy and delete buttons to the stop handler.
        /// </summary>
        public void MacroStop()
        {
            btnInput.IsEnable = true;
            btnOut.IsEnable = true;
            btnApplyMacro.IsEnable = true;
            MyMacroNameList.IsEnabled = true;
            comDelay.IsEnabled = true;
            this.btnStart.StartButton = false;
            this.btnInsert.StartButton = false;
            this.btnStop.StartButton = true;
            btnInsert.IsEnable = true;
            btnDel.IsEnable = true;
            btnItemUp.IsEnable = true;
            btnitemDown.IsEnable = true;
            btnClear.IsEnable = true;
            if (_keyboardHook != null)
            {
                _keyboardHook.UninstallHook();
            }
            // Apply becomes usable only when there are steps and a macro to store them in.
            if (MyMacroDataList.Items.Count > 0 && MyMacroNameList.SelectedItem != null)
            {
                btnApplyMacro.IsEnabled = true;
            }
        }

        /// <summary>
        /// Stops recording and returns true once MacroLength exceeds Len; with Len 245, 122
        /// two-unit steps (244) pass and the 123rd (246) stops.
        /// </summary>
        public bool CheckMacroFullAndStop()
        {
            bool success = false;
            if (MacroLength > Len)
            {
                MacroStop();
                if (MyMacroDataList.Items.Count > 0 && MyMacroNameList.SelectedItem != null)
                {
                    btnApplyMacro.IsEnabled = true;
                }
                success = true;
            }
            else
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// 重新设置步骤中的序号
        /// </summary>
        public void SetNumber()
        {
            // Numbers the steps from what the data list shows, then sets the progress bar to the
            // step count.
            for (int i = 0; i < this.MyMacroDataList.Items.Count; i++)
            {
                (MyMacroDataList.Items[i] as LayerItem).Num = i + 1;
            }
            progressBarCount.Value = MyMacroDataList.Items.Count;
        }


        /// <summary>
        /// Also called with null arguments by Apply and by the rename double-click to end any
        /// running recording first.
        /// </summary>
        private void btnStop_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IsMacroStart)
            {
                if (MyMacroDataList.Items.Count > 0)
                {
                    // Closes the delay of the last recorded step before the hook is removed;
                    // skipped when there are no steps.
                    CompDelay(null);
                }
                MacroStop();
            }
            // IsMacroStart is cleared only here.
            IsMacroStart = false;
            // Always re-enabled here, including when no recording was running.
            btnMacroAdd.IsEnable = true;
            btnCopyMacro.IsEnable = true;
            btnMacroDel.IsEnable = true;
        }

        /// <summary>
        /// Empties the working list and resets the length and count; the stored macro's steps stay
        /// until Apply replaces them.
        /// </summary>
        private void btnClear_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MacroLength = 0;
            MacroLayers.Clear();
            progressBarCount.Value = 0;
            MyMacroDataList.ItemsSource = MacroLayers;
        }

        /// <summary>
        /// Removes the selected step, selects the one before it and renumbers.
        /// </summary>
        private void btnDel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MyMacroDataList.SelectedItem != null)
            {
                int tempIndex = MyMacroDataList.SelectedIndex;
                LayerItem layitem = this.MyMacroDataList.SelectedItem as LayerItem;
                MacroLayers.Remove(layitem);
                MyMacroDataList.ItemsSource = MacroLayers;
                MyMacroDataList.SelectedIndex = tempIndex - 1;
                // Takes off 2 for any step type, and only while the length is positive.
                if (MacroLength > 0)
                {
                    MacroLength -= 2;
                }
                SetNumber();
                // Removing the first step (tempIndex 0) skips the scroll, since index -1 has no
                // item.
                if (tempIndex > 0)
                {
                    MyMacroDataList.ScrollIntoView(MyMacroDataList.Items[tempIndex - 1]);
                }
            }
        }

        /// <summary>
        /// 上移
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imageButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Moves the selected step up one place by swapping it with the step above; the first
            // step cannot move up.
            if (MyMacroDataList.SelectedItem != null && MyMacroDataList.SelectedIndex > 0)
            {
                // These are list indexes: selecting index 3 swaps steps 2 and 3.
                int olditem = this.MyMacroDataList.SelectedIndex - 1;
                int newitem = this.MyMacroDataList.SelectedIndex;
                LayerItem tempitem = MacroLayers[olditem];
                MacroLayers[olditem] = MacroLayers[newitem];
                MacroLayers[newitem] = tempitem;
                MyMacroDataList.ItemsSource = MacroLayers;
                // The selection follows the moved step to its new index, and the steps are
                // renumbered by position.
                MyMacroDataList.SelectedItem = MacroLayers[olditem];
                MyMacroDataList.ScrollIntoView(MyMacroDataList.SelectedItem);
                SortMacroLayers();
            }
        }

        private void btnitemDown_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Moves the selected step down one place by swapping it with the step below; the last
            // step cannot move down.
            if (MyMacroDataList.SelectedItem != null && MyMacroDataList.SelectedIndex < MyMacroDataList.Items.Count - 1)
            {
                int olditem = this.MyMacroDataList.SelectedIndex;
                int newitem = this.MyMacroDataList.SelectedIndex + 1;
                LayerItem tempitem = MacroLayers[newitem];
                MacroLayers[newitem] = MacroLayers[olditem];
                MacroLayers[olditem] = tempitem;
                MyMacroDataList.ItemsSource = MacroLayers;
                // The selection follows the moved step, which is now one index lower in the list.
                MyMacroDataList.SelectedItem = MacroLayers[newitem];
                MyMacroDataList.ScrollIntoView(MyMacroDataList.SelectedItem);
                SortMacroLayers();
            }
        }

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imageButton_PreviewMouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            // Starts insert recording: new steps go after the selected step instead of at the end.
            if (MyMacroDataList.SelectedItems == null || MyMacroDataList.Items.Count == 0)
                return;
            // A selection of -1 makes the first inserted step go to index 0.
            InsertMacroIndex = MyMacroDataList.SelectedIndex;
            // MacroLength is not reset here, so the length of the steps already loaded counts
            // towards the limit.
            Len = 245;
            btnMacroAdd.IsEnable = false;
            btnCopyMacro.IsEnable = false;
            btnMacroDel.IsEnable = false;
            // MacroLayers is not cleared, so existing steps stay and inserted ones go between
            // them.
            IsMacroStart = true;
            txtime.Focus();
            txtime.IsReadOnly = true;
            btnStart.IsEnable = false;
            btnDel.IsEnable = false;
            btnitemDown.IsEnable = false;
            btnItemUp.IsEnable = false;
            btnInsert.StartButton = true;
            btnStop.StartButton = false;
            btnClear.IsEnable = false;
            Is_InsertMacro = true;
            // As at the start of a recording, the first key caught only starts the clock.
            TempLayerItem = null;
            comDelay.IsEnabled = false;
            // Parsed the same way as in the start handler, so the text must end with "ms".
            ComDelayTime = Convert.ToInt16(comDelay.Text.Substring(0, comDelay.Text.Length - 2));
            _keyboardHook.InstallHook(OnKeyPress);
        }

        private void progressBarCount_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Shows the progress value over a fixed total of 80.
            txtMacroCount.Text = progressBarCount.Value + "/80";
        }

        private void btnMouseInput_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The limit is checked before the press is recorded, so a recording already over Len
            // stops before another step is added.
            CheckMacroFullAndStop();
            ButtonMacro(MyXml.liCurrentLan[103] + ":", e);
        }

        private void btnMouseInput_MouseUp(object sender, MouseButtonEventArgs e)
        {
            CheckMacroFullAndStop();
            ButtonMacro(MyXml.liCurrentLan[104] + ":", e);
        }

        /// <summary>
        /// Opens the step editor on a double-clicked step. On OK the edited values are copied back,
        /// the display text is rebuilt, and the selected macro's step list is replaced.
        /// </summary>
        private void MyMacroDataList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.MyMacroDataList.SelectedItem != null)
            {
                LayerItem item = this.MyMacroDataList.SelectedItem as LayerItem;
                // The dialog is modal; ShowDialog().Value reads its nullable result.
                MacroEdit macroEdit = new MacroEdit(item);
                macroEdit.Owner = (MainWindow)Application.Current.MainWindow;
                if (macroEdit.ShowDialog().Value)
                {
                    item.Delay = macroEdit.Delay;
                    item.EventType = macroEdit.EventType;
                    item.KeyValue = macroEdit.KeyValue;
                    // Key types take their text from the key table, mouse and wheel types from
                    // GetMouseText, and both move types from the edited point.
                    switch (item.EventType)
                    {
                        case LayerItem.KeyDown:
                            item.MyContent = KeyConvertKeyStr((Keys)item.KeyValue);
                            break;
                        case LayerItem.KeyUp:
                            item.MyContent = KeyConvertKeyStr((Keys)item.KeyValue);
                            break;
                        case LayerItem.MouseDown:
                            item.MyContent = GetMouseText(item.KeyValue);
                            break;
                        case LayerItem.MouseUp:
                            item.MyContent = GetMouseText(item.KeyValue);
                            break;
                        case LayerItem.MouseMoveNow:
                            item.PointX = macroEdit.PointX;
                            item.PointY = macroEdit.PointY;
                            item.MyContent = "坐标 , X:" + item.PointX + " , Y:" + item.PointY;
                            break;
                        case LayerItem.MousewheelUp:
                            item.MyContent = GetMouseText(item.KeyValue);
                            break;
                        case LayerItem.MousewheelDown:
                            item.MyContent = GetMouseText(item.KeyValue);
                            break;
                        case LayerItem.MouseMoveWithPoint:
                            item.PointX = macroEdit.PointX;
                            item.PointY = macroEdit.PointY;
                            item.MyContent = "坐标 , X:" + item.PointX + " , Y:" + item.PointY;
                            break;
                    }
                    // MacroLayers holds the same LayerItem objects as the stored macro, so the
                    // edit above has already changed the stored step.
                    Macro selectedMacro = MyMacroNameList.SelectedItem as Macro;
                    ObservableCollection<LayerItem> MacroLayers2 = new ObservableCollection<LayerItem>();

                    // Every step is kept, as the apply button keeps them.
                    for (int i = 0; i < MacroLayers.Count; i++)
                    {
                        // A step is copied only when the mouse device type is NoDecive, MG635U or
                        // MG635U_A; under any other type the new list stays empty.
                        switch (G95Driver.Cmd.DeviceClass.MyMouseDevice._DeviceType)
                        {
                            case G95Driver.Cmd.DeviceClass.DeviceType.NoDecive:
                                MacroLayers2.Add(MacroLayers[i]);
                                break;
                            case G95Driver.Cmd.DeviceClass.DeviceType.MG635U:
                                MacroLayers2.Add(MacroLayers[i]);
                                break;
                            case G95Driver.Cmd.DeviceClass.DeviceType.MG635U_A:
                                MacroLayers2.Add(MacroLayers[i]);
                                break;
                        }
                    }

                    selectedMacro.MacroItemData = new MacroDatas();
                    selectedMacro.MacroItemData.MacroLayers = MacroLayers2;
                    // An unsaved macro is changed only in memory; a saved one is updated in the
                    // database.
                    if (!selectedMacro.IsNewMacro)
                    {
                        SaveMacroToSQL(selectedMacro, KBSQLManage.MacroManageType.UpMacroItemData);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a mouse or wheel code to text from the language table. Wheel and UPKEYDIR share one
        /// text, as do WheelDown and DOWNKEYDIR; MC and unknown codes give an empty string.
        /// </summary>
        public string GetMouseText(int var)
        {
            string str = string.Empty;
            switch (var)
            {
                // C# case labels must be distinct constants, so each Comconst code here is a
                // different value.
                case Comconst.Wheel:
                    str = MyXml.liCurrentLan[17];
                    break;
                case Comconst.WheelDown:
                    str = MyXml.liCurrentLan[18];
                    break;
                case Comconst.MF:
                    str = MyXml.liCurrentLan[11];
                    break;
                case Comconst.MB:
                    str = MyXml.liCurrentLan[12];
                    break;
                case Comconst.ML:
                    str = MyXml.liCurrentLan[8];
                    break;
                case Comconst.MR:
                    str = MyXml.liCurrentLan[9];
                    break;
                case Comconst.MM:
                    str = MyXml.liCurrentLan[10];
                    break;
                case Comconst.UPKEYDIR:
                    str = MyXml.liCurrentLan[17];
                    break;
                case Comconst.DOWNKEYDIR:
                    str = MyXml.liCurrentLan[18];
                    break;
                case Comconst.MC:
                    break;
            }
            return str;
        }

        /// <summary>
        /// Stores the working steps in the selected macro and saves them: an insert for a new
        /// macro, an update for a saved one.
        /// </summary>
        private void btnApplyMacro_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends any running recording first, so the last step's delay is set and the hook is
            // removed before the steps are copied.
            btnStop_PreviewMouseLeftButtonUp(null, null);
            if (MyMacroDataList.Items.Count > 0)
            {
                Macro selectedMacro = MyMacroNameList.SelectedItem as Macro;
                ObservableCollection<LayerItem> MacroLayers2 = new ObservableCollection<LayerItem>();

                for (int i = 0; i < MacroLayers.Count; i++)
                {
                    // The same device-type filter as in the editor: steps are copied only under
                    // the three listed device types.
                    switch (G95Driver.Cmd.DeviceClass.MyMouseDevice._DeviceType)
                    {
                        case G95Driver.Cmd.DeviceClass.DeviceType.NoDecive:
                            MacroLayers2.Add(MacroLayers[i]);
                            break;
                        case G95Driver.Cmd.DeviceClass.DeviceType.MG635U:
                            MacroLayers2.Add(MacroLayers[i]);
                            break;
                        case G95Driver.Cmd.DeviceClass.DeviceType.MG635U_A:
                            MacroLayers2.Add(MacroLayers[i]);
                            break;
                    }
                }

                selectedMacro.MacroItemData = new MacroDatas();
                selectedMacro.MacroItemData.MacroLayers = MacroLayers2;

                KBSQLManage.MacroManageType macroManageType;
                if (selectedMacro.IsNewMacro)
                    macroManageType = KBSQLManage.MacroManageType.MacroItemData;
                else
                    macroManageType = KBSQLManage.MacroManageType.UpMacroItemData;

                // A new macro gets RepeateTime 242 before its first save.
                if (selectedMacro.IsNewMacro)
                    selectedMacro.RepeateTime = 242;
                // For a saved macro the key data is sent before the database update.
                if (!selectedMacro.IsNewMacro)
                    SendingDataClass.SendKeyData();
                // A positive result clears IsNewMacro, so the next Apply on this macro updates it
                // instead of inserting it.
                SaveMacroToSQL(selectedMacro, macroManageType);
            }
        }

        /// <summary>
        /// A positive result from the database clears IsNewMacro, so later saves of this macro are
        /// updates. For a macro already saved, the matching MacroNamesList entry gets the new step
        /// list. That entry must exist, because Find returns null when no MacroID matches.
        /// </summary>
        public void SaveMacroToSQL(Macro m, KBSQLManage.MacroManageType type)
        {
            if (KBSQLManage.MacroDataMethod(m, type,MainWindow.IsUsingProfileID) > 0)
            {
                if (m.IsNewMacro)
                    m.IsNewMacro = false;
                else
                    MacroNamesList.ToList().Find(var => var.MacroID == m.MacroID).MacroItemData.MacroLayers = m.MacroItemData.MacroLayers;
                OutBuffClass.ShowMsg(MyXml.liCurrentLan[98]);
            }
        }

        /// <summary>
        /// Works like SaveMacroToSQL but shows a fixed text after success; the copy button calls it
        /// after CopyMacro has listed the copy.
        /// </summary>
        public void SaveMacro(Macro m, KBSQLManage.MacroManageType type)
        {
            if (KBSQLManage.MacroDataMethod(m, type,MainWindow.IsUsingProfileID) > 0)
            {
                if (m.IsNewMacro)
                    m.IsNewMacro = false;
                else
                    MacroNamesList.ToList().Find(var => var.MacroID == m.MacroID).MacroItemData.MacroLayers = m.MacroItemData.MacroLayers;
                OutBuffClass.ShowMsg("复制成功。");
            }
        }
        
        /// <summary>
        /// Fills myOutBuff with the macro's number, ID and name and the steps shown in the data
        /// list, then passes it to PackPower with MainWindow.MyHID.
        /// </summary>
        public void CopyMacro(Macro m, OutBuffClass.MsgType myMsg)
        {
            myOutBuff.CurrentMsgType = myMsg;
            myOutBuff.MacroCmdType = 1;
            myOutBuff.Number = m.Number;
            myOutBuff.MacroID = m.MacroID;
            myOutBuff.MacroName = m.MacroName;
            // The steps are taken from what MyMacroDataList shows, not from the macro's own step
            // list.
            myOutBuff.MacroItemToBuff(MyMacroDataList);
            myOutBuff.PackPower(MainWindow.MyHID);
        }
        /// <summary>
        /// Binding the macro list at load selects the first macro, which loads its steps.
        /// </summary>
        private void uc_Loaded(object sender, RoutedEventArgs e)
        {
            AddMacroNameListData();
        }

        #region 注册事件和配置宏设备时的其他操作
        public void RegeditEvent()
        {
            // Removing the handler before adding it keeps it attached once, even if RegeditEvent
            // is called again.
            myOutBuff.MessageBox_event -= new OutBuffClass.MessageBox(myOutBuff_MessageBox_event);
            myOutBuff.MessageBox_event += new OutBuffClass.MessageBox(myOutBuff_MessageBox_event);
        }

        /// <summary>
        /// Handles the messages raised by myOutBuff on the UI thread. Each branch marks a macro as
        /// saved and writes it through SQLManage under the profile name.
        /// </summary>
        public void myOutBuff_MessageBox_event(OutBuffClass.MsgType msg)
        {
            // Dispatcher.Invoke runs the body on the control's thread, so the controls and static
            // lists are read there.
            this.Dispatcher.Invoke(new Action(() =>
            {
                switch (msg)
                {
                    case OutBuffClass.MsgType.Error:
                        OutBuffClass.ShowMsg("保存失败，鼠标的内存空间已满。");                        
                        break;
                    // On success the selected macro is saved with the working steps in
                    // MacroLayers.
                    case OutBuffClass.MsgType.Success:
                        Macro selectedMacro = MyMacroNameList.SelectedItem as Macro;
                        selectedMacro.IsNewMacro = false;
                        SQLManage.SaveMacroData(selectedMacro, MacroLayers, SQLManage.SaveMacroType.MacroItemData, MainWindow.IsUsingProfileName);
                        OutBuffClass.ShowMsg("保存成功");
                        break;
                    // Saves only the name: the renamed macro after an Enter rename, otherwise the
                    // selected macro.
                    case OutBuffClass.MsgType.NoMsg:
                        Macro noMsgMacro = null;
                        if (!EnterUpdateName)
                        {
                            noMsgMacro = MyMacroNameList.SelectedItem as Macro;
                        }
                        else
                        {
                            noMsgMacro = TempMacroName;
                            EnterUpdateName = false;
                        }
                        SQLManage.SaveMacroData(noMsgMacro, null, SQLManage.SaveMacroType.UpMacroNameData, MainWindow.IsUsingProfileName);                      
                        break;
                    // The copied macro is found by the MacroID that CopyMacro left in myOutBuff;
                    // it must still be listed for Find to return it.
                    case OutBuffClass.MsgType.CopyMsg:

                        Macro copyMacro = MacroNamesList.ToList().Find(var => var.MacroID == myOutBuff.MacroID);
                        copyMacro.IsNewMacro = false;
                        SQLManage.SaveMacroData(copyMacro, copyMacro.MacroItemData.MacroLayers, SQLManage.SaveMacroType.MacroItemData, MainWindow.IsUsingProfileName);
                        // Selects the copied macro, which loads its steps.
                        MacroNameFindItem(myOutBuff.MacroID);
                        break;
                    // Saves the selected macro with the working steps, as in the success branch,
                    // without showing a message.
                    case OutBuffClass.MsgType.InputNoMsg:
                        Macro inputmacro = MyMacroNameList.SelectedItem as Macro;
                        inputmacro.IsNewMacro = false;
                        SQLManage.SaveMacroData(inputmacro, MacroLayers, SQLManage.SaveMacroType.MacroItemData, MainWindow.IsUsingProfileName);
                        break;
                }
            }));
        }

        /// <summary>
        /// 复制宏时，找到复制的宏 并显示
        /// </summary>
        /// <param name="ID"></param>
        public void MacroNameFindItem(int ID)
        {
            // If setting the selection throws, the list is rebound to MacroNamesList and the
            // selection is set again.
            foreach (var item in MacroNamesList)
            {
                if (item.MacroID == ID)
                {
                    try
                    {
                        MyMacroNameList.SelectedItem = item;
                    }
                    catch (Exception)
                    {
                        this.MyMacroNameList.ItemsSource = MacroNamesList;
                        MyMacroNameList.SelectedItem = item;
                    }
                }
            }
        }


        #endregion
        /// <summary>
        /// Loads the newly selected macro's steps into MacroLayers and recomputes MacroLength from
        /// them. It does nothing while a name is being edited.
        /// </summary>
        private void MyMacroNameList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TempTxtEdit != null && this.TempTxtEdit.Visibility == Visibility.Visible)
            {
                return;
            }

            if (IsEditMacroName)
            {
                return;
            }

            // The step list is cleared at once, so it shows nothing until the queued load runs.
            MacroLength = 0;
            MacroLayers.Clear();
            MyMacroDataList.ItemsSource = MacroLayers;
            if (e.AddedItems.Count > 0)
            {
                Macro m = e.AddedItems[0] as Macro;
                Debug.WriteLine("MacroID:" + m.MacroID);
                // The macro is found again by MacroID in the static list rather than used from the
                // event arguments.
                Macro SelectMacro = MacroNamesList.ToList().Find(var => var.MacroID == m.MacroID);
                // The new thread only queues the load back onto the UI thread, so it runs after
                // this handler has returned.
                Thread thread = new Thread(new ThreadStart(delegate //匿名委托
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        if (SelectMacro.MacroItemData == null)
                        {
                            MyMacroDataList.ItemsSource = null;
                        }
                        else
                        {
                            // The data list shows the macro's own stored collection. MacroLayers
                            // is refilled with the same LayerItem objects, so editing a step edits
                            // the stored macro too. A second selection's load may already have run
                            // after both clears, so each load starts from an empty list again.
                            MacroLength = 0;
                            MacroLayers.Clear();
                            MyMacroDataList.ItemsSource = MacroNamesList.ToList().Find(var => var.MacroID == m.MacroID).MacroItemData.MacroLayers;
                            textBoxRP.Text = SelectMacro.RepeateTime.ToString();
                            ObservableCollection<LayerItem> models = MacroNamesList.ToList().Find(var => var.MacroID == m.MacroID).MacroItemData.MacroLayers;
                            // Length per step: 2 for key, button and wheel steps, 6 for a point
                            // move, and 4 more for a delay over 254. A key down, a key up with
                            // delay 300 and a point move give 2 + 6 + 6 = 14.
                            foreach (var item in models)
                            {

                                // MouseMoveNow steps add nothing here unless their delay is over
                                // 254.
                                switch (item.EventType)
                                {
                                    case LayerItem.KeyDown:
                                        MacroLength += 2;
                                        break;
                                    case LayerItem.KeyUp:
                                        MacroLength += 2;
                                        break;
                                    case LayerItem.MouseDown:
                                        MacroLength += 2;
                                        break;
                                    case LayerItem.MouseUp:
                                        MacroLength += 2;
                                        break;
                                    case LayerItem.MousewheelUp:
                                        MacroLength += 2;
                                        break;
                                    case LayerItem.MousewheelDown:
                                        MacroLength += 2;
                                        break;
                                    case LayerItem.MouseMoveWithPoint:
                                        MacroLength += 6;
                                        break;
                                }
                                if (item.Delay > 254)
                                {
                                    MacroLength += 4;
                                }
                                MacroLayers.Add(item);
                            }
                            // Selects the first step, which also becomes the insertion point for a
                            // later insert through the selection index.
                            if (MacroLayers.Count > 0)
                            {
                                MyMacroDataList.SelectedIndex = 0;
                            }
                        }
                    }));
                }));

                thread.Start();
            }
        }

        /// <summary>
        /// Records one wheel notch as a step, up for a positive Delta and down otherwise, while the
        /// start or insert button is active.
        /// </summary>
        private void btnMouseInput_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Checked first, as for button presses, so a recording already over the limit stops
            // before this notch is added.
            CheckMacroFullAndStop();
            if (this.btnStart.StartButton || this.btnInsert.StartButton)
            {
                LayerItem LI = null;
                LayerItem LIUp = null;
                int wheelKey = 0;
                string str = string.Empty;
                int EventType = 0;
                if (e.Delta > 0)
                {
                    EventType = LayerItem.MousewheelUp;
                    wheelKey = Comconst.Wheel;
                    str = "上滚";
                }
                else
                {
                    EventType = LayerItem.MousewheelDown;
                    wheelKey = Comconst.WheelDown;
                    str = "下滚";
                }
                // In insert mode one wheel notch becomes two steps, typed MousewheelDown then
                // MousewheelUp, both carrying the direction's KeyValue. That adds 4 length units
                // and, with ItemBind, 2 on the progress bar.
                if (Is_InsertMacro)
                {
                    EventType = LayerItem.MousewheelDown;
                    LI = new LayerItem()
                    {
                        KeyValue = wheelKey,
                        Content = str,
                        MyContent = str,
                        EventType = EventType,
                        Num = (int)progressBarCount.Value + 1,
                        Delay = 10
                    };
                    CompDelay(LI);
                    MacroLayers.Insert(InsertMacroIndex + 1, LI);                    
                    MyMacroDataList.SelectedIndex = InsertMacroIndex;
                    InsertMacroIndex++;
                    this.MacroLength += 2;
                    progressBarCount.Value += 1;
                    EventType = LayerItem.MousewheelUp;
                    LIUp = new LayerItem()
                    {
                        KeyValue = wheelKey,
                        Content = str,
                        MyContent = str,
                        EventType = EventType,
                        Num = (int)progressBarCount.Value + 1,
                        Delay = 10
                    };
                    CompDelay(LIUp);
                    MacroLayers.Insert(InsertMacroIndex + 1, LIUp);
                    MyMacroDataList.SelectedIndex = InsertMacroIndex;
                    InsertMacroIndex++;
                    this.MacroLength += 2;
                    CheckMacroFullAndStop();
                }
                else
                {
                    // Outside insert mode one notch is one step of the notch's own direction,
                    // adding 2 units.
                    LI = new LayerItem()
                    {
                        KeyValue = wheelKey,
                        Content = str,
                        MyContent = str,
                        EventType = EventType,
                        Num = (int)progressBarCount.Value + 1,
                        Delay = 10
                    };
                    CompDelay(LI);
                    MacroLayers.Add(LI);
                    MyMacroDataList.SelectedIndex = MacroLayers.Count - 1;
                    this.MacroLength += 2;
                    CheckMacroFullAndStop();
                    }
                // ItemBind adds one to the progress count for the notch and scrolls to the last
                // step.
                ItemBind();
                SortMacroLayers();
            }
        }

        /// <summary>
        /// A double click on a list row opens the rename dialog. The new name is reported for the
        /// bound slots, stored on the macro, and saved if the macro is already in the database.
        /// </summary>
        private void MyMacroNameList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only clicks that land on a Grid inside the list start a rename.
            if ((e.Device.Target is Grid) && !IsEditMacroName)
            {
                TempMacroName = this.MyMacroNameList.SelectedItem as Macro;
                imageButton ButtonEdit = (imageButton)(e.Device.Target as Grid).FindName("btnMacroNameEdit");
                if (TempMacroName != null)
                {
                    // Any running recording is stopped before the modal dialog opens.
                    btnStop_PreviewMouseLeftButtonUp(null, null);
                    var macroEdit = new MacroNameEdit(TempMacroName.MacroName, this.MyMacroNameList);
                    macroEdit.Owner = (MainWindow)Application.Current.MainWindow;
                    if (macroEdit.ShowDialog().Value)
                    {
                        ArrayList macroList = new ArrayList();
                        // Collects the slot indexes bound to this macro, while delete reports
                        // names.
                        for (int i = 0; i < MainWindow.MainProfileEntity.MacroRelationByte.Length; i++)
                        {
                            if (MainWindow.MainProfileEntity.MacroRelationByte[i] == TempMacroName.MacroID)
                            {
                                macroList.Add(i);
                            }
                        }

                        // The event gets the new name before the macro's own name changes.
                        if (macroList.Count > 0)
                        {
                            if (this.ChangeMacroName_Event != null)
                            {
                                this.ChangeMacroName_Event(macroList, macroEdit.NewMacroName);
                            }
                        }

                        if (TempMacroName.MacroName != macroEdit.NewMacroName)
                            TempMacroName.MacroName = macroEdit.NewMacroName;

                        // An unsaved macro is renamed only in memory; its first save inserts it
                        // under the new name.
                        if (!TempMacroName.IsNewMacro)
                        {
                            SaveMacroToSQL(TempMacroName, KBSQLManage.MacroManageType.UpMacroNameData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exports the selected macro, with the steps shown and the repeat text, to an XML file
        /// chosen by the user; the macro name is the default file name.
        /// </summary>
        private void btnOut_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
              // Nothing is exported without a selected macro and at least one shown step.
              if (MyMacroNameList.SelectedItem == null || MyMacroDataList.Items.Count == 0)
                return;
            MainWindow mw = (MainWindow)Application.Current.MainWindow;
            System.Windows.Forms.SaveFileDialog sf = new System.Windows.Forms.SaveFileDialog();
            Macro m = MyMacroNameList.SelectedItem as Macro;
            sf.Filter = "(*.xml)|*.xml";
            sf.FileName = m.MacroName;
            if (sf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                mw.Myxml.OutputMacro(sf.FileName, m, MyMacroDataList, textBoxRP.Text);
            }
        }

        /// <summary>
        /// Imports a macro from an XML file through InputMacro, which is given this panel, then
        /// saves the selected macro as a new entry.
        /// </summary>
        private void btnInput_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MainWindow mw = (MainWindow)Application.Current.MainWindow;
            System.Windows.Forms.OpenFileDialog sf = new System.Windows.Forms.OpenFileDialog();
            sf.Filter = "Xml files (*.Xml)|*.Xml";
            if (sf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    if (mw.Myxml.InputMacro(sf.FileName, this))
                    {
                        // The imported macro is taken to be the one now selected, and it is saved
                        // as an insert.
                        SaveMacroToSQL(MyMacroNameList.SelectedItem as Macro, KBSQLManage.MacroManageType.MacroItemData);
                        ButtonEnabled();
                    }
                    else
                    {
                        // A false result and any exception during import show the same message.
                        OutBuffClass.ShowMsg(MyXml.liCurrentLan[146]);
                    }
                }
                catch (Exception)
                {
                    OutBuffClass.ShowMsg(MyXml.liCurrentLan[146]);
                }
            }
        }

        /// <summary>
        /// Checking and unchecking both copy the box state into the selected macro's DelayType.
        /// </summary>
        private void MacroDelay_Checked(object sender, RoutedEventArgs e)
        {
            CheckDelay();
        }

        private void MacroDelay_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckDelay();
        }

        /// <summary>
        /// Writes the checkbox state into the selected macro; AddMacro and ImportMacro set the box
        /// after selecting, so the right macro receives it.
        /// </summary>
        public void CheckDelay()
        {
            if (MyMacroNameList.SelectedItem != null)
            {
                (MyMacroNameList.SelectedItem as Macro).DelayType = this.MacroDelay.IsChecked.Value;
            }
        }

        private void MyMacroNameList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits an inline rename, when one is open (TempTxtEdit and TempImgbuttonEdit
            // set); otherwise it does nothing.
            if (e.Key == Key.Return && TempTxtEdit != null && TempImgbuttonEdit != null)
            {
                TempTxtEdit.Visibility = Visibility.Hidden;
                TempImgbuttonEdit.Visibility = Visibility.Visible;
                if (TempMacroName != null)
                {
                    // Makes the NoMsg branch of the message handler save TempMacroName instead of
                    // the current selection.
                    EnterUpdateName = true;

                    if (TempMacroName.MacroName != TempTxtEdit.Text)
                        TempMacroName.MacroName = TempTxtEdit.Text;

                    // As in the double-click rename, only a macro already saved is updated in the
                    // database.
                    if (!TempMacroName.IsNewMacro)
                    {
                        SaveMacroToSQL(TempMacroName, KBSQLManage.MacroManageType.UpMacroNameData);
                    }
                }
            }
        }

        private void btnitemDown_Copy_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// The clicked step becomes the insertion point, or -1 when nothing is selected.
        /// </summary>
        private void MyMacroDataList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            InsertMacroIndex = MyMacroDataList.SelectedIndex;
        }

        public void ClearListBoxMacro()
        {
            MyMacroDataList.Items.Clear();
        }

        /// <summary>
        /// Lets through only the top-row and keypad digits plus Delete, Backspace, Tab and Enter,
        /// so the repeat box takes a plain number.
        /// </summary>
        private void textBoxRP_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While Shift is held every key is blocked, so Shift+1 cannot type "!".
            bool isShiftKeyDown = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            if (isShiftKeyDown)
            {
                e.Handled = true;
            }
            else
            {
                if ((e.Key < Key.D0 || e.Key > Key.D9) &&
                    (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) &&
                    e.Key != Key.Delete && e.Key != Key.Back && e.Key != Key.Tab && e.Key != Key.Return)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Sets every label and button text from fixed indexes of the current language table.
        /// </summary>
        public void SetLanAndImage()
        {
            btnStart.Text = MyXml.liCurrentLan[82];
            btnInsert.Text = MyXml.liCurrentLan[83];
            btnStop.Text = MyXml.liCurrentLan[84];
            btnClear.Text = MyXml.liCurrentLan[85];
            btnDel.Text = MyXml.liCurrentLan[86];
            btnItemUp.Text = MyXml.liCurrentLan[87];
            btnitemDown.Text = MyXml.liCurrentLan[88];

            TextBlockUserTime.Text = MyXml.liCurrentLan[89];
            TextBlockRPtime.Text = MyXml.liCurrentLan[90];
            TextBlockMacroTime.Text = MyXml.liCurrentLan[91];
            btnMouseInput.Text = MyXml.liCurrentLan[92];

            btnInput.Text = MyXml.liCurrentLan[93];
            btnOut.Text = MyXml.liCurrentLan[94];
            btnApplyMacro.Text = MyXml.liCurrentLan[96];


            textBlock1.Text = MyXml.liCurrentLan[76];
            textBlock.Text = MyXml.liCurrentLan[78];
            Text1.Text = MyXml.liCurrentLan[79];
            Text2.Text = MyXml.liCurrentLan[80];
            Text3.Text = MyXml.liCurrentLan[81];
        }

        /// <summary>
        /// Adds a point-move step from the MacroPointInsert dialog: it goes after the selected step
        /// in insert mode, or at the end otherwise, and adds 6 units to MacroLength.
        /// </summary>
        private void btnitemPoint_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MyMacroNameList.Items.Count > 0)
            {
                // Nothing is added once the length has exceeded Len.
                if (MacroLength <= Len)
                {
                    CheckMacroFullAndStop();
                    MacroPointInsert macroPoint = new MacroPointInsert();
                    macroPoint.Owner = Application.Current.MainWindow.Owner;
                    if (macroPoint.ShowDialog().Value)
                    {
                        LayerItem LI;
                        // Insert placement also needs a selected step inside the list; otherwise
                        // the step is appended.
                        if (Is_InsertMacro && MyMacroDataList.SelectedIndex >= 0 && MyMacroDataList.SelectedIndex < MyMacroDataList.Items.Count)
                        {
                            // The insertion point is taken from the current selection for each
                            // point added.
                            InsertMacroIndex = MyMacroDataList.SelectedIndex;
                            LI = new LayerItem()
                            {
                                KeyValue = 10,
                                Content = macroPoint.PointText,
                                MyContent = macroPoint.PointText,
                                EventType = LayerItem.MouseMoveWithPoint,
                                Num = (int)progressBarCount.Value + 1,
                                Delay = macroPoint.mDelay,
                                PointX = macroPoint.mPointX,
                                PointY = macroPoint.mPointY
                            };                         
                           
                            MacroLayers.Insert(InsertMacroIndex + 1, LI);
                            MacroLength += 6;
                            CheckMacroFullAndStop();
                            // This step becomes the pending one, so when CompDelay next runs with
                            // another step or with null, the dialog delay is replaced by the
                            // measured or fixed delay.
                            CompDelay(LI);
                            MyMacroDataList.SelectedIndex = InsertMacroIndex;
                            InsertMacroIndex++;
                            SortMacroLayers();
                        }
                        else
                        {
                            LI = new LayerItem()
                            {
                                KeyValue = 10,
                                Content = macroPoint.PointText,
                                MyContent = macroPoint.PointText,
                                EventType = LayerItem.MouseMoveWithPoint,
                                Num = (int)progressBarCount.Value + 1,
                                Delay = macroPoint.mDelay,
                                PointX = macroPoint.mPointX,
                                PointY = macroPoint.mPointY                               
                            };
                           
                          
                            MacroLayers.Add(LI);
                            MacroLength += 6;
                            CheckMacroFullAndStop();
                            CompDelay(LI);
                            MyMacroDataList.SelectedIndex = MacroLayers.Count - 1;
                        }
                        // ItemBind counts the step and scrolls to the end; SortMacroLayers then
                        // numbers the steps by position.
                        ItemBind();
                        SortMacroLayers();
                    }
                }
            }
        }
    }
}
