/*
 * Stores and loads mouse profile data in the SQLite file named by KBSqlPath, using the tables
 * ProfileDB, MacroDB and SwtichDPI. Key lists, light settings, mouse parameters and macro steps
 * become JSON through Newtonsoft.Json. SerializeObjectToData encodes that JSON with
 * Encoding.Default and gzips it into a blob. Readers undo this with DeSerializeDataToString and
 * then DeserializeJsonToObject. Writes go through ParamSaveData, which opens a new connection per
 * call and reports whether any row changed; reads go through QueryTable into a DataTable.
 * LoadUsingProfileEntity fills the shared MainWindow.MainProfileEntity and then calls IsDPINull
 * and IsKeyListNull to put in defaults where the loaded values are empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Newtonsoft.Json;

namespace G95Driver.Cmd
{
    /// <summary>
    /// Every member is static and the class holds no instance state, so callers use it directly
    /// through the type name.
    /// </summary>
    public class KBSQLManage
    {
        /// <summary>
        /// Used as the DataSource of every connection this class builds. It is read again on each
        /// call, so it must be set before the first database call, and changing it sends later
        /// calls to another file.
        /// </summary>
        public static string KBSqlPath;
        /// <summary>
        /// Chooses which statement MacroDataMethod builds. MacroNameData has an empty case, so it
        /// builds no statement.
        /// </summary>
        public enum MacroManageType
        {
            MacroNameData,
            MacroItemData,
            UpMacroNameData,
            UpMacroItemData,
            DelMacro
        }

        /// <summary>
        /// SelectData handles only ProfileSelectAll and ProfileAppSwicth. Any other value leaves
        /// its SQL string empty.
        /// </summary>
        public enum SaveType
        {
            NewProfile,
            DelProflie,
            EditKeyData,
            EditLightData,
            ProfileSelectAll,
            ProfileAppSwicth,
        }


        /// <summary>
        /// Turns the key list and the macro relation bytes into compressed JSON blobs and writes
        /// both columns of the ProfileDB row whether or not the ProfileID matches UsingProfileID.
        /// The row is matched by ProfileID in the WHERE clause.
        /// </summary>
        public static void SaveKeyAndMacro(ObservableCollection<KeyCommon> KeyCommonList, byte[] MacroRelationbyte,string UsingProfileName,int UsingProfileID)
        {
            SQLiteParameter[] parameter = { new SQLiteParameter("@KeyData", DbType.Binary),
                                          new SQLiteParameter("@MacroRelationByte",DbType.Binary),
                                          new SQLiteParameter("@ProfileName", DbType.String),
                                          new SQLiteParameter("@ProfileID", DbType.Int32),
                                };
            byte[] KeyData = SerializeObjectToData(KeyCommonList);
            // Even a plain byte array goes through JSON here. Json.NET writes byte[] as a base64
            // string, and LoadUsingProfileEntity reads it back with
            // DeserializeJsonToObject<byte[]>.
            byte[] macroByteData = SerializeObjectToData(MacroRelationbyte);
            parameter[0].Value = KeyData;
            parameter[1].Value = macroByteData;
            parameter[2].Value = UsingProfileName;
            parameter[3].Value = UsingProfileID;
            string sql = "UPDATE ProfileDB SET KeyData=@KeyData,MacroRelationByte=@MacroRelationByte WHERE  ProfileID =@ProfileID  ";
            ParamSaveData(sql, parameter);
        }

        /// <summary>
        /// Replaces only the MouseParameter blob of the ProfileDB row with this ProfileID. The
        /// other columns of that row stay as they are.
        /// </summary>
        public static void SaveDPIAndRP(MouseParameter _MouseParameter,string UsingProfileName,int UsingProfileID)
        {
            // Debug.WriteLine is conditional on the DEBUG symbol, so this trace only appears in
            // debug builds.
            Debug.WriteLine("DoubleClick:" + _MouseParameter.DoubleClick);
            SQLiteParameter[] parameter = { new SQLiteParameter("@MouseParameter", DbType.Binary),
                                          new SQLiteParameter("@ProfileID", DbType.Int32),

                                };
            byte[] MouseParameterdata = SerializeObjectToData(_MouseParameter);
            parameter[0].Value = MouseParameterdata;
            parameter[1].Value = UsingProfileID;
            string sql = "UPDATE ProfileDB SET MouseParameter=@MouseParameter WHERE  ProfileID =@ProfileID  ";
            ParamSaveData(sql, parameter);
        }

        /// <summary>
        /// Returns null when no ProfileDB row has this ID. Otherwise it decodes the MouseParameter
        /// blob of the first returned row through gunzip, then text, then JSON.
        /// </summary>
        public static MouseParameter FindMouseParameter(int UsingProfileID)
        {
            MouseParameter _MouseParameter = null;
            string sql = "select MouseParameter from ProfileDB where ProfileID='" + UsingProfileID + "'";
            DataTable dt = QueryTable(sql);
            if (dt.Rows.Count > 0)
            {
                byte[] _MouseParameterbyte = (byte[])dt.Rows[0][0];
                string _MouseParameterJson = DeSerializeDataToString(_MouseParameterbyte);
                _MouseParameter = DeserializeJsonToObject<MouseParameter>(_MouseParameterJson);
            }
            return _MouseParameter;
        }

        /// <summary>
        /// Reads the KeyData blob of the rows that match both the ID and the name. If several rows
        /// match, each is decoded in turn and the last one is returned. If none match, the empty
        /// collection created at the start is returned.
        /// </summary>
        public static ObservableCollection<KeyCommon> ReadTesting(string ProfileName, int ProfileID)
        {
            ObservableCollection<KeyCommon> listKeyCommon = new ObservableCollection<KeyCommon>();
            string sql = "select * from ProfileDB where ProfileID='" + ProfileID + "' and ProfileName=@ProfileName";
            DataTable dt = QueryTable(sql, new SQLiteParameter("@ProfileName", ProfileName));
            foreach (DataRow dr in dt.Rows)
            {
                byte[] _Key = (byte[])dr["KeyData"];
                string _KeyJson = DeSerializeDataToString(_Key);
                listKeyCommon = DeserializeJsonToObject<ObservableCollection<KeyCommon>>(_KeyJson);
            }
            return listKeyCommon;
        }


        /// <summary>
        /// Builds one statement for the chosen MacroType and runs it through ParamSaveData. It
        /// returns 1 when at least one row changed and 0 otherwise. An exception while building the
        /// statement, for example when NewMacro.MacroItemData is null in the item cases, is caught,
        /// so the method also returns 0 then.
        /// </summary>
        public static int MacroDataMethod(Macro NewMacro, MacroManageType MacroType, int ProfileID)
        {
            int result = 0;
            SQLiteParameter[] parameters = null;
            string sql = string.Empty;
            try
            {
                switch (MacroType)
                {
                    // Renames a macro. The row is matched by both ProfileID and MacroID, so a
                    // macro ID can repeat across profiles.
                    case MacroManageType.UpMacroNameData:
                        {
                            parameters = new SQLiteParameter[]{new SQLiteParameter("@ProfileID",DbType.String),
                                                   new SQLiteParameter("@MacroID",DbType.Int32),
                                                   new SQLiteParameter("@MacroName",DbType.String)

                                };
                            sql = "Update MacroDB set MacroName=@MacroName where ProfileID=@ProfileID and MacroID=@MacroID";
                            parameters[0].Value = ProfileID;
                            parameters[1].Value = NewMacro.MacroID;
                            parameters[2].Value = NewMacro.MacroName;
                        }
                        break;
                    // Only MacroLayers is copied into a fresh MacroDatas before serializing, so no
                    // other property of MacroItemData reaches the blob. The WHERE clause also
                    // requires MacroName. If the name passed in differs from the stored one, no
                    // row updates and the method returns 0.
                    case MacroManageType.UpMacroItemData:
                        {
                            MacroDatas wf = new MacroDatas();
                            wf.MacroLayers = NewMacro.MacroItemData.MacroLayers;
                            byte[] MacroData = SerializeObjectToData(wf);
                            parameters = new SQLiteParameter[]{new SQLiteParameter("@ProfileID",DbType.Int32),
                                                   new SQLiteParameter("@MacroID",DbType.Int32),
                                                   new SQLiteParameter("@MacroName",DbType.String),
                                                   new SQLiteParameter("@MacroData",DbType.Binary),
                                                   new SQLiteParameter("@RepeateTime",DbType.Int32)

                                    };
                            parameters[0].Value = ProfileID;
                            parameters[1].Value = NewMacro.MacroID;
                            parameters[2].Value = NewMacro.MacroName;
                            parameters[3].Value = MacroData;
                            parameters[4].Value = NewMacro.RepeateTime;
                            sql = "Update MacroDB set MacroData=@MacroData,RepeateTime=@RepeateTime  where ProfileID=@ProfileID and MacroID=@MacroID and MacroName=@MacroName";

                        }

                        break;
                    case MacroManageType.MacroNameData:
                        break;
                    // Inserts a new MacroDB row with positional VALUES. The table's columns must
                    // therefore be in the order ProfileID, MacroID, MacroName, MacroData,
                    // RepeateTime.
                    case MacroManageType.MacroItemData:
                        {
                            MacroDatas wf = new MacroDatas();
                            wf.MacroLayers = NewMacro.MacroItemData.MacroLayers;
                            byte[] MacroData = SerializeObjectToData(wf);
                            parameters = new SQLiteParameter[]{new SQLiteParameter("@ProfileID",DbType.Int32),
                                                   new SQLiteParameter("@MacroID",DbType.Int32),
                                                   new SQLiteParameter("@MacroName",DbType.String),
                                                   new SQLiteParameter("@MacroData",DbType.Binary),
                                                   new SQLiteParameter("@RepeateTime",DbType.Int32)

                                    };
                            parameters[0].Value = ProfileID;
                            parameters[1].Value = NewMacro.MacroID;
                            parameters[2].Value = NewMacro.MacroName;
                            parameters[3].Value = MacroData;
                            parameters[4].Value = NewMacro.RepeateTime;
                            sql = "insert into MacroDB values(@ProfileID,@MacroID,@MacroName,@MacroData,@RepeateTime)";
                        }
                        break;
                    // Removes one macro, matched by MacroID within the given ProfileID.
                    case MacroManageType.DelMacro:
                        {
                            parameters = new SQLiteParameter[]{new SQLiteParameter("@MacroID",DbType.Int32),
                                                   new SQLiteParameter("@ProfileID",DbType.String)
                                     };
                            sql = "Delete from MacroDB where MacroID=@MacroID and ProfileID=@ProfileID";
                            parameters[0].Value = NewMacro.MacroID;
                            parameters[1].Value = ProfileID;
                        }
                        break;
                    default:
                        break;

                }
                // In the MacroNameData and default cases, sql is still empty and parameters is
                // null at this point.
                result = ParamSaveData(sql, parameters) ? 1 : 0;
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Makes one Macro for each MacroDB row of the profile, in the order the query returns
        /// them. MacroID and RepeateTime go through Convert.ToInt16, so a stored value outside
        /// -32768..32767 throws OverflowException, which is not caught here. An empty result gives
        /// an empty collection.
        /// </summary>
        public static ObservableCollection<Macro> ReadAllMacroInUsingProfile(int ProfileID)
        {
            ObservableCollection<Macro> ListMac = new ObservableCollection<Macro>();
            string sql = "select * from MacroDB where ProfileID=" + ProfileID;
            DataTable dt = QueryTable(sql);
            foreach (DataRow dr in dt.Rows)
            {
                byte[] _MacroDatas = (byte[])dr["MacroData"];
                string _MacroJson = DeSerializeDataToString(_MacroDatas);
                Macro NewMacro = new Macro();
                MacroDatas _Mac = DeserializeJsonToObject<MacroDatas>(_MacroJson);
                NewMacro.MacroID = Convert.ToInt16(dr["MacroID"]);
                NewMacro.RepeateTime = Convert.ToInt16(dr["RepeateTime"]);
                NewMacro.MacroName = dr["MacroName"].ToString();
                NewMacro.MacroItemData = _Mac;
                ListMac.Add(NewMacro);
            }
            return ListMac;
        }

        /// <summary>
        /// Returns the DataTable for the query that Save selects. ProfileSelectAll lists ProfileDB
        /// rows whose ProfileID is above 0. ProfileAppSwicth reads from a table named Profile, not
        /// ProfileDB. Any other SaveType passes an empty SQL string to QueryTable.
        /// </summary>
        public static DataTable SelectData(DriverEntity MyDirEntity, SaveType Save, string profileName)
        {
            string sql = string.Empty;
            switch (Save)
            {
                case SaveType.ProfileSelectAll:
                    sql = @"select Number,ProfileName,ProfileID,IsUsing,IsChooseLink,LinkName,PID,Icon,DeciveName from ProfileDB  where ProfileID>0";
                    break;
                case SaveType.ProfileAppSwicth:
                    sql=@"select Number,ProfileName,IsChooseLink,LinkName,PID from Profile";
                    break;
                default:
                    break;
            }
            DataTable dt = QueryTable(sql);
            return dt;
        }

        /// <summary>
        /// Renames a profile only when both the old name and the ID match. The transaction commits
        /// when at least one row changed and rolls back otherwise. The return value is the
        /// changed-row count, so 0 means nothing matched.
        /// </summary>
        public static int UpdateProfileName(int ProfileID, string NewProfileName, string oldProfileName)
        {
            int IsUpdate = 0;
            SQLiteConnectionStringBuilder connectstr = new SQLiteConnectionStringBuilder();
            connectstr.DataSource = KBSqlPath;
            string sql = "Update ProfileDB set ProfileName=@NewProfileName where ProfileName=@OldProfileName and ProfileID=" + ProfileID;
            using (SQLiteConnection TheConnection = new SQLiteConnection(connectstr.ConnectionString))
            {
                TheConnection.Open();
                using (SQLiteTransaction trans = TheConnection.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, TheConnection))
                    {
                        command.Parameters.AddWithValue("@NewProfileName", NewProfileName);
                        command.Parameters.AddWithValue("@OldProfileName", oldProfileName);
                        IsUpdate = command.ExecuteNonQuery();
                        if (IsUpdate > 0) trans.Commit(); else trans.Rollback();
                    }
                }
            }
            return IsUpdate;
        }

        /// <summary>
        /// Inserts a complete 14-column ProfileDB row from the entity's key list, light data, macro
        /// relation bytes and mouse parameters, each stored as a compressed JSON blob. IsUsing
        /// starts false. The link, PID, image and icon parameters are given null. Returns
        /// ParamSaveData's result: true only when the insert added a row.
        /// </summary>
        public static bool InsertProfile(MouseProfileEntity MyDirEntity, string ProfileName, int Number)
        {
            SQLiteParameter[] parameters = { new SQLiteParameter("@ProfileName", DbType.String),
                                            new SQLiteParameter("@Number", DbType.Int16),
                                            new SQLiteParameter("@ProfileID", DbType.Int16),
                                            new SQLiteParameter("@KeyData", DbType.Binary),
                                            new SQLiteParameter("@LightData", DbType.Binary),
                                            new SQLiteParameter("@MouseParameter", DbType.Binary),
                                            new SQLiteParameter("@MacroRelationByte", DbType.Binary),
                                            new SQLiteParameter("@IsUsing",DbType.Boolean),
                                            new SQLiteParameter("@IsChooseLink",DbType.Boolean),
                                            new SQLiteParameter("@linkName",DbType.String),
                                            new SQLiteParameter("@PID",DbType.Int32),
                                            new SQLiteParameter("@APPImage",DbType.Binary),
                                            new SQLiteParameter("@Icon",DbType.Binary),
                                            new SQLiteParameter("@DeciveName",DbType.String)
                                         };
            byte[] KeyData = SerializeObjectToData(MyDirEntity.Key_List);
            byte[] Light = SerializeObjectToData(MyDirEntity.Lightentity);
            byte[] MacrobyteData = SerializeObjectToData(MyDirEntity.MacroRelationByte);
            byte[] MouseParbyte = SerializeObjectToData(MyDirEntity.MouseParameterEntity);
            parameters[0].Value = ProfileName;
            parameters[1].Value = Number;
            // Number is written to both Number and ProfileID, so a profile's ID equals its number;
            // for example, Number 3 gives ProfileID 3. Other methods look rows up by that ID.
            parameters[2].Value = Number;
            parameters[3].Value = KeyData;
            parameters[4].Value = Light;
            parameters[5].Value = MouseParbyte;
            parameters[6].Value = MacrobyteData;
            parameters[7].Value = false;
            parameters[8].Value = null;
            parameters[9].Value = null;
            parameters[10].Value = null;
            parameters[11].Value = null;
            parameters[12].Value = null;
            parameters[13].Value = MyDirEntity.DeciveName;
            // The VALUES list is positional, so the parameters must follow the table's column
            // order exactly.
            string sql = "INSERT INTO ProfileDB  VALUES(@ProfileName,@Number,@ProfileID,@KeyData,@LightData,@MouseParameter,@MacroRelationByte,@IsUsing,@IsChooseLink,@linkName,@PID,@APPImage,@Icon,@DeciveName)";
            return ParamSaveData(sql, parameters);
        }

        /// <summary>
        /// Looks up macros by name within the profile whose name is ProfileName. If no profile has
        /// that name, the subquery yields NULL, the ProfileID comparison is not true, and the list
        /// comes back empty.
        /// </summary>
        public static List<Macro> SelectMacro(string ProfileName, string Name)
        {
            List<Macro> MacroList = new List<Macro>();
            // MacroDB keeps the profile's ID, so the name is looked up in ProfileDB.
            string sql = "select * from MacroDB where MacroName=@MacroName and ProfileID=(select ProfileID from ProfileDB where ProfileName=@ProfileName)";
            DataTable dt = QueryTable(sql, new SQLiteParameter("@MacroName", Name), new SQLiteParameter("@ProfileName", ProfileName));
            foreach (DataRow dr in dt.Rows)
            {
                byte[] _MacroDatas = (byte[])dr["MacroData"];
                string _MacroJson = DeSerializeDataToString(_MacroDatas);
                Macro NewMacro = new Macro();
                MacroDatas _Mac = DeserializeJsonToObject<MacroDatas>(_MacroJson);
                NewMacro.MacroID = Convert.ToInt16(dr["MacroID"]);
                NewMacro.MacroName = dt.Rows[0]["MacroName"].ToString();
                NewMacro.RepeateTime =Convert.ToInt16(dr["RepeateTime"]);
                NewMacro.MacroItemData = _Mac;
                MacroList.Add(NewMacro);
            }
            return MacroList;
        }

        /// <summary>
        /// Decodes each MacroDB row of the profile in the same way as ReadAllMacroInUsingProfile
        /// and returns them in query order.
        /// </summary>
        public static ObservableCollection<Macro> LoadAllMacroInProfile(int ProfileID)
        {
            ObservableCollection<Macro> MacroList = new ObservableCollection<Macro>();
            string sql = "select * from MacroDB where ProfileID='" + ProfileID + "'";
            DataTable dt = QueryTable(sql);
            foreach (DataRow dr in dt.Rows)
            {
                byte[] _MacroDatas = (byte[])dr["MacroData"];
                string _MacroJson = DeSerializeDataToString(_MacroDatas);
                Macro NewMacro = new Macro();
                MacroDatas _Mac = DeserializeJsonToObject<MacroDatas>(_MacroJson);
                NewMacro.MacroID = Convert.ToInt16(dr["MacroID"]);
                NewMacro.MacroName = dr["MacroName"].ToString();
                NewMacro.RepeateTime = Convert.ToInt16(dr["RepeateTime"]);
                NewMacro.MacroItemData = _Mac;
                MacroList.Add(NewMacro);
            }
            return MacroList;
        }


        /// <summary>
        /// Returns the first column of the first SwtichDPI row. If the table is empty, indexing
        /// Rows[0] throws IndexOutOfRangeException.
        /// </summary>
        public static int ReaderSwitchDPISetting()
        {
            string sql = "select * from SwtichDPI";
            DataTable dt = QueryTable(sql);
            return Convert.ToInt16(dt.Rows[0][0]);
        }


        /// <summary>
        /// Writes MainWindow.DPISwitchSetting into every row of SwtichDPI. The statement has no
        /// WHERE.
        /// </summary>
        public static void SaveSwitchDPISetting()
        {
            SQLiteConnectionStringBuilder connectstr = new SQLiteConnectionStringBuilder();
            connectstr.DataSource = KBSqlPath;
            string sql = @"UPDATE SwtichDPI SET  Swticth=" + MainWindow.DPISwitchSetting;
            using (SQLiteConnection conn = new SQLiteConnection(connectstr.ConnectionString))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                {
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Reads the first ProfileDB row for the ID into MainWindow.MainProfileEntity; if no row
        /// matches, Rows[0] throws. In order, it loads the macro relation bytes, then the light
        /// data, then the mouse parameters. Key_List is replaced from the stored JSON only after
        /// those, and IsDPINull and IsKeyListNull then check the loaded values.
        /// </summary>
        public static void LoadUsingProfileEntity(int UsingProfileID)
        {
            string sql = "select * from ProfileDB where ProfileID='" + UsingProfileID + "'";
            DataTable dt = QueryTable(sql);
            // The key blob is decoded to text here, but it is turned into objects later, at the
            // Key_List assignment near the end.
            byte[] tKey = (byte[])dt.Rows[0]["KeyData"];
            string tKeyJson = DeSerializeDataToString(tKey);
            if (MainWindow.MainProfileEntity.Key_List.Count == 0)
            {
                // Adds nine entries from FunctionClass.FunctionNameListMouse at indexes 0, 1, 2,
                // 8, 9, 3, 4, 41 and 42, in that order. Each code array is cloned so that editing
                // a key does not change the shared table.
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[0].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[0].Name, FunctionID = 0 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[1].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[1].Name, FunctionID = 1 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[2].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[2].Name, FunctionID = 2 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[8].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[8].Name, FunctionID = 8 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[9].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[9].Name, FunctionID = 9 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[3].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[3].Name, FunctionID = 3 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[4].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[4].Name, FunctionID = 4 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[41].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[41].Name, FunctionID = 41 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[42].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[42].Name, FunctionID = 42 });
            }
            byte[] _tMacroByte = (byte[])dt.Rows[0]["MacroRelationByte"];
            string _tMacroJson = DeSerializeDataToString(_tMacroByte);
            MainWindow.MainProfileEntity.MacroRelationByte = DeserializeJsonToObject<byte[]>(_tMacroJson);

            byte[] _Light = (byte[])dt.Rows[0]["LightData"];
            string _LightJson = DeSerializeDataToString(_Light);
            MainWindow.MainProfileEntity.Lightentity = DeserializeJsonToObject<LightCommon>(_LightJson);
            // Copies the loop, bright and HuXi indexes into LightByte positions 26, 27 and 28, so
            // LightByte must hold at least 29 bytes. In an unchecked context, an index above 255
            // keeps only its low 8 bits.
            MainWindow.MainProfileEntity.Lightentity.LightByte[26] = (byte)MainWindow.MainProfileEntity.Lightentity.ColorLoopIndex;
            MainWindow.MainProfileEntity.Lightentity.LightByte[27] = (byte)MainWindow.MainProfileEntity.Lightentity.ColorBrightIndex;
            MainWindow.MainProfileEntity.Lightentity.LightByte[28] = (byte)MainWindow.MainProfileEntity.Lightentity.ColorHuXiIndex;
            byte[] _MouseParameter = (byte[])dt.Rows[0]["MouseParameter"];
            string _MouseParameterJson = DeSerializeDataToString(_MouseParameter);
            MainWindow.MainProfileEntity.MouseParameterEntity = DeserializeJsonToObject<MouseParameter>(_MouseParameterJson);
            MainWindow.MainProfileEntity.Key_List = DeserializeJsonToObject<ObservableCollection<KeyCommon>>(tKeyJson);
            IsDPINull();
            IsKeyListNull();
        }


        /// <summary>
        /// Decodes only the MouseParameter blob of the first matching row and returns its
        /// DPISwitcth field cast to byte. It throws if no row matches the ID.
        /// </summary>
        public static byte FindSwitchDPI(int UsingProfileID)
        {
            string sql = "select MouseParameter from ProfileDB where ProfileID='" + UsingProfileID + "'";
            DataTable dt = QueryTable(sql);
            byte[] _MouseParameter = (byte[])dt.Rows[0]["MouseParameter"];
            string _MouseParameterJson = DeSerializeDataToString(_MouseParameter);
            MouseParameter _MouParameter = DeserializeJsonToObject<MouseParameter>(_MouseParameterJson);
            return (byte)_MouParameter.DPISwitcth;
        }


        /// <summary>
        /// Acts only when all six DPI slots are zero; it then writes the fixed values 9, 18, 27,
        /// 36, 72 and 135 into slots 1 to 6. If any slot is non-zero, all six are left unchanged.
        /// </summary>
        public static void IsDPINull()
        {
            if (MainWindow.MainProfileEntity.MouseParameterEntity.DPIData1 == 0 &&
                MainWindow.MainProfileEntity.MouseParameterEntity.DPIData2 == 0 &&
                MainWindow.MainProfileEntity.MouseParameterEntity.DPIData3 == 0 &&
                MainWindow.MainProfileEntity.MouseParameterEntity.DPIData4 == 0 &&
                MainWindow.MainProfileEntity.MouseParameterEntity.DPIData5 == 0 &&
                MainWindow.MainProfileEntity.MouseParameterEntity.DPIData6 == 0)
            {
                MainWindow.MainProfileEntity.MouseParameterEntity.DPIData1 = 9;
                MainWindow.MainProfileEntity.MouseParameterEntity.DPIData2 = 18;
                MainWindow.MainProfileEntity.MouseParameterEntity.DPIData3 = 27;
                MainWindow.MainProfileEntity.MouseParameterEntity.DPIData4 = 36;
                MainWindow.MainProfileEntity.MouseParameterEntity.DPIData5 = 72;
                MainWindow.MainProfileEntity.MouseParameterEntity.DPIData6 = 135;
            }
        }
        /// <summary>
        /// Counts the entries of Key_List whose FunctionID is 0. Based on that count, it may
        /// rebuild the list from FunctionClass.FunctionNameListMouse.
        /// </summary>
        public static void IsKeyListNull()
        {
            bool IsNew = false;
            int zeroCount = 0;
            for (int i = 0; i < MainWindow.MainProfileEntity.Key_List.Count; i++)
            {
                if (MainWindow.MainProfileEntity.Key_List[i].FunctionID == 0)
                {
                    zeroCount++;
                }
            }
            // The list is reset to defaults when every entry but one has FunctionID 0. For
            // example, with 9 keys of which 8 are 0, it is reset. If all 9 are 0 (zeroCount
            // equals Count), it is not. An empty list gives Count - 1 = -1, so it is never reset.
            if (zeroCount == MainWindow.MainProfileEntity.Key_List.Count - 1) 
            {
                IsNew = true;
            }
            if (IsNew)
            {
                // Clears the list and refills it with the same nine defaults, in the same order,
                // that LoadUsingProfileEntity adds to an empty list.
                MainWindow.MainProfileEntity.Key_List.Clear();
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[0].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[0].Name, FunctionID = 0 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[1].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[1].Name, FunctionID = 1 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[2].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[2].Name, FunctionID = 2 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[8].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[8].Name, FunctionID = 8 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[9].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[9].Name, FunctionID = 9 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[3].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[3].Name, FunctionID = 3 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[4].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[4].Name, FunctionID = 4 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[41].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[41].Name, FunctionID = 41 });
                MainWindow.MainProfileEntity.Key_List.Add(new KeyCommon { _commonType = KeyCommon.CommonType.鼠标功能, UsingByte = (byte[])FunctionClass.FunctionNameListMouse[42].code.Clone(), KeyText = FunctionClass.FunctionNameListMouse[42].Name, FunctionID = 42 });
            }
        }

        /// <summary>
        /// Deletes the profile row and then its macros, each on its own connection and in its own
        /// transaction, so the two deletes do not roll back together. The macro delete runs even
        /// when no profile row matched. Each transaction commits only when its delete removed at
        /// least one row.
        /// </summary>
        public static void DelProfileAndMacro(int ProfileID)
        {
            SQLiteConnectionStringBuilder connectstr = new SQLiteConnectionStringBuilder();
            connectstr.DataSource = KBSqlPath;
            string sql = "Delete from ProfileDB where ProfileID='" + ProfileID + "'" ;
            using (SQLiteConnection TheConnection = new SQLiteConnection(connectstr.ConnectionString))
            {
                TheConnection.Open();
                using (SQLiteTransaction trans = TheConnection.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, TheConnection))
                    {
                        int IsDel = command.ExecuteNonQuery();
                        if (IsDel > 0) trans.Commit(); else trans.Rollback();
                    }
                }
            }
            sql = "Delete from MacroDB where ProfileID='" + ProfileID + "'";
            using (SQLiteConnection TheConnection = new SQLiteConnection(connectstr.ConnectionString))
            {
                TheConnection.Open();
                using (SQLiteTransaction trans = TheConnection.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, TheConnection))
                    {
                        int IsDel = command.ExecuteNonQuery();
                        if (IsDel > 0) trans.Commit(); else trans.Rollback();
                    }
                }
            }
        }

        /// <summary>
        /// In one transaction, clears IsUsing on every ProfileDB row and then sets it on the rows
        /// named ProfileName. It commits only when both updates change at least one row. For
        /// example, with an unknown name the second update changes 0 rows, everything rolls back,
        /// and the old flags stay.
        /// </summary>
        public static void SwitchProfile(string ProfileName)
        {
            SQLiteConnectionStringBuilder connectstr = new SQLiteConnectionStringBuilder();
            connectstr.DataSource = KBSqlPath;
            string sql = @"UPDATE ProfileDB SET  IsUsing=0";
            using (SQLiteConnection conn = new SQLiteConnection(connectstr.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction trans = conn.BeginTransaction())
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                    {
                        int isUpdate = cmd.ExecuteNonQuery();
                        if (isUpdate > 0)
                        {
                            cmd.CommandText = @"UPDATE ProfileDB SET  IsUsing=1 where ProfileName=@ProfileName";
                            cmd.Parameters.AddWithValue("@ProfileName", ProfileName);
                            if (cmd.ExecuteNonQuery() > 0) trans.Commit(); else trans.Rollback();
                        }
                        else trans.Rollback();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the LightData blob of the row with this ID. It returns 1 when a row changed and
        /// 0 otherwise, including when ParamSaveData caught an error.
        /// </summary>
        public static int UpdateLightData(int ProfileID,LightCommon NewLightData)
        {
            byte[] LightData = SerializeObjectToData(NewLightData);
            SQLiteParameter[] parameters ={new SQLiteParameter("@ProfileID", DbType.Int32),
                                            new SQLiteParameter("@LightData",DbType.Binary),  
                                };
            parameters[0].Value = ProfileID;
            parameters[1].Value = LightData;
            string sql = "Update ProfileDB set LightData=@LightData where ProfileID=@ProfileID";
            return ParamSaveData(sql, parameters) ? 1 : 0;
        }

        /// <summary>
        /// Matches rows by ProfileName instead of by ID, so every row with that name gets the same
        /// key list. The parameters carry no DbType, so the provider infers their types from the
        /// values.
        /// </summary>
        public static void KeyDataSave(ObservableCollection<KeyCommon> MyDirEntity, string ProfileName)
        {
            SQLiteParameter[] parameters = { new SQLiteParameter("@KeyData"),
                                            new SQLiteParameter("@ProfileName"),
                                     };
            byte[] KeyData = SerializeObjectToData(MyDirEntity);
            parameters[0].Value = KeyData;
            parameters[1].Value = ProfileName;
            string sql = "UPDATE ProfileDB SET KeyData=@KeyData WHERE ProfileName = @ProfileName ";
            ParamSaveData(sql, parameters);
        }

        /// <summary>
        /// Runs a query on a new connection and fills a new DataTable. Parameters are added only
        /// when some are given. A query that returns no rows gives an empty table, not null.
        /// </summary>
        private static DataTable QueryTable(string sql, params SQLiteParameter[] parameters)
        {
            DataTable dt = new DataTable();
            SQLiteConnectionStringBuilder connectstr = new SQLiteConnectionStringBuilder();
            connectstr.DataSource = KBSqlPath;
            using (SQLiteConnection conn = new SQLiteConnection(connectstr.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction trans = conn.BeginTransaction())
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                    {
                        if (parameters != null && parameters.Length > 0)
                        {
                            cmd.Parameters.AddRange(parameters);
                        }
                        SQLiteDataAdapter adap = new SQLiteDataAdapter(cmd);
                        adap.Fill(dt);
                    }
                }
            }
            return dt;
        }




        /// <summary>
        /// Uses a default JsonSerializer on a reader over the string. The 'as T' cast returns null
        /// when the result is not a T, and the JSON text null also gives null.
        /// </summary>
        public static T DeserializeJsonToObject<T>(string json) where T : class
        {
            JsonSerializer serializer = new JsonSerializer();
            StringReader sr = new StringReader(json);
            object o = serializer.Deserialize(new JsonTextReader(sr), typeof(T));
            return o as T;
        }

        /// <summary>
        /// Undoes SerializeObjectToData: it gunzips the blob, then decodes the bytes with
        /// Encoding.Default. Input that is not gzip data throws through Decompress.
        /// </summary>
        public static string DeSerializeDataToString(byte[] Sour)
        {
            byte[] DeData = Decompress(Sour);
            string Json = Encoding.Default.GetString(DeData);
            return Json;
        }

        /// <summary>
        /// Turns an object into JSON, then into bytes, then gzips those bytes. For example, new
        /// byte[]{1, 2} serializes to the JSON text "AQI=" (with its quotes), and the gzip of those
        /// six characters is what gets stored.
        /// </summary>
        public static byte[] SerializeObjectToData(object o)
        {
            string Json = JsonConvert.SerializeObject(o);
            // Encoding.Default matches the decoding in DeSerializeDataToString, and the two must
            // stay the same for stored blobs to read back.
            byte[] _byte = Encoding.Default.GetBytes(Json);
            byte[] CompressData = Compress(_byte);
            return CompressData;
        }

        /// <summary>
        /// Runs one non-query statement on a new connection. It returns true only when
        /// ExecuteNonQuery reports more than zero affected rows. Any exception, from opening the
        /// file or from the SQL, is caught, so result stays -1 and the method returns false. A null
        /// parameters array is accepted.
        /// </summary>
        public static bool ParamSaveData(string sql, SQLiteParameter[] parameters)
        {
            int result = -1;
            try
            {
                SQLiteConnectionStringBuilder connectstr = new SQLiteConnectionStringBuilder();
                connectstr.DataSource = KBSqlPath;
                using (SQLiteConnection conn = new SQLiteConnection(connectstr.ConnectionString))
                {
                    conn.Open();

                    using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                    {
                        if (parameters != null)
                        {
                            cmd.Parameters.AddRange(parameters);
                        }
                        result = cmd.ExecuteNonQuery();
                    }
                    conn.Close();
                }
 
            }
            catch (Exception)
            {
            }
            return result > 0;
        }

        #region GZipCompress/Decompress
        /// <summary>
        /// Gzips the bytes in memory and returns the whole compressed stream. Any failure is
        /// rethrown as a plain Exception that carries only the original message.
        /// </summary>
        public static byte[] Compress(byte[] data)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                // leaveOpen is true, so closing the gzip stream does not close ms, and ms can
                // still be read afterwards.
                GZipStream compressedzipStream = new GZipStream(ms, CompressionMode.Compress, true);
                compressedzipStream.Write(data, 0, data.Length);
                // Closing the gzip stream writes the remaining compressed data and the gzip
                // footer. It has to happen before ms.Length is read, or the buffer would be short.
                compressedzipStream.Close();
                byte[] buffer = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(buffer, 0, buffer.Length);
                ms.Close();
                return buffer;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Reads the gzip stream in 4096-byte blocks into outBuffer until Read returns 0, then
        /// returns what it collected. Invalid input surfaces as a plain Exception that carries only
        /// the original message.
        /// </summary>
        public static byte[] Decompress(byte[] data)
        {
            try
            {
                MemoryStream ms = new MemoryStream(data);

                GZipStream compressedzipStream = new GZipStream(ms, CompressionMode.Decompress, true);

                MemoryStream outBuffer = new MemoryStream();

                byte[] block = new byte[1024 * 4];

                while (true)
                {
                    int bytesRead = compressedzipStream.Read(block, 0, block.Length);
                    if (bytesRead <= 0)
                        break;
                    else
                        outBuffer.Write(block, 0, bytesRead);
                }
                compressedzipStream.Close();
                ms.Close();
                outBuffer.Position = 0;
                block = outBuffer.ToArray();
                outBuffer.Close();
                return block;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
