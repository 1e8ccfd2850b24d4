/*
 * Mirrors the driver's install-folder data (profiles, language, update and help files) into
 * per-user folders under ApplicationData. It also reads the UI string list for the language stored
 * in the registry, writes and reads macros as XML, loads a lookup table into a DataTable, and maps
 * a key byte to a KeySetting.KeyType category. InitFileDir should run before GetLanguageList,
 * because it sets the static m_sLanFolderDir and m_sXmlFolderDir and points KBSQLManage.KBSqlPath
 * at the profile database. Export and import share one XML layout, and import gives the macro a
 * free ID through AddMacroID.
 */
using G95Driver.MainTab;
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml;
using System.Data;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Windows.Controls;
namespace G95Driver.Cmd
{
    public class MyXml
    {
        //线上配置文件存放路径
        public string DataProfileFileDir = Application.StartupPath + @"\DataFile\Profile\";
        //配置文件存放路径
        public string UserProfileFileDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\AlvovoG95Driver\Profile\";
        //线上数据库存放路径
        public string DataBaseFileDir = Application.StartupPath + @"\DataFile\XMLFile\DataBase.xml";
        //数据库存放路径
        public string UserDataBaseFileDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\AlvovoG95Driver\XMLFile\DataBase.xml";
        //线上语言文件存放路径
        public string LanFolderDir = Application.StartupPath + @"\DataFile\LanguageFile";
        //语言文件存放路径
        public string UserLanFolderDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\AlvovoG95Driver\LanguageFile";
        //线上更新文件存放路径
        public string UpdateFolderDir = Application.StartupPath + @"\UpdateFile";
        //更新文件存放路径
        public string UserUpdateFolderDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\AlvovoG95Driver\UpdateFile";
        //线上帮助文档文件夹
        public string HelpFileFolderDir = Application.StartupPath + @"\HelpFile";
        //帮助文档文件夹
        public string UserHelpFileFolderDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\AlvovoG95Driver\HelpFile";


        /// <summary>
        /// These static paths are shared by every instance. InitFileDir sets m_sXmlFolderDir and
        /// m_sLanFolderDir to the per-user folders, and GetLanguageList reads m_sLanFolderDir.
        /// </summary>
        public static string m_sXmlFolderDir;
        public static string m_sLanFolderDir;
        public static string m_sDataBaseFileDir;
        public static string m_sUpdateFolderDir;

        /// <summary>
        /// CurrentLan is overwritten with the registry value on each GetLanguageList call.
        /// liCurrentLan is the single list that the same call clears and refills, so a reference
        /// handed out earlier sees the new contents.
        /// </summary>
        public static string CurrentLan = "Chinese";
        public static List<string> liCurrentLan = new List<string>();

        //初始化文件夹目录
        public void InitFileDir()
        {
            // The builders only wrap the install paths; ToString returns the same strings for use
            // as CopyFolder sources.
            StringBuilder sbDataProfileFileDir = new StringBuilder(DataProfileFileDir);
            StringBuilder sbLanFolderDir = new StringBuilder(LanFolderDir);
            StringBuilder sbUpdateFolderDir = new StringBuilder(UpdateFolderDir);
            StringBuilder sbHelpFileFolderDir = new StringBuilder(HelpFileFolderDir);

            // All per-user setup happens only when the OS major version is 6 or higher. Otherwise
            // nothing is created and the static paths keep whatever values they already had.
            if (StIsHighSystemVersion())
            {
                string UserProfile = UserProfileFileDir;
                // The profile, update and help folders are copied only when the per-user folder is
                // missing. Files the user changed there therefore survive later starts, but once
                // the folder exists, newer install files never reach it.
                if (!Directory.Exists(UserProfile))
                {
                    Directory.CreateDirectory(UserProfile);
                    CopyFolder(sbDataProfileFileDir.ToString(), UserProfile);
                }
                string UserLan = UserLanFolderDir;
                // Both branches create and copy, so the language files are refreshed from the
                // install folder on every call. CreateDirectory does nothing on an existing
                // folder, and CopyFolder overwrites files with the same name.
                if (!Directory.Exists(UserLan))
                {
                    Directory.CreateDirectory(UserLan);
                    CopyFolder(sbLanFolderDir.ToString(), UserLan);
                }
                else
                {
                    Directory.CreateDirectory(UserLan);
                    CopyFolder(sbLanFolderDir.ToString(), UserLan);
                }
                string UserUpdate = UserUpdateFolderDir;
                if (!Directory.Exists(UserUpdate))
                {
                    Directory.CreateDirectory(UserUpdate);
                    CopyFolder(sbUpdateFolderDir.ToString(), UserUpdate);
                }
                string UserHelpFile = UserHelpFileFolderDir;
                if (!Directory.Exists(UserHelpFile))
                {
                    Directory.CreateDirectory(UserHelpFile);
                    CopyFolder(sbHelpFileFolderDir.ToString(), UserHelpFile);
                }
                // UserProfileFileDir ends with a backslash, so appending Profile.db puts the
                // database directly inside the copied per-user profile folder.
                m_sXmlFolderDir = UserProfileFileDir;
                m_sLanFolderDir = UserLanFolderDir;
                KBSQLManage.KBSqlPath = m_sXmlFolderDir + "Profile.db";
            }
        }
        //检查操作系统版本
        public bool StIsHighSystemVersion()
        {
            OperatingSystem os = System.Environment.OSVersion;
            // Only the major number counts: for example, 6.1 and 10.0 return true, while 5.1
            // returns false.
            if (os.Version.Major >= 6) return true; else return false;
        }
        /// <summary>
        /// 复制文件夹
        /// </summary>
        /// <param name="sPath">源目录</param>
        /// <param name="dPath">复制目录</param>
        public void CopyFolder(string sPath, string dPath)
        {
            // This copies recursively: the files of sPath are written into dPath with overwrite,
            // then each subfolder is copied into a folder of the same name under dPath. A missing
            // sPath makes GetFiles throw, and the exception reaches the caller.
            if (!Directory.Exists(dPath))
            {
                Directory.CreateDirectory(dPath);
            }
            DirectoryInfo dir = new DirectoryInfo(sPath);
            FileInfo[] file = dir.GetFiles();
            foreach (FileInfo f in file)
            {
                f.CopyTo(dPath + "\\" + f.Name, true);
            }
            DirectoryInfo[] subDir = dir.GetDirectories();
            foreach (DirectoryInfo d in subDir)
            {
                // Each recursive call creates its target folder at its start, so nested trees are
                // built from the top down.
                CopyFolder(d.FullName, dPath + "//" + d.Name);
            }
        }
        //获取当前语言信息
        public List<string> GetLanguageList()
        {
            // The shared list is emptied first, so afterwards it holds only the strings of the
            // language loaded now.
            liCurrentLan.Clear();
            string CurrentFont = string.Empty;
            double CurrentFontSize = 0;
            string strlan = string.Empty;
            string langTableName = string.Empty;
            // For example, a registry value of English gives the file English.xml, and the node
            // looked up below is an element named English.
            CurrentLan = GetRegistryLan();//语言
            langTableName = CurrentLan + @".xml";
            // Only InitFileDir assigns m_sLanFolderDir, and only in its version-6 branch. With it
            // set, the per-user language copy is read; if it is empty, the install copy is read
            // instead.
            if (m_sLanFolderDir.Length > 0)
                strlan = m_sLanFolderDir + "\\" + langTableName;
            else
                strlan = LanFolderDir + "\\" + langTableName;
            switch (CurrentLan)
            {
                case "Chinese":
                    CurrentFontSize = 10;
                    CurrentFont = @"微软雅黑";
                    break;
                case "English":
                    CurrentFontSize = 9;
                    CurrentFont = @"Meiryo UI";
                    break;
                default:
                    break;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(strlan);
            // The // prefix matches the first element with the language name at any depth in the
            // file. If there is no such element, root is null and the loop below throws.
            XmlNode root = xmlDoc.SelectSingleNode("//" + CurrentLan);
            // Each child's InnerText is added in document order, so callers address strings by
            // position. Inserting or reordering entries in the XML shifts every later index.
            foreach (XmlNode xmlNode in root.ChildNodes)
            {
                liCurrentLan.Add(xmlNode.InnerText);
            }
            return liCurrentLan;
        }
        /// <summary>
        /// 读取注册表中的语言
        /// </summary>
        /// <returns></returns>
        public string GetRegistryLan()
        {
            Microsoft.Win32.RegistryKey rk;
            string strlan;
            try
            {
                // HKLM is tried first, and HKCU only when the key is absent there, so a
                // machine-wide setting takes precedence. Both keys are opened writable.
                rk = null; strlan = null;
                rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\G95\G95 Driver\Settings", true);
                if (rk == null)
                {
                    rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\G95\G95 Driver\Settings", true);
                }
                // If neither hive has the key, or the key has no LANGUAGE value, the method
                // returns Chinese, which matches the initial CurrentLan.
                if (rk == null)
                {
                    return "Chinese";
                }
                else
                {
                    if (rk.GetValue("LANGUAGE") != null)
                    {
                        strlan = rk.GetValue("LANGUAGE").ToString();
                        rk.Close();
                        return strlan;
                    }
                    else
                    {
                        rk.Close();
                        return "Chinese";
                    }
                }
            }
            catch (Exception)
            {
                // If opening or reading the machine key throws, for example because write access
                // is refused, only the current-user key is tried here. An exception on this path
                // is not caught and reaches the caller.
                rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\G95\G95 Driver\Settings", true);
                if (rk == null)
                {
                    return "Chinese";
                }
                if (rk.GetValue("LANGUAGE") != null)
                {
                    strlan = rk.GetValue("LANGUAGE").ToString();
                    rk.Close();
                    return strlan;
                }
                else
                {
                    rk.Close();
                    return "Chinese";
                }
            }
        }
        /// <summary>
        /// 输出函数
        /// </summary>
        /// <param name="OutputPath"></param>
        /// <param name="m"></param>
        /// <param name="ListBoxitem"></param>
        /// <param name="RepeateTime"></param>
        public void OutputMacro(String OutputPath, Macro m, System.Windows.Controls.ListBox ListBoxitem, String RepeateTime)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // File.Create creates or truncates the target before anything is written. The document
            // is then built in memory and saved over it.
            System.IO.File.Create(OutputPath).Close();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", ""));
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, "MacroData", "");
            XmlElement Macro = xmlDoc.CreateElement("Macro");
            XmlElement Data = xmlDoc.CreateElement("Data");
            XmlElement Number = xmlDoc.CreateElement("Number");
            XmlElement MacroName = xmlDoc.CreateElement("MacroName");
            XmlElement MacroID = xmlDoc.CreateElement("MacroID");
            XmlElement DelayType = xmlDoc.CreateElement("DelayType");
            XmlElement IsNewMacro = xmlDoc.CreateElement("IsNewMacro");
            XmlElement XmlRepeateTime = xmlDoc.CreateElement("RepeateTime");
            // Booleans are stored as the strings 0 and 1, and InputMacro reads DelayType back as
            // true for anything but 0. Number, MacroID and IsNewMacro are written, but import
            // assigns a new ID and sets IsNewMacro to true regardless.
            Number.InnerText = m.Number.ToString();
            MacroName.InnerText = m.MacroName;
            MacroID.InnerText = m.MacroID.ToString();
            DelayType.InnerText = m.DelayType == false ? "0" : "1";
            IsNewMacro.InnerText = m.IsNewMacro == false ? "0" : "1";
            // RepeateTime arrives from the caller as text; it must parse with Convert.ToInt32 for
            // the file to import again.
            XmlRepeateTime.InnerText = RepeateTime;
            Macro.AppendChild(Number);
            Macro.AppendChild(MacroName);
            Macro.AppendChild(MacroID);
            Macro.AppendChild(DelayType);
            Macro.AppendChild(IsNewMacro);
            Macro.AppendChild(XmlRepeateTime);
            // The foreach casts every ListBox item to LayerItem, so each one must be of that type.
            // Layers are written in ListBox order.
            foreach (LayerItem item in ListBoxitem.Items)
            {
                XmlElement LayerItem = xmlDoc.CreateElement("LayerItem");
                XmlElement ID = xmlDoc.CreateElement("ID");
                XmlElement KeyValue = xmlDoc.CreateElement("KeyValue");
                XmlElement Content = xmlDoc.CreateElement("Content");
                XmlElement Delay = xmlDoc.CreateElement("Delay");
                XmlElement EventType = xmlDoc.CreateElement("EventType");
                XmlElement Point = xmlDoc.CreateElement("Point");
                ID.InnerText = item.Num.ToString();
                KeyValue.InnerText = item.KeyValue.ToString();
                Content.InnerText = item.MyContent;
                Delay.InnerText = item.Delay.ToString();
                EventType.InnerText = item.EventType.ToString();
                // The point is stored as X,Y, so PointX 120 and PointY 45 give 120,45, which
                // InputMacro splits on the comma.
                Point.InnerText = item.PointX + "," + item.PointY;
                LayerItem.AppendChild(ID);
                LayerItem.AppendChild(KeyValue);
                LayerItem.AppendChild(Content);
                LayerItem.AppendChild(Delay);
                LayerItem.AppendChild(EventType);
                LayerItem.AppendChild(Point);
                Data.AppendChild(LayerItem);
            }
            node.AppendChild(Macro);
            node.AppendChild(Data);
            // MacroData becomes the root element after the declaration, holding the Macro header
            // followed by the Data list.
            xmlDoc.AppendChild(node);
            xmlDoc.Save(OutputPath);
            OutBuffClass.ShowMsg("已导出选中宏命令。");
        }
        /// <summary>
        /// 导入函数
        /// </summary>
        /// <param name="InputPath"></param>
        /// <param name="MacroMain"></param>
        /// <returns></returns>
        public bool InputMacro(String InputPath, MacroMain MacroMain)
        {
            try
            {
                // Success becomes true only when a Data element exists. An empty Data still counts
                // and imports a macro with no layers.
                bool Success = false;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(InputPath);
                XmlNode node = xmlDoc.SelectSingleNode("//Macro");
                XmlNode data = xmlDoc.SelectSingleNode("//Data");
                // The current layers are cleared before parsing. On a parse error, false is
                // returned and the list holds only the layers read up to that point.
                MacroMain.MacroLayers.Clear();
                // A missing Macro element or RepeateTime child, or text that Convert.ToInt32
                // rejects, throws here, and the catch returns false.
                int Time = Convert.ToInt32(node.SelectSingleNode("RepeateTime").InnerText);
                if (data != null)
                {
                    // Each child of Data is read as one LayerItem. A missing child element throws
                    // NullReferenceException. A KeyValue outside 0-255, or an EventType, ID or
                    // Delay outside the Int16 range, throws OverflowException. Both end in false.
                    foreach (XmlNode xn in data)
                    {
                        ObservableCollection<LayerItem> MacroLayers = MacroMain.MacroLayers;
                        LayerItem layer = new LayerItem();
                        layer.EventType = Convert.ToInt16(xn.SelectSingleNode("EventType").InnerText);
                        layer.KeyValue = Convert.ToByte(xn.SelectSingleNode("KeyValue").InnerText);
                        layer.MyContent = xn.SelectSingleNode("Content").InnerText;
                        layer.Num = Convert.ToInt16(xn.SelectSingleNode("ID").InnerText);
                        // For example, the text 120,45 splits into 120 and 45. Text without a
                        // comma has no element at index 1 and throws.
                        layer.PointX = Convert.ToInt32((xn.SelectSingleNode("Point").InnerText).Split(',')[0]);
                        layer.PointY = Convert.ToInt32((xn.SelectSingleNode("Point").InnerText).Split(',')[1]);
                        layer.Delay = Convert.ToInt16(xn.SelectSingleNode("Delay").InnerText);
                        MacroLayers.Add(layer);
                    }
                    Success = true;
                }
                // The macro itself is registered only when both sections were found. Its ID comes
                // from AddMacroID rather than from the file, and its name passes through
                // MacroMain.CopyMacroName.
                if (node != null && data != null)
                {
                    MacroMain.ImportMacro(new Macro()
                    {
                        MacroID = AddMacroID(),
                        MacroName = MacroMain.CopyMacroName(node.SelectSingleNode("MacroName").InnerText),
                        DelayType = node.SelectSingleNode("DelayType").InnerText != "0",
                        IsNewMacro = true,
                        RepeateTime = Time
                    });
                }
                return Success;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        ///获取宏编号的函数
        /// </summary>
        /// <returns></returns>
        public int AddMacroID()
        {
            // This scan reads the shared MacroMain.MacroNamesList and makes at most 100 passes
            // over it.
            int CanUseID = 1;
            bool IDState = true;
            // This returns the smallest ID from 1 to 100 not used in MacroNamesList. For example,
            // IDs {1,2,4} give 3. When all 100 are taken, no match is found and 1 is returned.
            for (int i = 1; i <= 100; i++)
            {
                IDState = true;
                foreach (Macro Mitem in MacroMain.MacroNamesList)
                {
                    if (i == Mitem.MacroID)
                    {
                        IDState = false;
                        break;
                    }
                }
                if (IDState)
                {
                    CanUseID = i;
                    break;
                }
            }
            return CanUseID;
        }
        /// <summary>
        /// 将数据库中的XML文件转换成Datatable
        /// </summary>
        /// <returns>返回Datatable</returns>
        public System.Data.DataTable ConvertXMLToDataSet()
        {
            // Reads table.xml from the install folder's LanguageFile directory, not the per-user
            // copy, and lets DataSet.ReadXml infer the schema before returning the first table. A
            // missing file, malformed XML or a file that yields no tables ends in the catch and
            // returns null.
            StringReader stream = null;
            XmlTextReader reader = null;
            string xmlFilePath = Application.StartupPath + @"\DataFile\LanguageFile\table.xml";
            try
            {
                DataSet dataSet = new DataSet();
                stream = new StringReader(File.ReadAllText(xmlFilePath));
                reader = new XmlTextReader(stream);
                dataSet.ReadXml(reader);
                return dataSet.Tables[0];
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                // The finally runs on both the return path and the catch path, closing the reader
                // either way.
                if (reader != null)
                    reader.Close();
            }
        }

        /// <summary>
        /// 将数据库中的XML文件转换成Datatable
        /// </summary>
        public void ConvertXMLToDataSet(ref DataTable Dt)
        {
            // This overload does the same read but hands the table back through Dt. On any
            // failure, Dt keeps the value the caller passed in.
            StringReader stream = null;
            XmlTextReader reader = null;
            string xmlFilePath = Application.StartupPath + @"\DataFile\LanguageFile\table.xml";
            try
            {
                DataSet dataSet = new DataSet();
                stream = new StringReader(File.ReadAllText(xmlFilePath));
                reader = new XmlTextReader(stream);
                dataSet.ReadXml(reader);
                Dt = dataSet.Tables[0];
            }
            catch (Exception)
            {
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }

        /// <summary>
        /// 筛选按键类型
        /// </summary>
        /// <param name="KeyID">传入的键值</param>
        /// <returns>按键类型</returns>
        public static KeySetting.KeyType SelectKeyType(byte KeyID)
        {
            // keyType starts as 鼠标功能, and only 0xbc keeps that initial value without assigning its
            // own. Any byte not listed falls to default and becomes 键盘命令. For example, 0x41 gives
            // 键盘命令, 0xbc gives 鼠标功能 and 0xfe gives 一键宏命令.
            KeySetting.KeyType keyType = KeySetting.KeyType.鼠标功能;
            switch (KeyID)
            {
                //键盘命令
                case 0x00:
                    keyType = KeySetting.KeyType.键盘命令;
                    break;
                //媒体命令
                case 0xb0:
                    keyType = KeySetting.KeyType.媒体命令;
                    break;
                case 0xb1:
                    keyType = KeySetting.KeyType.媒体命令;
                    break;
                case 0xb2:
                    keyType = KeySetting.KeyType.媒体命令;
                    break;
                case 0xb3:
                    keyType = KeySetting.KeyType.媒体命令;
                    break;
                case 0xb4:
                    keyType = KeySetting.KeyType.媒体命令;
                    break;
                case 0xb5:
                    keyType = KeySetting.KeyType.媒体命令;
                    break;
                case 0xb6:
                    keyType = KeySetting.KeyType.媒体命令;
                    break;
                //电脑功能
                case 0xb7:
                    keyType = KeySetting.KeyType.电脑功能;
                    break;
                case 0xb8:
                    keyType = KeySetting.KeyType.电脑功能;
                    break;
                case 0xb9:
                    keyType = KeySetting.KeyType.电脑功能;
                    break;
                case 0xba:
                    keyType = KeySetting.KeyType.电脑功能;
                    break;
                case 0xbb:
                    keyType = KeySetting.KeyType.电脑功能;
                    break;
                case 0xbd:
                    keyType = KeySetting.KeyType.电脑功能;
                    break;
                case 0xbe:
                    keyType = KeySetting.KeyType.电脑功能;
                    break;
                case 0xbf:
                    keyType = KeySetting.KeyType.电脑功能;
                    break;
                // 0xc0 through 0xc5 map to 媒体命令, even though they follow the 电脑功能 group.
                case 0xc0:
                    keyType = KeySetting.KeyType.媒体命令;
                    break;
                case 0xc1:
                    keyType = KeySetting.KeyType.媒体命令;
                    break;
                case 0xc2:
                    keyType = KeySetting.KeyType.媒体命令;
                    break;
                case 0xc3:
                    keyType = KeySetting.KeyType.媒体命令;
                    break;
                case 0xc4:
                    keyType = KeySetting.KeyType.媒体命令;
                    break;
                case 0xc5:
                    keyType = KeySetting.KeyType.媒体命令;
                    break;
                //快捷键
                case 0xc9:
                    // 0xc9 and 0xca also map to 媒体命令.
                    keyType = KeySetting.KeyType.媒体命令;
                    break;
                case 0xca:
                    keyType = KeySetting.KeyType.媒体命令;
                    break;
                //鼠标功能
                case 0xd0:
                    keyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 0xd1:
                    keyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 0xd2:
                    keyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 0xd3:
                    keyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 0xd4:
                    keyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 0xd5:
                    keyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 0xd6:
                    keyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 0xd7:
                    keyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 0xd8:
                    keyType = KeySetting.KeyType.鼠标功能;
                    break;
                //超级拷贝
                case 0xd9:
                    // 0xd9 maps to 热键功能, although it sits among the 鼠标功能 cases.
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xda:
                    keyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 0xdb:
                    keyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 0xdc:
                    keyType = KeySetting.KeyType.鼠标功能;
                    break;
                //宏命令
                case 0xfd:
                // 0xfd, 0xfe and 0xff share one body through fall-through case labels.
                case 0xfe:
                case 0xff:
                    keyType = KeySetting.KeyType.一键宏命令;
                    break;
                //热键功能    
                case 0xe0:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xe1:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xe2:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xe3:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xe4:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xe5:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xe6:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xe7:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xe8:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xe9:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xea:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xeb:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xec:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xed:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xee:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                case 0xef:
                    keyType = KeySetting.KeyType.热键功能;
                    break;
                // 0xbc has an empty body, so it returns the initial 鼠标功能.
                case 0xbc:
                    break;
                default:
                    // Unlisted bytes reach this default and become 键盘命令: 0x01 to 0xaf, 0xc6 to
                    // 0xc8, 0xcb to 0xcf, 0xdd to 0xdf, and 0xf0 to 0xfc.
                    keyType = KeySetting.KeyType.键盘命令;
                    break;
            }
            return keyType;
        }

    }
}
