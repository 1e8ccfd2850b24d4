/*
 * Fills 65-byte command buffers for a mouse from a DriverEntity profile and from macro lists, and
 * changes Windows mouse settings through SystemParametersInfo. Key bindings go at four bytes per
 * key from byte 5. DPI, report rate, angle snap and lighting go at fixed offsets, with colour
 * bytes from 0x18. A macro run goes ApplyMacro, MacroPacks, ListItemConvert, then PackPower, which
 * flattens one macro into ListBoxItemPackList and resets the shared offset. DownPacksMacro,
 * attached to the HID profile-download event, then copies that list into buffers of up to 59
 * entries at a time, moving offset forward on each call.
 */
using Common;
using G95Driver.MacroFunc;
using G95Driver.MainTab;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace G95Driver.Cmd
{
    public class OutBuffClass
    {
        /// <summary>
        /// Records which path last filled ListBoxItemPackList: MacroItemToBuff sets MacroMain and
        /// ListItemConvert sets MainWin; being static, it is shared by every instance.
        /// </summary>
        public enum MacroSend { MacroMain = 0, MainWin = 1 };
        public const int SPIF_TELLALL = 0x03;
        public const int SPI_GETMOUSESPEED = 0x0070;
        public const int SPI_SETMOUSESPEED = 0x0071;
        public int Offset = 0;
        public int MacroListIndex = 0;
        public int Number = 0;
        public int PackOffset = 0;
        public int PackIndex = 0;
        public DriverEntity currentProfileEntity;
        public List<Macro> Macrolist;
        public int MacroCmdType = 0x00;
        public int MacroID = 0x00;
        public string MacroName = String.Empty;
        /// <summary>
        /// Index of the next ListBoxItemPackList entry DownPacksMacro will copy; PackPower resets
        /// it to 0, and it is separate from the capitalised Offset field.
        /// </summary>
        public int offset = 0;
        /// <summary>
        /// Holds boxed values of mixed types (event types, bytes, ints); DownPacksMacro turns each
        /// back into a byte through Convert.ToInt16.
        /// </summary>
        public ArrayList ListBoxItemPackList = new ArrayList();
        public static MacroSend CurrentSendMacro;
        public enum MsgType
        {
            Error = 0,
            Success = 1,
            NoMsg = 2,
            CopyMsg = 3,
            InputNoMsg = 4
        }

        public delegate void MessageBox(MsgType MyMsg);
        public MsgType CurrentMsgType;
        public event MessageBox MessageBox_event;

        /// <summary>
        /// Set to false by PackPower when a macro is packed and to true by MacroPacks once
        /// MacroListIndex has passed the end of Macrolist.
        /// </summary>
        public bool IsStop = false;
        /// <summary>
        /// Empties the shared macro name list, then fills a buffer with 0x07, 0x02 in bytes 1 and
        /// 2, leaving byte 0 at zero.
        /// </summary>
        public void GetMacro(HIDCommonClass MyHID)
        {
            MainTab.MacroMain.MacroNamesList.Clear();
            byte[] temp = new byte[65];
            temp[0x01] = 0x07;
            temp[0x02] = 0x02;
        }
        public void GetSynchronizationBuff(HIDCommonClass MyHID)
        {
            byte[] temp = new byte[65];
            temp[0x01] = 0x15;
            temp[0x02] = 0x01;
        }
        
        public static void WheelSetting(bool CheckPag,int TempWheelSpeed)
        {
            if(CheckPag)
            {
                TempWheelSpeed = -1;
            }
            // Passing -1 (WHEEL_PAGESCROLL) scrolls a whole page per notch instead of a fixed line
            // count.
            FileIO.SystemParametersInfo(RollerSetting.SPI_SETWHEELSCROLLLINES, TempWheelSpeed, ref TempWheelSpeed, SPIF_TELLALL);
            // For SPI_SETWHEELSCROLLLINES Windows reads the line count from the second argument,
            // so this call carries the value even though its pointer argument is 0.
            FileIO.SystemParametersInfo(RollerSetting.SPI_SETWHEELSCROLLLINES, TempWheelSpeed, 0, SPIF_TELLALL);
        }

        public static void DoubleClickSetting(int CL)
        {
            // 32 is SPI_SETDOUBLECLICKTIME, and CL is in milliseconds. SPIF_TELLALL saves the
            // change to the user profile and broadcasts it.
            FileIO.SystemParametersInfo(32, CL, 0, SPIF_TELLALL);
        }

        /// <summary>
        /// Turns "Enhance pointer precision" on or off through SPI_SETMOUSE (4); the flags argument
        /// is 0, so the change is not written to the user profile.
        /// </summary>
        public static void SetMousePrecision(bool IsPoint)
        {
            int i = IsPoint ? 1 : 0;
            // SPI_SETMOUSE reads three ints: two speed thresholds, then the acceleration flag;
            // both thresholds are set to 0 here, replacing whatever the user had.
            int[] mouseParam = { 0, 0, i };
            FileIO.SystemParametersInfo(4, 0, mouseParam, 0);
        }
        /// <summary>
        /// Sets pointer speed with SPI_SETMOUSESPEED, which takes the value itself (Windows accepts
        /// 1 to 20) in the pointer slot; it is not saved to the profile.
        /// </summary>
        public static void SetMousePointParam(int MousePoint)
        {
            FileIO.SystemParametersInfo(SPI_SETMOUSESPEED, 0, MousePoint, 0);
        }

        public void GetSynchronizationKey(HIDCommonClass MyHID)
        {
            byte[] temp = new byte[65];
            temp[0x01] = 0x16;
            temp[0x02] = 0x01;
        }
        /// <summary>
        /// Fills the key-binding buffer and then the settings buffer in one call; each uses the
        /// same layout that ApplyKey and ApplyAdvanced fill, so a layout change must be made in all
        /// three.
        /// </summary>
        public static void Apply(DriverEntity MyDirEntity, HIDCommonClass MyHID)
        {
            #region 按键设置
            byte[] temp = new byte[65];
            temp[0x01] = 0x16;
            temp[0x02] = 0x02;
            temp[0x03] = 0xa5;
            temp[0x04] = 0x24;
            {
                int offset = 0x05;
                // Key n takes bytes 5+4n through 8+4n, so key 0 uses 5 to 8 and key 14 uses 61 to
                // 64; Key_List must hold at most 15 keys, or the write goes past index 64 and
                // throws IndexOutOfRangeException.
                foreach (var key in MyDirEntity.Key_List)
                {
                    temp[offset] = key.KeyID;
                    temp[offset + 1] = key.Byte1;
                    temp[offset + 2] = key.Byte2;
                    temp[offset + 3] = key.Byte3;

                    offset = offset + 4;
                }
                // Blocks the calling thread for 100 ms before the settings buffer is built; on the
                // UI thread the window stops responding for that time.
                System.Threading.Thread.Sleep(100);
            }
            #endregion

            #region 灯光，回报率，角度贴合，DPI灯光切换等设置
            #region ADV

            // Colour data starts at 0x18, right after the last fixed lighting byte at 0x17.
            int i = 0x18;
            byte[] temp1 = new byte[65];
            temp1[0x01] = 0x15;
            temp1[0x02] = 0x02;
            temp1[0x03] = 0xa5;
            // Each profile value must already fit in one byte; the cast does not scale or
            // range-check it.
            temp1[0x04] = (byte)MyDirEntity.DPIOne;
            temp1[0x05] = (byte)MyDirEntity.DPITwo;
            temp1[0x06] = (byte)MyDirEntity.DPIThree;
            temp1[0x07] = (byte)MyDirEntity.DPIFour;
            temp1[0x08] = (byte)MyDirEntity.DPIFive;
            temp1[0x09] = (byte)MyDirEntity.DPISix;
            temp1[0x0a] = (byte)MyDirEntity.DPISeven;
            temp1[0x0b] = (byte)MyDirEntity.DPISwitch;
            temp1[0x0c] = (byte)MyDirEntity.CurrentDPILv;
            temp1[0x0d] = (byte)MyDirEntity.ReportRate;
            temp1[0x0e] = (byte)MyDirEntity.AngleSnap;
            temp1[0x0f] = 0xa5;
            temp1[0x10] = 0x01;
            temp1[0x11] = (byte)MyDirEntity.Light_Setting.ModeIndex;
            temp1[0x12] = (byte)MyDirEntity.Light_Setting.BreatherFrame;
            temp1[0x13] = (byte)MyDirEntity.Light_Setting.ColorCycleFrame;
            temp1[0x14] = (byte)MyDirEntity.Light_Setting.customerFrame;
            temp1[0x15] = (byte)MyDirEntity.Light_Setting.ColorIndex;
            temp1[0x16] = (byte)MyDirEntity.Light_Setting.LightBreather;
            temp1[0x17] = (byte)MyDirEntity.Light_Setting.CustomizeColorIndex;


            // ColorBuff may hold at most 41 bytes (0x18 to 64); a longer array throws
            // IndexOutOfRangeException.
            for (int s1 = 0; s1 < MyDirEntity.Light_Setting.ColorBuff.Length; s1++)
            {
                temp1[i] = MyDirEntity.Light_Setting.ColorBuff[s1];
                i++;
            }
            #endregion
            #endregion
        }



      

        /// <summary>
        /// Fills the same settings buffer as the second half of Apply, without the key buffer and
        /// without the 100 ms pause.
        /// </summary>
        public void ApplyAdvanced(DriverEntity MyDirEntity, HIDCommonClass MyHID)
        {
            #region ADV

            int i = 0x18;
            byte[] temp1 = new byte[65];
            temp1[0x01] = 0x15;
            temp1[0x02] = 0x02;
            temp1[0x03] = 0xa5;
            temp1[0x04] = (byte)MyDirEntity.DPIOne;
            temp1[0x05] = (byte)MyDirEntity.DPITwo;
            temp1[0x06] = (byte)MyDirEntity.DPIThree;
            temp1[0x07] = (byte)MyDirEntity.DPIFour;
            temp1[0x08] = (byte)MyDirEntity.DPIFive;
            temp1[0x09] = (byte)MyDirEntity.DPISix;
            temp1[0x0a] = (byte)MyDirEntity.DPISeven;
            temp1[0x0b] = (byte)MyDirEntity.DPISwitch;
            temp1[0x0c] = (byte)MyDirEntity.CurrentDPILv;
            temp1[0x0d] = (byte)MyDirEntity.ReportRate;
            temp1[0x0e] = (byte)MyDirEntity.AngleSnap;
            temp1[0x0f] = 0xa5;
            temp1[0x10] = 0x01;
            temp1[0x11] = (byte)MyDirEntity.Light_Setting.ModeIndex;
            temp1[0x12] = (byte)MyDirEntity.Light_Setting.BreatherFrame;
            temp1[0x13] = (byte)MyDirEntity.Light_Setting.ColorCycleFrame;
            temp1[0x14] = (byte)MyDirEntity.Light_Setting.customerFrame;
            temp1[0x15] = (byte)MyDirEntity.Light_Setting.ColorIndex;
            temp1[0x16] = (byte)MyDirEntity.Light_Setting.LightBreather;
            temp1[0x17] = (byte)MyDirEntity.Light_Setting.CustomizeColorIndex;


            for (int s1 = 0; s1 < MyDirEntity.Light_Setting.ColorBuff.Length; s1++)
            {
                temp1[i] = MyDirEntity.Light_Setting.ColorBuff[s1];
                i++;
            }
            #endregion
        }

        /// <summary>
        /// Fills the same key-binding buffer as the first part of Apply, with the same 15-key limit
        /// and no pause.
        /// </summary>
        public void ApplyKey(DriverEntity MyDirEntity, HIDCommonClass MyHID)
        {
            #region 按键设置
            byte[] temp = new byte[65];
            temp[0x01] = 0x16;
            temp[0x02] = 0x02;
            temp[0x03] = 0xa5;
            temp[0x04] = 0x24;
            {

                var offset = 0x05;
                foreach (var key in MyDirEntity.Key_List)
                {
                    temp[offset] = key.KeyID;
                    temp[offset + 1] = key.Byte1;
                    temp[offset + 2] = key.Byte2;
                    temp[offset + 3] = key.Byte3;

                    offset = offset + 4;
                }
            }
            #endregion
        }







        #region packMacro
        /// <summary>
        /// Flattens the macro events shown in a ListBox into ListBoxItemPackList; unlike
        /// ListItemConvert it does not call PackPower, so the list holds only event records
        /// afterwards.
        /// </summary>
        public void MacroItemToBuff(ListBox listMacroData)
        {
            ListBoxItemPackList.Clear();
            CurrentSendMacro = MacroSend.MacroMain;

            // The foreach casts each item to LayerItem, so an item of another type throws
            // InvalidCastException.
            foreach (LayerItem item in listMacroData.Items)
            {
                switch (item.EventType)
                {
                    case LayerItem.KeyDown:
                    case LayerItem.KeyUp:
                        {
                            // Key events store ConvertKey's index of the key code, while
                            // mouse-button events store KeyValue unchanged; event types not
                            // matched by any case add nothing.
                            byte KeyID = ConvertKey.ToIndex((byte)item.KeyValue);
                            ListBoxItemPackList.Add(item.EventType);
                            ListBoxItemPackList.Add(KeyID);

                            // Delay is split high byte first behind a 0x01 marker; a delay of 300
                            // gives 0x01, 0x01, 0x2C, and any bits above 16 are lost.
                            byte HEX1 = (byte)(item.Delay >> 8);
                            byte HEX2 = (byte)(item.Delay);
                            ListBoxItemPackList.Add(0X01);
                            ListBoxItemPackList.Add(HEX1);
                            ListBoxItemPackList.Add(HEX2);
                        }
                        break;
                    case LayerItem.MouseDown:
                    case LayerItem.MouseUp:
                        {
                            ListBoxItemPackList.Add(item.EventType);
                            ListBoxItemPackList.Add(item.KeyValue);

                            byte HEX1 = (byte)(item.Delay >> 8);
                            byte HEX2 = (byte)(item.Delay);
                            ListBoxItemPackList.Add(0X01);
                            ListBoxItemPackList.Add(HEX1);
                            ListBoxItemPackList.Add(HEX2);
                            break;
                        }
                    case LayerItem.MousewheelUp:
                    case LayerItem.MousewheelDown:
                        {
                            // Wheel records carry no key byte, so they are four entries long
                            // instead of five.
                            ListBoxItemPackList.Add(item.EventType);

                            byte HEX1 = (byte)(item.Delay >> 8);
                            byte HEX2 = (byte)(item.Delay);
                            ListBoxItemPackList.Add(0X01);
                            ListBoxItemPackList.Add(HEX1);
                            ListBoxItemPackList.Add(HEX2);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Builds the same records as MacroItemToBuff from a macro's layer collection, then packs
        /// them at once with PackPower using the current MacroID, MacroName and Number.
        /// </summary>
        public void ListItemConvert(ObservableCollection<LayerItem> MacroLayers)
        {
            ListBoxItemPackList.Clear();
            CurrentSendMacro = MacroSend.MainWin;

            foreach (LayerItem item in MacroLayers)
            {
                switch (item.EventType)
                {
                    case LayerItem.KeyDown:
                    case LayerItem.KeyUp:
                        {
                            byte KeyID = ConvertKey.ToIndex((byte)item.KeyValue);
                            ListBoxItemPackList.Add(item.EventType);
                            ListBoxItemPackList.Add(KeyID);

                            byte HEX1 = (byte)(item.Delay >> 8);
                            byte HEX2 = (byte)(item.Delay);
                            ListBoxItemPackList.Add(0X01);
                            ListBoxItemPackList.Add(HEX1);
                            ListBoxItemPackList.Add(HEX2);
                        }
                        break;
                    case LayerItem.MouseDown:
                    case LayerItem.MouseUp:
                        {
                            ListBoxItemPackList.Add(item.EventType);
                            ListBoxItemPackList.Add(item.KeyValue);

                            byte HEX1 = (byte)(item.Delay >> 8);
                            byte HEX2 = (byte)(item.Delay);
                            ListBoxItemPackList.Add(0X01);
                            ListBoxItemPackList.Add(HEX1);
                            ListBoxItemPackList.Add(HEX2);
                            break;
                        }
                    case LayerItem.MousewheelUp:
                    case LayerItem.MousewheelDown:
                        {
                            ListBoxItemPackList.Add(item.EventType);

                            byte HEX1 = (byte)(item.Delay >> 8);
                            byte HEX2 = (byte)(item.Delay);
                            ListBoxItemPackList.Add(0X01);
                            ListBoxItemPackList.Add(HEX1);
                            ListBoxItemPackList.Add(HEX2);
                        }
                        break;
                }
            }
            PackPower(MainWindow.MyHID);
        }
        /// <summary>
        /// Resets the chunk offset and IsStop, fills a header buffer, then puts Number and the
        /// encoded name in front of the event records.
        /// </summary>
        public void PackPower(HIDCommonClass MyHID)
        {
            byte[] temp = new byte[65];
            offset = 0;
            IsStop = false;

            // The length counts event entries plus a fixed 36 and is taken before the name and
            // Number are inserted; two key events (10 entries) give 46, stored as 0x00, 0x2E.
            int AllLength = ListBoxItemPackList.Count + 36;
            temp[0x00] = (byte)offset;
            temp[0x01] = 0x1;
            temp[0x02] = (byte)MacroCmdType;
            temp[0x03] = (byte)MacroID;
            temp[0x04] = (byte)(AllLength >> 8);
            temp[0x05] = (byte)(AllLength);

            // Inserting at j = 0, 1, 2 keeps the name bytes in order; inserting Number at 0
            // afterwards gives Number, then the name bytes, then the events.
            byte[] bNames = ConvertKey.Changecode(MacroName);
            for (int j = 0; j < bNames.Length; j++)
            {
                ListBoxItemPackList.Insert(j, bNames[j]);
            }
            ListBoxItemPackList.Insert(0, Number);
        }
        #endregion




        public void DelMacro(int MacroID, HIDCommonClass MyHID)
        {
            byte[] temp = new byte[65];
            temp[0x01] = 0x03;
            temp[0x02] = (byte)MacroID;
        }

        /// <summary>
        /// Starts sending a list of macros from the first one; the handler is removed before it is
        /// added, so repeated calls leave one subscription instead of running DownPacksMacro
        /// several times per event.
        /// </summary>
        public void ApplyMacro(List<Macro> list)
        {

            MainWindow.MyHID.MouseProfiledown_event -= DownPacksMacro;
            MainWindow.MyHID.MouseProfiledown_event += DownPacksMacro;
            MacroListIndex = 0;
            Macrolist = list;
            MacroPacks();
        }

        /// <summary>
        /// Loads the macro at MacroListIndex into the shared fields and packs it; past the end it
        /// calls GetMacro and sets IsStop.
        /// </summary>
        public void MacroPacks()
        {
            
            // An empty list goes straight to GetMacro; a null Macrolist throws
            // NullReferenceException here.
            if (MacroListIndex < Macrolist.Count)
            {
                var temp = Macrolist[MacroListIndex];
                this.MacroID = temp.MacroID;
                this.MacroName = temp.MacroName;
                this.Number = temp.Number;
                ListItemConvert(temp.MacroItemData.MacroLayers);
            }
            else
            {
                GetMacro(MainWindow.MyHID);
                IsStop = true;
            }

        }

        /// <summary>
        /// Copies the next chunk of ListBoxItemPackList into a buffer, putting the chunk length in
        /// byte 5 and the data from byte 6; PackPower must have run for the current macro so that
        /// offset starts at 0.
        /// </summary>
        public void DownPacksMacro(int MacroID, int LastOffset, HIDCommonClass MyHID)
        {
            byte[] temp = new byte[65];
            temp[0x00] = 0x00;
            temp[0x01] = 0x2;
            // Convert.ToByte throws OverflowException for an ID outside 0 to 255 rather than
            // truncating it.
            temp[0x02] = Convert.ToByte(MacroID);


            // Chunks hold at most 0x3B (59) entries, since 6 + 59 fills the 65-byte buffer; a
            // 130-entry list gives chunks of 59, 59 and 12, and a further call gives length 0.
            if (this.offset + 0x3B > ListBoxItemPackList.Count)
            {
                temp[0x05] = (byte)(ListBoxItemPackList.Count - this.offset);
            }
            else
            {
                temp[0x05] = 0x3B;
            }

            for (int i = 0; i < temp[0x05]; i++)
            {
                // Entries go through Convert.ToInt16 and then a byte cast, so an int such as
                // Number keeps only its low 8 bits.
                temp[0x06 + i] = (byte)(Convert.ToInt16(ListBoxItemPackList[i + this.offset]));
            }

            // The address is computed from the offset before it moves forward and is stored high
            // byte first in bytes 3 and 4.
            int address = MyHID.DataAccessMouse + offset;
            temp[0x03] = (byte)(address >> 8);
            temp[0x04] = (byte)(address);


            offset = temp[0x05] + offset;
        }


        /// <summary>
        /// Empties the shared macro name list and fills a buffer with 0x08, 0x02; it returns true
        /// in every case.
        /// </summary>
        public static bool ClearAllMacro(HIDCommonClass MyHID)
        {
            MainTab.MacroMain.MacroNamesList.Clear();
            byte[] temp = new byte[65];
            temp[0x01] = 0x08;
            temp[0x02] = 0x02;

            return true;
        }





        /// <summary>
        /// Shows a modal Msg window owned by the application's main window and blocks until it
        /// closes; it must run on the UI thread.
        /// </summary>
        public static void ShowMsg(string txt)
        {
            Msg s = new Msg(txt);
            s.Owner = Application.Current.MainWindow;
            s.ShowDialog();
        }

        /// <summary>
        /// Joins the bytes as decimal numbers separated by spaces, so {1, 21, 165} gives "1 21
        /// 165"; an empty array gives an empty string and null throws.
        /// </summary>
        public static string ShowByteBuffStr(byte[] In)
        {
            String bufstr = String.Empty;
            for (int i = 0; i < In.Length; i++)
            {
                bufstr = bufstr + In[i] + " ";
            }
            return bufstr.Trim();
        }



    }
}
