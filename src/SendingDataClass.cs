/*
 * Builds fixed-size HID reports from the shared profile in MainWindow.MainProfileEntity and sends
 * them through MainWindow.MyHID.SendToDevice64, with Thread.Sleep pauses between reports. It
 * covers key bindings, macros, DPI levels, report rate, angle snap and lighting. A full key upload
 * runs in this order: each bound macro (a 0x13 header, then eight 32-byte chunks), then the 0x12
 * command, then two 33-byte key-table packets. Macros come from MainTab.MacroMain.MacroNamesList
 * and are encoded into 256 bytes by MacroItemToBuff, using ChangeLongDelayTime for long delays and
 * the static OneMacroDataList as scratch space. Every method is static and blocks the calling
 * thread for the length of its sleeps.
 */
using G95Driver.Cmd;
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using G95Driver.Setting;

namespace G95Driver
{
    /// <summary>
    /// Holds no per-instance state: every method is static and reads the profile, the device type
    /// and the HID handle from other classes' static members. The 9-byte command reports go to
    /// SendToDevice64 with 2 and the 33-byte data reports with 0.
    /// </summary>
    public class SendingDataClass
    {
        /// <summary>
        /// Working list of boxed bytes that MacroItemToBuff clears and refills on each call. It
        /// keeps the last macro's bytes, terminator included, until the next call.
        /// </summary>
        public static ArrayList OneMacroDataList = new ArrayList();

        /// <summary>
        /// 1.下发按键设定数据
        /// </summary>
        public static void SendKeyData()
        {
            #region 补发剩余鼠标宏字节
            // A slot whose MacroRelationByte is 0 has no macro, so only nonzero slots are
            // uploaded. Each upload takes about 20 ms plus 8 × 30 ms inside SendUsingMacro, plus
            // the 30 ms pause here.
            for (int i = 0; i < MainWindow.MainProfileEntity.MacroRelationByte.Length; i++)
            {
                if (MainWindow.MainProfileEntity.MacroRelationByte[i] != 0)
                {
                    SendUsingMacro(i);
                    Thread.Sleep(30);
                }
            }
            #endregion

            #region 初始化前9个按键
            // Only bytes 0 and 1 carry data, the 0x12 command; the explicit zeros repeat the
            // array's defaults and bytes 7 and 8 also stay zero. It is sent after every macro
            // upload and before the key tables.
            byte[] buffer = new byte[9];
            buffer[0] = 0x00;
            buffer[1] = 0x12;
            buffer[2] = 0x00;
            buffer[3] = 0x00;
            buffer[4] = 0x00;
            buffer[5] = 0x00;
            buffer[6] = 0x00;
            MainWindow.MyHID.SendToDevice64(buffer, 2);
            System.Threading.Thread.Sleep(40);
            #endregion

            #region 调制发送
            // The key tables go last, so the macros bound above are already on the device when the
            // key bytes that refer to them arrive.
            SendingKeyUsingByte();
            #endregion
        }

        /// <summary>
        /// 1.下发按键设定数据在鼠标宏设定页面下发新的按键data
        /// </summary>
        public static void SendKeyData(int Index)
        {
            #region 补发剩余鼠标宏字节
            // Only the slot equal to Index is uploaded, and only if it holds a macro. An Index
            // outside the array uploads no macro, but the 0x12 command and both key packets are
            // still sent.
            for (int i = 0; i < MainWindow.MainProfileEntity.MacroRelationByte.Length; i++)
            {
                if (MainWindow.MainProfileEntity.MacroRelationByte[i] != 0 && i == Index)
                {
                    SendUsingMacro(i);
                    Thread.Sleep(30);
                }
            }
            #endregion

            #region 初始化前9个按键
            byte[] buffer = new byte[9];
            buffer[0] = 0x00;
            buffer[1] = 0x12;
            buffer[2] = 0x00;
            buffer[3] = 0x00;
            buffer[4] = 0x00;
            buffer[5] = 0x00;
            buffer[6] = 0x00;
            MainWindow.MyHID.SendToDevice64(buffer, 2);
            System.Threading.Thread.Sleep(40);
            #endregion

            #region 调制发送
            SendingKeyUsingByte();
            #endregion
        }

        /// <summary>
        /// 后面发送函数
        /// </summary>
        public static void SendingKeyUsingByte()
        {
            // Packet layout: byte 0 stays 0, then keys 0 to 6 take four UsingByte bytes each in
            // bytes 1 to 28. For example, key 2 fills bytes 9 to 12. Key_List needs at least nine
            // entries with four bytes each across both packets, or indexing throws.
            byte[] buffer0x21 = new byte[33];
            buffer0x21[1] = MainWindow.MainProfileEntity.Key_List[0].UsingByte[0];
            buffer0x21[2] = MainWindow.MainProfileEntity.Key_List[0].UsingByte[1];
            buffer0x21[3] = MainWindow.MainProfileEntity.Key_List[0].UsingByte[2];
            buffer0x21[4] = MainWindow.MainProfileEntity.Key_List[0].UsingByte[3];

            buffer0x21[5] = MainWindow.MainProfileEntity.Key_List[1].UsingByte[0];
            buffer0x21[6] = MainWindow.MainProfileEntity.Key_List[1].UsingByte[1];
            buffer0x21[7] = MainWindow.MainProfileEntity.Key_List[1].UsingByte[2];
            buffer0x21[8] = MainWindow.MainProfileEntity.Key_List[1].UsingByte[3];

            buffer0x21[9] = MainWindow.MainProfileEntity.Key_List[2].UsingByte[0];
            buffer0x21[10] = MainWindow.MainProfileEntity.Key_List[2].UsingByte[1];
            buffer0x21[11] = MainWindow.MainProfileEntity.Key_List[2].UsingByte[2];
            buffer0x21[12] = MainWindow.MainProfileEntity.Key_List[2].UsingByte[3];

            buffer0x21[13] = MainWindow.MainProfileEntity.Key_List[3].UsingByte[0];
            buffer0x21[14] = MainWindow.MainProfileEntity.Key_List[3].UsingByte[1];
            buffer0x21[15] = MainWindow.MainProfileEntity.Key_List[3].UsingByte[2];
            buffer0x21[16] = MainWindow.MainProfileEntity.Key_List[3].UsingByte[3];

            buffer0x21[17] = MainWindow.MainProfileEntity.Key_List[4].UsingByte[0];
            buffer0x21[18] = MainWindow.MainProfileEntity.Key_List[4].UsingByte[1];
            buffer0x21[19] = MainWindow.MainProfileEntity.Key_List[4].UsingByte[2];
            buffer0x21[20] = MainWindow.MainProfileEntity.Key_List[4].UsingByte[3];

            buffer0x21[21] = MainWindow.MainProfileEntity.Key_List[5].UsingByte[0];
            buffer0x21[22] = MainWindow.MainProfileEntity.Key_List[5].UsingByte[1];
            buffer0x21[23] = MainWindow.MainProfileEntity.Key_List[5].UsingByte[2];
            buffer0x21[24] = MainWindow.MainProfileEntity.Key_List[5].UsingByte[3];

            buffer0x21[25] = MainWindow.MainProfileEntity.Key_List[6].UsingByte[0];
            buffer0x21[26] = MainWindow.MainProfileEntity.Key_List[6].UsingByte[1];
            buffer0x21[27] = MainWindow.MainProfileEntity.Key_List[6].UsingByte[2];
            buffer0x21[28] = MainWindow.MainProfileEntity.Key_List[6].UsingByte[3];

            // The last four bytes of the first packet carry no key and are sent as zero.
            buffer0x21[29] = 0;
            buffer0x21[30] = 0;
            buffer0x21[31] = 0;
            buffer0x21[32] = 0;

            // The 40 ms pause separates the first key packet from the second.
            MainWindow.MyHID.SendToDevice64(buffer0x21, 0);
            System.Threading.Thread.Sleep(40);

            // Keys 7 and 8 fill bytes 1 to 8. Bytes 9 to 24 are left at zero.
            byte[] buffer0x22 = new byte[33];
            buffer0x22[1] = MainWindow.MainProfileEntity.Key_List[7].UsingByte[0];
            buffer0x22[2] = MainWindow.MainProfileEntity.Key_List[7].UsingByte[1];
            buffer0x22[3] = MainWindow.MainProfileEntity.Key_List[7].UsingByte[2];
            buffer0x22[4] = MainWindow.MainProfileEntity.Key_List[7].UsingByte[3];

            buffer0x22[5] = MainWindow.MainProfileEntity.Key_List[8].UsingByte[0];
            buffer0x22[6] = MainWindow.MainProfileEntity.Key_List[8].UsingByte[1];
            buffer0x22[7] = MainWindow.MainProfileEntity.Key_List[8].UsingByte[2];
            buffer0x22[8] = MainWindow.MainProfileEntity.Key_List[8].UsingByte[3];

            // Two fixed 4-byte groups fill bytes 25 to 32. They are written unchanged on every
            // upload and do not depend on the profile.
            buffer0x22[25] = 0x04;
            buffer0x22[26] = 0x00;
            buffer0x22[27] = 0x01;
            buffer0x22[28] = 0x00;

            buffer0x22[29] = 0x04;
            buffer0x22[30] = 0x00;
            buffer0x22[31] = 0x02;
            buffer0x22[32] = 0x00;

            MainWindow.MyHID.SendToDevice64(buffer0x22, 0);
        }

        /// <summary>
        /// Resends the whole key setup by calling SendKeyData(), which uploads every bound macro
        /// and both key packets.
        /// </summary>
        public static void SendDeleMacroKeyData(ArrayList DeleteKeyList)
        {
            SendKeyData();
        }

        /// <summary>
        /// 2.下发指定宏，并绑定按键 
        /// </summary>
        /// <param name="keymacroIndex">需要绑定的按键</param>
        public static void SendUsingMacro(int keymacroIndex)
        {
            // A macro with this key's stored ID must exist in MacroNamesList. If none matches,
            // OneMacroItem is null and MacroItemToBuff cannot encode it.
            Macro OneMacroItem = MainTab.MacroMain.MacroNamesList.ToList().Find(var => var.MacroID == MainWindow.MainProfileEntity.MacroRelationByte[keymacroIndex]);
            // The whole 256-byte encoding is built before anything is sent, so a null macro throws
            // before the 0x13 header goes out.
            byte[] macroData = MacroItemToBuff(OneMacroItem);

            #region 绑定鼠标宏按键

            //处理每一包数据
            byte[] buffer0x13 = new byte[9];
            // Command 0x13 carries the target key slot in byte 2. The cast keeps only the low 8
            // bits, so slot 256 would be sent as 0.
            buffer0x13[1] = 0x13;
            buffer0x13[2] = (byte)keymacroIndex;
            buffer0x13[3] = 0x00;
            buffer0x13[4] = 0x00;
            buffer0x13[5] = 0x00;
            buffer0x13[6] = 0x00;

            // The header goes first, with a 20 ms pause, and then the data chunks that follow it.
            MainWindow.MyHID.SendToDevice64(buffer0x13, 2);
            System.Threading.Thread.Sleep(20);
     
                //每次发送32字节
                
                for (int j = 0; j < 8; j++)
                {
                    // Chunk j covers buffer bytes j × 32 to j × 32 + 31. For example, j = 3 copies
                    // MacroBuff[96..127] into bufferMacro[1..32]. Eight chunks cover all 256
                    // bytes, so the zero padding after the terminator is sent too.
                    int address = j * 32;
                    byte[] bufferMacro = new byte[33];
                    bufferMacro[0] = 0x00;
                    Array.Copy(macroData, address, bufferMacro, 1, 32);
                    MainWindow.MyHID.SendToDevice64(bufferMacro, 0);
                    System.Threading.Thread.Sleep(30);
                }
            #endregion
        }

        /// <summary>
        /// 定义key转换为Buff
        /// </summary>
        /// <param name="Macro"></param>
        /// <returns></returns>
        public static byte[] MacroItemToBuff(Macro Macro)
        {
            //Macroitem转换成协议返回一个256字节的集合
            byte[] MacroBuff = new byte[256];
            // The list is static and cleared here, so calls must not overlap. A second call during
            // the loop would mix its bytes into the first macro.
            OneMacroDataList.Clear();
            // Layers are encoded in list order and each appends one step. An event type that
            // matches no case adds no bytes.
            foreach (LayerItem MacroItem in Macro.MacroItemData.MacroLayers)
            {
                // Records where this step starts, so the overflow check below can remove exactly
                // this step's bytes.
                int stepStart = OneMacroDataList.Count;
                byte keyIndex = 0;
                byte keyvaluebyte = 0x00;
                // delayTime keeps the raw value for the short or long choice, while the short form
                // encodes the clamped Delay. For example, a raw delay of 6 takes the short form
                // and encodes 10 / 2 = 5.
                int delayTime = MacroItem.Delay;
                if (MacroItem.Delay <= 10)
                {
                    // The clamp writes 10 back into the layer item itself, so the caller's macro
                    // keeps the raised delay after encoding.
                    MacroItem.Delay = 10;
                }
                switch (MacroItem.EventType)  //这个地方应该对应着按键类型
                {
                    //键盘
                    case LayerItem.KeyDown:
                        // Keyboard steps convert KeyValue through Setting.keyASCII.ToIndex. The
                        // mouse cases below put KeyValue directly into the byte.
                        keyIndex = Setting.keyASCII.ToIndex((byte)MacroItem.KeyValue);
                        if (delayTime <= 254)
                        {
                            // The short form stores the delay halved. For example, 100 ms gives
                            // 0x32. With Delay between 10 and 254 the byte is 5 to 127, so it
                            // never equals the long-form flag 0x01 and never sets the 0x80 bit.
                            keyvaluebyte = (byte)(MacroItem.Delay / 2);
                            OneMacroDataList.Add(keyvaluebyte); //延时时间
                            OneMacroDataList.Add(keyIndex);
                        }
                        else
                        {
                            // The long form is flag byte 0x01 (0x81 in cases 3 and 5), then the
                            // key byte, then the four bytes from ChangeLongDelayTime. For example,
                            // 1000 gives 01 kk 00 01 01 F4.
                            keyvaluebyte = 0x01;
                            byte[] longbyte = ChangeLongDelayTime(delayTime);
                            OneMacroDataList.Add(keyvaluebyte);//延时时间
                            OneMacroDataList.Add(keyIndex);
                            OneMacroDataList.Add(longbyte[0]);
                            OneMacroDataList.Add(longbyte[1]);
                            OneMacroDataList.Add(longbyte[2]);
                            OneMacroDataList.Add(longbyte[3]);
                        }
                        break;
                    //键盘                                       
                    case LayerItem.KeyUp:
                        keyIndex = Setting.keyASCII.ToIndex((byte)MacroItem.KeyValue);
                        if (delayTime <= 254)
                        {
                            // Release steps set bit 0x80 on the halved delay. For example, 254 ms
                            // gives 127 | 0x80 = 0xFF, and 100 ms gives 0xB2.
                            keyvaluebyte = (byte)(MacroItem.Delay / 2 | 0x80);
                            OneMacroDataList.Add(keyvaluebyte); //延时时间
                            OneMacroDataList.Add(keyIndex);
                        }
                        else
                        {
                            keyvaluebyte = 0x81;
                            byte[] longbyte = ChangeLongDelayTime(delayTime);
                            OneMacroDataList.Add(keyvaluebyte);//延时时间
                            OneMacroDataList.Add(keyIndex);
                            OneMacroDataList.Add(longbyte[0]);
                            OneMacroDataList.Add(longbyte[1]);
                            OneMacroDataList.Add(longbyte[2]);
                            OneMacroDataList.Add(longbyte[3]);
                        }
                        break;
                    //鼠标                              
                    case LayerItem.MouseDown:
                        // Mouse presses use the same layout as key presses, but the button byte is
                        // KeyValue truncated to 8 bits.
                        keyIndex = (byte)MacroItem.KeyValue;
                        if (delayTime <= 254)
                        {
                            keyvaluebyte = (byte)(MacroItem.Delay / 2);
                            OneMacroDataList.Add(keyvaluebyte); //延时时间
                            OneMacroDataList.Add(keyIndex);
                        }
                        else
                        {
                            keyvaluebyte = 0x01;
                            byte[] longbyte = ChangeLongDelayTime(delayTime);
                            OneMacroDataList.Add(keyvaluebyte);//延时时间
                            OneMacroDataList.Add(keyIndex);
                            OneMacroDataList.Add(longbyte[0]);
                            OneMacroDataList.Add(longbyte[1]);
                            OneMacroDataList.Add(longbyte[2]);
                            OneMacroDataList.Add(longbyte[3]);
                        }
                        break;
                    //鼠标                              
                    case LayerItem.MouseUp:
                        keyIndex = (byte)MacroItem.KeyValue;
                        if (delayTime <= 254)
                        {
                            // Mouse releases mark the delay byte with 0x80 in the same way as key
                            // releases.
                            keyvaluebyte = (byte)(MacroItem.Delay / 2 | 0x80);
                            OneMacroDataList.Add(keyvaluebyte); //延时时间
                            OneMacroDataList.Add(keyIndex);
                        }
                        else
                        {
                            keyvaluebyte = 0x81;
                            byte[] longbyte = ChangeLongDelayTime(delayTime);
                            OneMacroDataList.Add(keyvaluebyte);//延时时间
                            OneMacroDataList.Add(keyIndex);
                            OneMacroDataList.Add(longbyte[0]);
                            OneMacroDataList.Add(longbyte[1]);
                            OneMacroDataList.Add(longbyte[2]);
                            OneMacroDataList.Add(longbyte[3]);
                        }
                        break;
                    //鼠标滚轮                              
                    case LayerItem.MousewheelUp:
                        // Wheel-up steps are encoded exactly like a press, with no release bit.
                        // Only the KeyValue byte tells them apart from other steps.
                        keyIndex = (byte)MacroItem.KeyValue;
                        if (delayTime <= 254)
                        {
                            keyvaluebyte = (byte)(MacroItem.Delay / 2);
                            OneMacroDataList.Add(keyvaluebyte); //延时时间
                            OneMacroDataList.Add(keyIndex);
                        }
                        else
                        {
                            keyvaluebyte = 0x01;
                            byte[] longbyte = ChangeLongDelayTime(delayTime);
                            OneMacroDataList.Add(keyvaluebyte);//延时时间
                            OneMacroDataList.Add(keyIndex);
                            OneMacroDataList.Add(longbyte[0]);
                            OneMacroDataList.Add(longbyte[1]);
                            OneMacroDataList.Add(longbyte[2]);
                            OneMacroDataList.Add(longbyte[3]);
                        }
                        break;
                    //鼠标滚轮                              
                    case LayerItem.MousewheelDown:
                        // Wheel-down steps use the same press-style layout as wheel-up.
                        keyIndex = (byte)MacroItem.KeyValue;
                        if (delayTime <= 254)
                        {
                            keyvaluebyte = (byte)(MacroItem.Delay / 2);
                            OneMacroDataList.Add(keyvaluebyte); //延时时间
                            OneMacroDataList.Add(keyIndex);
                        }
                        else
                        {
                            keyvaluebyte = 0x01;
                            byte[] longbyte = ChangeLongDelayTime(delayTime);
                            OneMacroDataList.Add(keyvaluebyte);//延时时间
                            OneMacroDataList.Add(keyIndex);
                            OneMacroDataList.Add(longbyte[0]);
                            OneMacroDataList.Add(longbyte[1]);
                            OneMacroDataList.Add(longbyte[2]);
                            OneMacroDataList.Add(longbyte[3]);
                        }
                        break;

                    case LayerItem.MouseMoveWithPoint:
                        // Key byte 0xFF marks a pointer-position step, which is followed by four
                        // coordinate bytes.
                        keyIndex = 0xff;
                        int pointX = MacroItem.PointX;
                        int pointY = MacroItem.PointY;
                        if (delayTime <= 254)
                        {
                            keyvaluebyte = (byte)(MacroItem.Delay / 2);
                            OneMacroDataList.Add(keyvaluebyte); //延时时间
                            OneMacroDataList.Add(keyIndex);
                            // Each coordinate is written high byte first, keeping only its low 16
                            // bits. For example, X = 300 gives 01 2C and Y = 70000 gives 11 70.
                            OneMacroDataList.Add((byte)(pointX >> 8));
                            OneMacroDataList.Add((byte)(pointX));
                            OneMacroDataList.Add((byte)(pointY >> 8));
                            OneMacroDataList.Add((byte)(pointY));
                        }
                        else
                        {
                            keyvaluebyte = 0x01;
                            byte[] longbyte = ChangeLongDelayTime(delayTime);
                            OneMacroDataList.Add(keyvaluebyte);//延时时间
                            OneMacroDataList.Add(keyIndex);
                            // In the long form the coordinates come before the four delay bytes.
                            // That makes a 10-byte step: flag, 0xFF, X, Y, then the delay.
                            OneMacroDataList.Add((byte)(pointX >> 8));
                            OneMacroDataList.Add((byte)(pointX));
                            OneMacroDataList.Add((byte)(pointY >> 8));
                            OneMacroDataList.Add((byte)(pointY));
                            OneMacroDataList.Add(longbyte[0]);
                            OneMacroDataList.Add(longbyte[1]);
                            OneMacroDataList.Add(longbyte[2]);
                            OneMacroDataList.Add(longbyte[3]);
                        }
                        break;
                };
                // A step that leaves no room for the two-byte terminator is dropped, and so is
                // every step after it.
                if (OneMacroDataList.Count > MacroBuff.Length - 2)
                {
                    // For example, if a step starts at 250 and a 6-byte step brings the count to
                    // 256, those 6 bytes are removed. That leaves 250 bytes, and 252 once the
                    // terminator is added.
                    OneMacroDataList.RemoveRange(stepStart, OneMacroDataList.Count - stepStart);
                    break;
                }
            };
            // The casts to byte matter. An int 0 would box as int, and the unboxing cast (byte) in
            // the copy loop would throw InvalidCastException.
            OneMacroDataList.Add((byte)0x00);
            OneMacroDataList.Add((byte)0x00);

            // The encoded macro, terminator included, fits in the 256 bytes that SendUsingMacro
            // sends as eight 32-byte packets. A short step takes 2 bytes, a long step 6, and a
            // position step 6 or 10.
            for (int i = 0; i < OneMacroDataList.Count; i++)
            {
                // Each element is unboxed as byte, which works because every value added above is
                // a byte. Bytes past the list's Count stay zero.
                MacroBuff[i] = (byte)OneMacroDataList[i];
            }
            return MacroBuff;
        }

        /// <summary>
        /// Returns four bytes: byte 0 is always 0, byte 1 is a flag, and bytes 2 and 3 hold the
        /// delay halved, high byte first.
        /// </summary>
        public static byte[] ChangeLongDelayTime(int _spantime)
        {
            byte[] buffer = new byte[4];
            buffer[0] = 0x00;
            // The flag is 1 only when the delay exceeds 254. The callers above pass only delays
            // over 254, so it is always 1 there.
            if (_spantime > 254)
            {
                buffer[1] = 0x01;
            }
            // Odd delays lose their last millisecond: 255 gives 127, which is 00 7F. Only 16 bits
            // are kept, so any delay above 131071 ms wraps.
            int _value = _spantime / 2;
            buffer[2] = (byte)(_value >> 8);
            buffer[3] = (byte)_value;
            return buffer;
        }

        /// <summary>
        /// 5.写入鼠标按键默认值
        /// </summary>
        public static void SetKeyboardDefault()
        {
            //包数据
            byte[] buffer = new byte[9];
            buffer[0] = 0x00;
            // Command 0x02 is sent alone with zero arguments. No pause follows, unlike most
            // senders here.
            buffer[1] = 0x02;
            buffer[2] = 0x00;
            buffer[3] = 0x00;
            buffer[4] = 0x00;
            buffer[5] = 0x00;
            buffer[6] = 0x00;
            //下发
            MainWindow.MyHID.SendToDevice64(buffer, 2);
        }

        /// <summary>
        /// 色值更换下发值 
        /// </summary>
        /// <param name="_ColorValue"></param>
        /// <returns></returns>
        public static byte ChangeColorToData(byte _ColorValue)
        {
            // Maps a 0 to 255 colour channel to 0 to 63 by integer division. For example, 200
            // gives 50 and 255 gives 63.
            return (byte)(_ColorValue / 4);
        }


        /// <summary>
        /// 发送选择灯光模式函数
        /// </summary>
        public static void SetLEDmode()
        {
            // Pauses before starting, so an earlier report has 50 ms before the lighting command.
            System.Threading.Thread.Sleep(50);
            //首先发送0X14下载灯光数据
            //包数据
            byte[] buffer0x14 = new byte[9];
            buffer0x14[0] = 0x00;
            buffer0x14[1] = 0x14;

            MainWindow.MyHID.SendToDevice64(buffer0x14, 2);
            System.Threading.Thread.Sleep(50);
            // LightByte is sent as it is, with mode 0, 50 ms after the 0x14 command. Its length
            // and layout are decided where the light entity is built.
            MainWindow.MyHID.SendToDevice64(MainWindow.MainProfileEntity.Lightentity.LightByte, 0);  //当选中的是灯光模式时发送灯光数据    
        }

        /// <summary>
        /// 发送基本设置
        /// </summary>
        public static void SetReportRate()
        {
            byte[] buffer = new byte[9];
            buffer[0] = 0x00;
            buffer[1] = 0x01;
            // Both settings are cast to byte, so only their low 8 bits reach the device.
            buffer[2] = (byte)MainWindow.MainProfileEntity.MouseParameterEntity.ReportingRate;
            buffer[3] = (byte)MainWindow.MainProfileEntity.MouseParameterEntity.AngleSnap;

            MainWindow.MyHID.SendToDevice64(buffer, 2);
        }

        /// <summary>
        /// 获取G9鼠标CPI档位切换状态
        /// 鼠标CPI档位切换是动态，软件是静态读取鼠标数据
        /// </summary>
        public static void GetG9ButtonState()
        {
            byte[] buffer = new byte[9];
            buffer[0] = 0x00;
            // Command 0x05 with no arguments.
            buffer[1] = 0x05;
            MainWindow.MyHID.SendToDevice64(buffer, 2);
        }

        /// <summary>
        /// 9.下发DPI设定
        /// </summary>
        public static void SetDPIData()
        {
            byte[] buffer = new byte[9];
            buffer[0] = 0x00;
            buffer[1] = 0x03;
            // The payload depends on the detected device type. MG635U takes four DPI levels and
            // the active level in bytes 2 to 6.
            if (DeviceClass.MyMouseDevice._DeviceType == DeviceClass.DeviceType.MG635U)
            {
                buffer[2] = (byte)MainWindow.MainProfileEntity.MouseParameterEntity.DPIData1;
                buffer[3] = (byte)MainWindow.MainProfileEntity.MouseParameterEntity.DPIData2;
                buffer[4] = (byte)MainWindow.MainProfileEntity.MouseParameterEntity.DPIData3;
                buffer[5] = (byte)MainWindow.MainProfileEntity.MouseParameterEntity.DPIData4;
                buffer[6] = (byte)MainWindow.MainProfileEntity.MouseParameterEntity.DPILv;
            }
            else if (DeviceClass.MyMouseDevice._DeviceType == DeviceClass.DeviceType.MG635U_A)
            {
                // MG635U_A takes six DPI levels and fills bytes 2 to 8. Any other device type
                // sends only the 0x03 command byte, with zero arguments.
                buffer[2] = (byte)MainWindow.MainProfileEntity.MouseParameterEntity.DPIData1;
                buffer[3] = (byte)MainWindow.MainProfileEntity.MouseParameterEntity.DPIData2;
                buffer[4] = (byte)MainWindow.MainProfileEntity.MouseParameterEntity.DPIData3;
                buffer[5] = (byte)MainWindow.MainProfileEntity.MouseParameterEntity.DPIData4;
                buffer[6] = (byte)MainWindow.MainProfileEntity.MouseParameterEntity.DPIData5;
                buffer[7] = (byte)MainWindow.MainProfileEntity.MouseParameterEntity.DPIData6;
                buffer[8] = (byte)MainWindow.MainProfileEntity.MouseParameterEntity.DPILv;
            }

            MainWindow.MyHID.SendToDevice64(buffer, 2);
            // A 100 ms pause follows, which is longer than the other commands here.
            System.Threading.Thread.Sleep(100);
        }
        /// <summary>
        /// 获取灯光更改后的数据
        /// </summary>
        public static void GetLEDData()
        {
            byte[] buffer = new byte[9];
            // Command 0x94 is a request, and byte 0 stays at zero.
            buffer[1] = 0x94;
            MainWindow.MyHID.SendToDevice64(buffer, 2);

            byte[] receiveBuffer = new byte[9];
            // Reads one input report straight after the request, passing the 9-byte receiveBuffer
            // by ref to MyHID.GetDataInReport.
            MainWindow.MyHID.GetDataInReport(ref receiveBuffer);
        }
    }
}
