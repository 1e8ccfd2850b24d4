/*
 * Models the function assigned to one mouse button: a command ID plus up to four parameter bytes,
 * from which a display name and a KeyType are derived. Assigning KeyID drives everything: it
 * builds KeyName through SelectFunction, sets the type through MyXml.SelectKeyType, then rewrites
 * Byte1–Byte4 through SpecialID so only the bytes that command uses survive. Because
 * SelectFunction reads Byte1 and Byte2, the parameter bytes must be set before KeyID. DefaultKey
 * restores a button's factory ID from its KeyIndex, and KeyName is the one property that notifies
 * bindings.
 */
using G95Driver.Cmd;
using G95Driver.MainTab;
using System.Windows.Input;
using System.ComponentModel;
using SYRONOR;

namespace G95Driver.Cmd
{
    public class KeySetting : INotifyPropertyChanged
    {
        #region 属性
        /// <summary>
        /// SpecialID keeps Byte1 and Byte2 only for the keyboard-command member; for any other type
        /// outside the macro and multi-click IDs, the bytes are cleared.
        /// </summary>
        public enum KeyType
        {
            一键宏命令,
            鼠标功能,
            热键功能,
            电脑功能,
            媒体命令,
            键盘命令
        }
        public KeyType _KeyType
        {
            get { return _keyType; }
            set { _keyType = value; }
        }
        private KeyType _keyType;
        private byte keyID;
        public byte DefaultID { get => defaultID; set => defaultID = value; }

        public byte KeyID
        {
            get { return keyID; }
            set
            {
                keyID = value;
                // SelectFunction runs before _KeyType is updated, so it sees the new ID but the
                // bytes as set before this assignment; in its default branch it may also rewrite
                // Byte1.
                KeyName = SelectFunction(keyID);
                _KeyType = MyXml.SelectKeyType(keyID);
                // SpecialID always returns four bytes, so the copy below runs on every assignment:
                // for 0xd9 and 0xfd–0xff Byte1 is kept and Byte2–Byte4 become zero, for the
                // keyboard-command type Byte1 and Byte2 are kept, and for all other IDs the four
                // bytes are zeroed.
                byte[] ad = SpecialID(keyID);
                if (ad.Length > 0)
                {
                    Byte1 = ad[0];
                    Byte2 = ad[1];
                    Byte3 = ad[2];
                    Byte4 = ad[3];
                }
            }
        }
        private string keyName;
        public string KeyName
        {
            get { return keyName; }
            set { keyName = value; OnPropertyChanged("KeyName"); }
        }
        private byte keyIndex;
        public byte KeyIndex
        {
            get { return keyIndex; }
            set { keyIndex = value; }
        }

        private byte byte1;
        public byte Byte1
        {
            get { return byte1; }
            set { byte1 = value; }
        }
        private byte byte2;
        public byte Byte2
        {
            get { return byte2; }
            set { byte2 = value; }
        }
        private byte byte3;
        public byte Byte3
        {
            get { return byte3; }
            set { byte3 = value; }
        }
        private byte byte4;
        public byte Byte4
        {
            get { return byte4; }
            set { byte4 = value; }
        }
        /// <summary>
        /// Set to KeyID by SelectFunction whenever the key branches of its default case run; it is
        /// the value passed to ConvertKey.Dekey.
        /// </summary>
        private byte noraml;
        public byte Noraml
        {
            get { return noraml; }
            set { noraml = value; }
        }
        /// <summary>
        /// Special1 and Special2 hold the two modifier values that SelectFunction splits out of
        /// Byte1 and Byte2 for the 0xFB and key-with-modifier cases.
        /// </summary>
        private int special1;
        public int Special1
        {
            get { return special1; }
            set { special1 = value; }
        }
        private int special2;
        public int Special2
        {
            get { return special2; }
            set { special2 = value; }
        }
        private bool defaultKey;
        public bool DefaultKey
        {
            get { return defaultKey; }
            set
            {
                defaultKey = value;
                // Only a true value changes anything: KeyIndex 1 to 9 picks a factory ID and the
                // KeyID assignment then refreshes name, type and bytes; any other index leaves
                // KeyID as it was. Note that index 4 maps to 0xD3 and 5 to 0xD4.
                if (DefaultKey)
                {

                    switch (KeyIndex)
                    {
                        case 1: KeyID = 0xD0;//左键
                            break;
                        case 2: KeyID = 0xD1;//右键
                            break;
                        case 3: KeyID = 0xD2;//中键
                            break;
                        case 5: KeyID = 0xD4;//后退
                            break;
                        case 4: KeyID = 0xD3;//前进
                            break;
                        case 6: KeyID = 0xDA;//滚轮向上
                            break;
                        case 7: KeyID = 0xDB;//滚轮向下
                            break;
                        case 8: KeyID = 0xD5;//双击
                            break;
                        case 9: KeyID = 0xD6;//DPI
                            break;
                    }
                    SelectFunction(KeyID);
                }
            }
        }
        private byte defaultID;
        /// <summary>
        /// 通过switch实现选键盘的选择
        /// </summary>
        /// <param name="KeyID"></param>
        /// <returns></returns>
        public string SelectFunction(byte KeyID)
        {
            string temp = string.Empty;
            // Most IDs map to a fixed text or to an entry of MyXml.liCurrentLan picked by index.
            // IDs with no case of their own go through the key lookups in the default branch. The
            // parameter is a byte named KeyID, so inside this method it shadows the KeyID
            // property.
            switch (KeyID)
            {
                case 0xb0:
                    temp = MyXml.liCurrentLan[15];
                    break;
                case 0xb1:
                    temp = MyXml.liCurrentLan[16];
                    break;
                case 0xb2:
                    temp = MyXml.liCurrentLan[17];
                    break;
                case 0xb3:
                    temp = MyXml.liCurrentLan[91];
                    break;
                case 0xb4:
                    temp = MyXml.liCurrentLan[19];
                    break;
                case 0xb5:
                    temp = MyXml.liCurrentLan[96];
                    break;
                case 0xb6:
                    temp = MyXml.liCurrentLan[92];
                    break;
                case 0xb7:
                    temp = "开始";
                    break;
                case 0xb8:
                    temp = "运行";
                    break;
                case 0xb9:
                    temp = "搜索";
                    break;
                case 0xba:
                    temp = "显示桌面";
                    break;
                case 0xbb:
                    temp = "通知中心";
                    break;
                case 0xbd:
                    temp = "锁屏";
                    break;
                case 0xbe:
                    temp = "添加虚拟桌面";
                    break;
                case 0xbf:
                    temp = "关闭虚拟桌面";
                    break;
                case 0xc0:
                    temp = MyXml.liCurrentLan[93];
                    break;
                case 0xc1:
                    temp = MyXml.liCurrentLan[23];
                    break;
                case 0xc2:
                    temp = MyXml.liCurrentLan[81];
                    break;
                case 0xc3:
                    temp = MyXml.liCurrentLan[94];
                    break;
                case 0xc4:
                    temp = MyXml.liCurrentLan[24];
                    break;
                case 0xc5:
                    temp = MyXml.liCurrentLan[80];
                    break;
                case 0xc9:
                    temp = MyXml.liCurrentLan[79];
                    break;
                case 0xca:
                    temp = MyXml.liCurrentLan[78];
                    break;
                case 0xd0:
                    temp = MyXml.liCurrentLan[1];
                    break;
                case 0xd1:
                    temp = MyXml.liCurrentLan[2];
                    break;
                case 0xd2:
                    temp = MyXml.liCurrentLan[3];
                    break;
                case 0xd3:
                    temp = MyXml.liCurrentLan[4];
                    break;
                case 0xd4:
                    temp = MyXml.liCurrentLan[5];
                    break;
                case 0xd5:
                    temp = MyXml.liCurrentLan[6];
                    break;
                case 0xd6:
                    temp = MyXml.liCurrentLan[7];
                    break;
                case 0xd7:
                    temp = MyXml.liCurrentLan[8];
                    break;
                case 0xd8:
                    temp = MyXml.liCurrentLan[9];
                    break;
                case 0xd9:
                    // Byte1 carries the click count for the multi-click command; only 2, 3 and 5
                    // have names, and any other count yields an empty name.
                    switch (Byte1)
                    {
                        case 0x02:
                            temp = "二连击";
                            break;
                        case 0x03:
                            temp = "三连击";
                            break;
                        case 0x05:
                            temp = "五连击";
                            break;
                    }
                    break;
                case 0xda:
                    temp = MyXml.liCurrentLan[10];
                    break;
                case 0xdb:
                    temp = MyXml.liCurrentLan[11];
                    break;
                case 0xdc:
                    temp = "锁定";
                    break;
                case 0xfd://宏命令读取
                case 0xfe:
                case 0xff:
                    // Byte1 holds the macro number; the first macro in MacroMain.MacroNamesList
                    // with that MacroID supplies the name, and none found leaves it empty.
                    foreach (Macro menu in MainTab.MacroMain.MacroNamesList)
                    {
                        if (menu.MacroID == Byte1)
                        {
                            temp = menu.MacroName;
                            break;
                        }
                    }
                    break;
                case 0xe0:
                    temp = "剪切";
                    break;
                case 0xe1:
                    temp = "复制";
                    break;
                case 0xe2:
                    temp = "粘贴";
                    break;
                case 0xe3:
                    temp = "撤销";
                    break;
                case 0xe4:
                    temp = "全选";
                    break;
                case 0xe5:
                    temp = "新建";
                    break;
                case 0xe6:
                    temp = "打印";
                    break;
                case 0xe7:
                    temp = "保存";
                    break;
                case 0xe8:
                    temp = "放大";
                    break;
                case 0xe9:
                    temp = "缩小";
                    break;
                case 0xea:
                    temp = "默认缩放比例";
                    break;
                case 0xeb:
                    temp = "删除";
                    break;
                case 0xec:
                    temp = "关闭窗体";
                    break;
                case 0xed:
                    temp = "交换窗体";
                    break;
                case 0xee:
                    temp = "最大化窗口";
                    break;
                case 0xef:
                    temp = "最小化窗口";
                    break;
                case 0xBC:
                    temp = "连接";
                    break;
                default:
                    // 0xFB is a modifier-only command, a zero Byte1 means a plain key, and a
                    // non-zero Byte1 means a key combined with modifiers.
                    if (KeyID == 0xFB)
                    {
                        // Byte1 holds the combined modifier bits, so clearing Byte2's bits
                        // isolates the first modifier; for example Byte1 0x03 and Byte2 0x01 give
                        // Special1 0x02 and Special2 0x01. Both zero leaves the name empty.
                        Byte1 = (byte)(Byte1 & (~Byte2));
                        Special1 = Byte1;
                        Special2 = Byte2;
                        if (Special1 != 0x00 && Special2 == 0x00)
                            temp = ConvertKey.SettingSpecial(Special1);
                        else if (Special1 == 0x00 && Special2 != 0x00)
                            temp = ConvertKey.SettingSpecial(Special2);
                        else if (Special1 != 0x00 && Special2 != 0x00)
                            temp = ConvertKey.SettingSpecial(Special1) + "+" + ConvertKey.SettingSpecial(Special2);
                        // Byte1 ends as Byte1 OR Byte2, so bits of Byte2 not already in Byte1 are
                        // added: 0x02 with Byte2 0x01 becomes 0x03.
                        Byte1 = (byte)(Byte1 | Byte2);
                    }
                    else if (Byte1 == 00)
                    {
                        Noraml = KeyID;
                        // The name comes from the first row of MainWindow.MyKeyData, column CODE_
                        // plus the two-digit uppercase hex of ConvertKey.Dekey(Noraml); a result
                        // of 0x41 reads column CODE_41, and a column that does not exist makes the
                        // DataRow indexer throw.
                        temp = MainWindow.MyKeyData.Rows[0]["CODE_" + ConvertKey.Dekey(Noraml).ToString("X2")].ToString();
                    }
                    else if (Byte1 != 00)
                    {
                        Noraml = KeyID;
                        Byte1 = (byte)(Byte1 & (~Byte2));//抽出Byte的特殊键值，因为之前已经value1经过组合了。所以在这里重新检查出来再转一次，变回单特殊值
                        Special1 = Byte1;
                        Special2 = Byte2;
                        if (Special2 == 0x00)
                        {
                            // The key part is the WPF Key that KeyInterop gives for the
                            // virtual-key code from ConvertKey.Dekey, followed by one or two
                            // modifier names joined by +.
                            temp = KeyInterop.KeyFromVirtualKey(ConvertKey.Dekey(Noraml)) + "+" + ConvertKey.SettingSpecial(Special1);
                        }
                        else
                        {
                            temp = KeyInterop.KeyFromVirtualKey(ConvertKey.Dekey(Noraml)) + "+" + ConvertKey.SettingSpecial(Special1) + "+" + ConvertKey.SettingSpecial(Special2);
                        }
                        Byte1 = (byte)(Byte1 | Byte2);
                    }
                    break;
            }
            return temp;
        }
		#endregion

		#region 函数集合
		/// <summary>
		/// 保存特殊按键的byte
		/// </summary>
		/// <param name="KeyID"></param>
		/// <returns></returns>
		public byte[] SpecialID(int KeyID)
        {
            // Returns a new four-byte array on each call; only the bytes the command needs are
            // copied and the rest stay zero. It reads _KeyType, so in the KeyID setter it must run
            // after the type is assigned.
            byte[] ad = new byte[4];
            switch (KeyID)
            {
                case 0xd9:
                    ad[0] = Byte1;
                    break;
                case 0xfd://宏命令读取
                    ad[0] = Byte1;
                    break;
                case 0xfe:
                    ad[0] = Byte1;
                    break;
                case 0xff:
                    ad[0] = Byte1;
                    break;
                default:
                    // Keyboard commands carry their modifiers in Byte1 and Byte2, so both are
                    // kept.
                    if (_KeyType == KeyType.键盘命令)
                    {
                        ad[0] = Byte1;
                        ad[1] = Byte2;
                    }
                    break;
            }
            return ad;
        }
        #endregion

        #region INotify接口的实现 属性变更通知
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Only KeyName calls this; with no subscribers it does nothing.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
		#endregion
	}
}
