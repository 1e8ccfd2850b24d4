/*
 * Stores mouse-driver profile settings and macros in a SQLite file whose path comes from the
 * static SqlPath field, which must be set before any call. Reads build a query in SelectData,
 * SelectMacro or SelectAllMacro and run it through QueryTable, which returns a DataTable. Writes
 * go through SaveData's dispatch to one update method per setting, or through SaveMacroData and
 * InsertProfile, which call ParamSaveData. Every call opens and closes its own connection; most
 * updates run inside a transaction that commits only when at least one row changed. Light
 * settings, macro layers and exported profiles are kept as JSON that is encoded with
 * Encoding.Default and then GZip-compressed, and they are read back by reversing those steps.
 */
using System;

using System.Collections.Generic;

using System.Collections.ObjectModel;

using System.Data;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows;
using Newtonsoft.Json;


namespace G95Driver.Cmd
{
    /// <summary>
    /// Static helpers only: there is no instance state, and every method shares nothing but
    /// SqlPath, so calls are independent apart from what they leave in the database file.
    /// </summary>
    public class SQLManage
    {
        /// <summary>
        /// Picks both the query SelectData runs and the update SaveData performs. Several members
        /// have no work in one of the two switches: SelectData leaves its command empty for
        /// MainWin, DPI, RP, Light, MouseHeight and MouseJdu, and SaveData does nothing for
        /// ProfileAdd, ProfileSelectAll, Profile and ProfileAppSwicth.
        /// </summary>
        public enum SaveType
        {
            /// <summary>
            /// 主界面保存
            /// </summary>
            MainWin,
            /// <summary>
            /// DPI
            /// </summary>
            DPI,
            /// <summary>
            /// 回报率
            /// </summary>
            RP,
            /// <summary>
            /// 滚轮
            /// </summary>
            Roller,
            /// <summary>
            /// 灯光保存
            /// </summary>
            Light,
            /// <summary>
            /// 鼠标速度
            /// </summary>
            MousePoint,
            /// <summary>
            /// 鼠标抬升
            /// </summary>
            MouseHeight,
            /// <summary>
            /// 鼠标角度抑制
            /// </summary>
            MouseJdu,
            /// <summary>
            /// 鼠标双击速度
            /// </summary>
            MouseClick,
            /// <summary>
            /// 查询所有当前驱动方案
            /// </summary>
            ProfileSelectAll,
            /// <summary>
            /// 多配置方案界面
            /// </summary>
            Profile,
            /// <summary>
            /// 多配置方案添加界面
            /// </summary>
            ProfileAdd,
            /// <summary>
            /// 切换配置文件
            /// </summary>
            ProfileSwicth,
            /// <summary>
            /// 删除配置文件
            /// </summary>
            ProfileDel,
            /// <summary>
            /// 应用程序
            /// </summary>
            ProfileAppSwicth
        }

        /// <summary>
        /// Chooses the statement SaveMacroData builds; only UpMacroNameData, MacroItemData and
        /// DelMacro produce SQL there, while MacroNameData and UpMacroItemData leave the command
        /// empty and the parameter array null.
        /// </summary>
        public enum SaveMacroType
        {
            /// <summary>
            /// 保存宏名称
            /// </summary>
            MacroNameData,
            /// <summary>
            /// 保存宏数据
            /// </summary>
            MacroItemData,
            /// <summary>
            /// 更新宏名称
            /// </summary>
            UpMacroNameData,
            /// <summary>
            /// 更新宏数据
            /// </summary>
            UpMacroItemData,
            DelMacro
        }


        /// <summary>
        /// Used as the Data Source of a fresh connection string in every method, so assigning a new
        /// path redirects every later call; nothing here sets it or checks that it points at an
        /// existing file.
        /// </summary>
        public static string SqlPath;

        /// <summary>
        /// 查询数据库
        /// </summary>
        /// <param name="MyDirEntity"></param>
        /// <param name="Save"></param>
        /// <param name="profileName"></param>
        /// <returns></returns>
        public static DataTable SelectData(DriverEntity MyDirEntity, SaveType Save, string profileName)
        {
            // Stays empty for any member whose case below sets no query.
            string cmd = string.Empty;

            switch (Save)
            {
                case SaveType.MainWin:
                    break;
                case SaveType.DPI:
                    break;
                case SaveType.RP:
                    break;
                case SaveType.Roller:
                    cmd = "select WheelLines,WheelPage from Profile where ProfileName=@ProfileName";
                    break;
                case SaveType.Light:
                    break;
                case SaveType.MousePoint:
                    cmd = "select MouseSpeed,MouseSpeedaccuracy from Profile where ProfileName=@ProfileName";
                    break;
                case SaveType.MouseHeight:
                    break;
                case SaveType.MouseJdu:
                    break;
                case SaveType.MouseClick:
                    cmd = "select DoubleClkSpeed from Profile where ProfileName=@ProfileName";
                    break;
                case SaveType.ProfileSelectAll:
                    cmd = "select Number,ProfileName,Apply,IsChooseLink,LinkName,PID from Profile";
                    break;
                case SaveType.Profile:
                    cmd = "select * from ProfileDB where ProfileName=@ProfileName";
                    break;
                case SaveType.ProfileAppSwicth:
                    cmd = "select Number,ProfileName,IsChooseLink,LinkName,PID from Profile";
                    break;
            }
            // The same @ProfileName parameter is passed for every case, including the two queries
            // that read all Profile rows and contain no placeholder.
            return QueryTable(cmd, new SQLiteParameter("@ProfileName", profileName));
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private static DataTable QueryTable(string sql, params SQLiteParameter[] parameters)
        {
            // Returned with no rows and no columns if Fill adds nothing; exceptions from opening
            // or querying are not caught here and reach the caller.
            DataTable dt = new DataTable();

            SQLiteConnectionStringBuilder conn = new SQLiteConnectionStringBuilder();
            conn.DataSource = SqlPath;
            // The using block below disposes the connection even when Fill throws.
            SQLiteConnection SqlCon = new SQLiteConnection(conn.ConnectionString);
            using (SqlCon)
            {
                // 打开连接
                SqlCon.Open();

                // The transaction is never committed, so disposing it ends with a rollback; the
                // statements sent here only read, so no data is lost by that.
                using (SQLiteTransaction s = SqlCon.BeginTransaction())

                {
                    using (SQLiteCommand cmd = new SQLiteCommand(sql, SqlCon))
                    {
                        // A params array is empty, not null, when the caller passes no parameters;
                        // null arises only if a caller passes null explicitly.
                        if (parameters != null)
                        {
                            cmd.Parameters.AddRange(parameters);
                        }
                        // Fill opens the reader and adds one column per selected field, e.g. the
                        // Roller query yields a table with WheelLines and WheelPage columns and
                        // one row per matching profile.
                        SQLiteDataAdapter sda = new SQLiteDataAdapter(cmd);
                        sda.Fill(dt);
                    }
                }
            }
            return dt;

        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="MyDirEntity"></param>
        public static void SaveData(DriverEntity MyDirEntity, SaveType Save, string ProfileName)
        {
            // Each case hands the entity and profile name to one private writer; those writers
            // catch nothing, so database errors surface to the caller of SaveData.
            switch (Save)
            {
                case SaveType.MainWin:
                    MainWin(MyDirEntity, ProfileName);
                    break;
                case SaveType.DPI:
                    SaveDPI(MyDirEntity, ProfileName);
                    break;
                case SaveType.RP:
                    SaveRP(MyDirEntity, ProfileName);
                    break;
                case SaveType.Roller:
                    SaveWheel(MyDirEntity, ProfileName);
                    break;
                case SaveType.Light:
                    LightSave(MyDirEntity, ProfileName);
                    break;
                case SaveType.MousePoint:
                    //保存鼠标速度
                    SaveMousePoint(MyDirEntity, ProfileName);
                    break;
                case SaveType.MouseHeight:
                    //保存鼠标抬升值
                    SaveMouseHeight(MyDirEntity, ProfileName);
                    break;
                case SaveType.MouseJdu:
                    //保存鼠标角度抑制
                    SaveMouseJdu(MyDirEntity, ProfileName);
                    break;
                case SaveType.MouseClick:
                    //保存双击速度
                    SaveDoubleClick(MyDirEntity, ProfileName);
                    break;
                // Adding a profile is done by ProfileAddDataSave, which calls InsertProfile; this
                // case writes nothing.
                case SaveType.ProfileAdd:
                    break;
                case SaveType.ProfileSwicth:
                    SwitchProfile(ProfileName);
                    break;
                case SaveType.ProfileDel:
                    DelProfile(ProfileName);
                    break;
            }
        }
        /// <summary>
        /// 查询当前宏数据宏列表1条数据
        /// </summary>
        /// <param name="ProfileName"></param>
        /// <param name="Name"></param>
        /// <returns></returns>
        public static List<Macro> SelectMacro(string ProfileName, string Name)
        {
            // Builds one Macro per matching row; normally one row, but every row that shares the
            // name and profile is returned.
            List<Macro> MList = new List<Macro>();
            
            string cmd = "select * from MacroInfo where MacroName=@MacroName and ProfileName=@ProfileName";
            // Both names are bound as parameters, so the macro name and the profile name must
            // match exactly as stored.
            DataTable dt = SQLManage.QueryTable(cmd, new SQLiteParameter("@MacroName", Name), new SQLiteParameter("@ProfileName", ProfileName));

            foreach (DataRow dr in dt.Rows)
            {
                // MacroData holds the compressed JSON written by SaveMacroData; a NULL in that
                // column is a DBNull, and this cast throws for it.
                byte[] buff = (byte[])dr["MacroData"];
                // 解压数据
                string json = SQLManage.DeSerializeDataToString(buff);
                Macro m = new Macro();
                // Reverses SerializeObjectToData: the JSON text is mapped back onto MacroDatas,
                // whose MacroLayers list was saved in SaveMacroData's MacroItemData case.
                var datas = SQLManage.DeserializeJsonToObject<MacroDatas>(json);
                // Convert.ToInt16 throws OverflowException for stored values outside -32768 to
                // 32767.
                m.Number = Convert.ToInt16(dr["Number"]);
                m.MacroID = Convert.ToInt16(dr["MacroID"]);
                // Reads the first row rather than dr, which gives the same value because the where
                // clause makes every row's MacroName equal to Name.
                m.MacroName = dt.Rows[0]["MacroName"].ToString();
                // A numeric column converts as zero to false and any other number to true.
                m.IsNewMacro = Convert.ToBoolean(dr["IsNewMacro"]);
                m.DelayType = Convert.ToBoolean(dr["DelayType"]);
                m.MacroItemData = datas;
                MList.Add(m);
            }
            return MList;
        }
        /// <summary>
        /// 查询整个宏数据
        /// </summary>
        /// <param name="ProfileName"></param>
        /// <returns></returns>
        public static List<Macro> SelectAllMacro(string ProfileName)
        {
            // Same decoding as SelectMacro, but for every macro of the profile, in whatever order
            // SQLite returns rows, since the query has no ORDER BY.
            List<Macro> MList = new List<Macro>();

            string cmd = "select * from MacroInfo where ProfileName=@ProfileName";
            DataTable dt = SQLManage.QueryTable(cmd, new SQLiteParameter("@ProfileName", ProfileName));

            foreach (DataRow dr in dt.Rows)
            {
                byte[] buff = (byte[])dr["MacroData"];
                // 解压数据
                string json = SQLManage.DeSerializeDataToString(buff);
                Macro m = new Macro();
                var datas = SQLManage.DeserializeJsonToObject<MacroDatas>(json);
                m.Number = Convert.ToInt16(dr["Number"]);
                m.MacroID = Convert.ToInt16(dr["MacroID"]);
                // Unlike SelectMacro, the name must come from the current row here, because rows
                // carry different macro names.
                m.MacroName = dr["MacroName"].ToString();
                m.IsNewMacro = Convert.ToBoolean(dr["IsNewMacro"]);
                m.DelayType = Convert.ToBoolean(dr["DelayType"]);
                m.MacroItemData = datas;
                MList.Add(m);
            }
            return MList;
        }
        /// <summary>
        /// 保存宏相关的数据
        /// </summary>
        /// <param name="NewMacro"></param>
        /// <param name="MacroLayers"></param>
        /// <param name="MacroType"></param>
        /// <param name="ProfileName"></param>
        /// <returns></returns>
        public static int SaveMacroData(Macro NewMacro, ObservableCollection<LayerItem> MacroLayers, SaveMacroType MacroType, string ProfileName)
        {

            // Result code returned to the caller; it starts at 0 and only a successful
            // ParamSaveData raises it to 1.
            int type = 0;
            // Stays null for MacroNameData and UpMacroItemData, in which case ParamSaveData skips
            // adding parameters and runs the empty command.
            SQLiteParameter[] sQLiteParameters = null;
            string cmd = string.Empty;
            try
            {
                switch (MacroType)
                {
                    // Rename touches only MacroName; the row is found by profile and MacroID, so
                    // Number, flags and data stay as they were.
                    case SaveMacroType.UpMacroNameData:
                        sQLiteParameters = new SQLiteParameter[] {
                            new SQLiteParameter("@ProfileName", DbType.String),
                            new SQLiteParameter("@MacroID",DbType.Int32),
                            new SQLiteParameter("@MacroName",DbType.String)
                        };
                        cmd = "Update MacroInfo set MacroName=@MacroName where ProfileName=@ProfileName and MacroID=@MacroID";
                        sQLiteParameters[0].Value = ProfileName;
                        sQLiteParameters[1].Value = NewMacro.MacroID;
                        sQLiteParameters[2].Value = NewMacro.MacroName;
                        break;
                    case SaveMacroType.MacroNameData:
                        break;
                    case SaveMacroType.MacroItemData:
                        // The layers are wrapped in MacroDatas so the stored JSON has the shape
                        // SelectMacro and SelectAllMacro deserialize.
                        MacroDatas mItems = new MacroDatas();
                        mItems.MacroLayers = MacroLayers;
                        // JSON, default-encoded and GZip-compressed, stored as a blob in
                        // MacroData.
                        byte[] buff = SerializeObjectToData(mItems);
                        sQLiteParameters = new SQLiteParameter[]
                         {
                                new SQLiteParameter("@ProfileName",DbType.String),
                                new SQLiteParameter("@Number",DbType.Int32),
                                new SQLiteParameter("@MacroID",DbType.Int32),
                                new SQLiteParameter("@MacroName",DbType.String),
                                new SQLiteParameter("@DelayType",DbType.Boolean),
                                new SQLiteParameter("@IsNewMacro",DbType.Boolean),
                                new SQLiteParameter("@MacroData", System.Data.DbType.Binary)
                         };
                        sQLiteParameters[0].Value = ProfileName;
                        sQLiteParameters[1].Value = NewMacro.Number;
                        sQLiteParameters[2].Value = NewMacro.MacroID;
                        sQLiteParameters[3].Value = NewMacro.MacroName;
                        sQLiteParameters[4].Value = NewMacro.DelayType;
                        sQLiteParameters[5].Value = NewMacro.IsNewMacro;
                        sQLiteParameters[6].Value = buff;
                        // VALUES without a column list is positional, so MacroInfo's columns must
                        // be, in order, ProfileName, Number, MacroID, MacroName, DelayType,
                        // IsNewMacro and MacroData; nothing here checks whether a row with the
                        // same MacroID already exists before inserting.
                        cmd = "insert into MacroInfo values(@ProfileName,@Number,@MacroID,@MacroName,@DelayType,@IsNewMacro,@MacroData)";
                        break;
                    case SaveMacroType.DelMacro:
                        sQLiteParameters = new SQLiteParameter[]
                      {
                                new SQLiteParameter("@MacroID",DbType.Int32),
                                new SQLiteParameter("@ProfileName",DbType.String)
                      };
                        // Like the rename, the delete matches both MacroID and ProfileName, so the
                        // same MacroID in another profile is kept.
                        cmd = "Delete from MacroInfo where MacroID=@MacroID and ProfileName=@ProfileName";
                        sQLiteParameters[0].Value = NewMacro.MacroID;
                        sQLiteParameters[1].Value = ProfileName;
                        break;
                }
                // 1 when a row changed, 0 when nothing changed or the statement failed.
                type = ParamSaveData(cmd, sQLiteParameters) ? 1 : 0;
            }
            catch (Exception)
            {

            }
            // Any exception while building the parameters, for example from a null NewMacro in the
            // cases that read it, is caught above and leaves the result at 0.
            return type;
        }
        /// <summary>
        /// 保存灯光
        /// </summary>
        /// <param name="MyDirEntity"></param>
        public static void LightSave(DriverEntity MyDirEntity, string ProfileName)
        {
            // Two parameters filled by position: index 0 holds the compressed blob and index 1 the
            // profile name.
            SQLiteParameter[] pars ={
         new SQLiteParameter("@Light"),
         new SQLiteParameter("@ProfileName")
            };

            // Light settings are stored the same way as macro data, so they read back with
            // DeSerializeDataToString followed by DeserializeJsonToObject.
            byte[] bf = SerializeObjectToData(MyDirEntity.Light_Setting);
            pars[0].Value = bf;
            pars[1].Value = ProfileName;

            string cmd = "UPDATE Profile SET Light=@Light WHERE ProfileName = @ProfileName ";
            // The bool from ParamSaveData is not checked, so a missing profile or a failed write
            // leaves no trace for the caller.
            ParamSaveData(cmd, pars);
        }
        /// <summary>
        /// 主界面保存
        /// </summary>
        /// <param name="MyDirEntity"></param>
        private static void MainWin(DriverEntity MyDirEntity, string ProfileName)
        {
            // Writes nine key bindings, each a KeyID plus four bytes, and a fixed Mouse value;
            // Key_List must have at least nine entries, and a shorter list makes the indexing
            // below throw before any SQL runs.
            SQLiteConnectionStringBuilder Conn = new SQLiteConnectionStringBuilder();
            Conn.DataSource = SqlPath;

            // Placeholder {0} is the Mouse literal and key k fills {5k+1} to {5k+5}, e.g. k = 3
            // gives {16} ForwardKey to {20} ForwardByte4; the list order is Left, Right, Mid,
            // Forward, Back, Increase, Reduce, RollerUp, RollerDown. The values go into the text
            // via ToString inside quotes, and only the profile name is bound as a parameter.
            string cmd = string.Format(@"UPDATE Profile SET  
Mouse='{0}',
LeftKey='{1}',
LeftByte1='{2}',
LeftByte2='{3}',
LeftByte3='{4}',
LeftByte4='{5}',
RightKey='{6}',
RightByte1='{7}',
RightByte2='{8}',
RightByte3='{9}',
RightByte4='{10}',
MidKey='{11}',
MidByte1='{12}',
MidByte2='{13}',
MidByte3='{14}',
MidByte4='{15}',
ForwardKey='{16}',ForwardByte1='{17}',ForwardByte2='{18}',ForwardByte3='{19}',ForwardByte4='{20}',BackKey='{21}',BackByte1='{22}',BackByte2='{23}',BackByte3='{24}',BackByte4='{25}',IncreaseKey='{26}',IncreaseByte1='{27}',IncreaseByte2='{28}',IncreaseByte3='{29}',
IncreaseByte4='{30}',
ReduceKey='{31}',
ReduceByte1='{32}',
ReduceByte2='{33}',
ReduceByte3='{34}',
ReduceByte4='{35}',
RollerUpKey='{36}',RollerUpByte1='{37}',
RollerUpByte2='{38}',RollerUpByte3='{39}',RollerUpByte4='{40}',RollerDownKey='{41}',RollerDownByte1='{42}',
RollerDownByte2='{43}',RollerDownByte3='{44}',RollerDownByte4='{45}'
     WHERE ProfileName = @ProfileName",
     "MG633",
     MyDirEntity.Key_List[0].KeyID, MyDirEntity.Key_List[0].Byte1, MyDirEntity.Key_List[0].Byte2, MyDirEntity.Key_List[0].Byte3, MyDirEntity.Key_List[0].Byte4,
     MyDirEntity.Key_List[1].KeyID, MyDirEntity.Key_List[1].Byte1, MyDirEntity.Key_List[1].Byte2, MyDirEntity.Key_List[1].Byte3, MyDirEntity.Key_List[1].Byte4,
     MyDirEntity.Key_List[2].KeyID, MyDirEntity.Key_List[2].Byte1, MyDirEntity.Key_List[2].Byte2, MyDirEntity.Key_List[2].Byte3, MyDirEntity.Key_List[2].Byte4,
     MyDirEntity.Key_List[3].KeyID, MyDirEntity.Key_List[3].Byte1, MyDirEntity.Key_List[3].Byte2, MyDirEntity.Key_List[3].Byte3, MyDirEntity.Key_List[3].Byte4,
     MyDirEntity.Key_List[4].KeyID, MyDirEntity.Key_List[4].Byte1, MyDirEntity.Key_List[4].Byte2, MyDirEntity.Key_List[4].Byte3, MyDirEntity.Key_List[4].Byte4,
     MyDirEntity.Key_List[5].KeyID, MyDirEntity.Key_List[5].Byte1, MyDirEntity.Key_List[5].Byte2, MyDirEntity.Key_List[5].Byte3, MyDirEntity.Key_List[5].Byte4,
     MyDirEntity.Key_List[6].KeyID, MyDirEntity.Key_List[6].Byte1, MyDirEntity.Key_List[6].Byte2, MyDirEntity.Key_List[6].Byte3, MyDirEntity.Key_List[6].Byte4,
     MyDirEntity.Key_List[7].KeyID, MyDirEntity.Key_List[7].Byte1, MyDirEntity.Key_List[7].Byte2, MyDirEntity.Key_List[7].Byte3, MyDirEntity.Key_List[7].Byte4,
     MyDirEntity.Key_List[8].KeyID, MyDirEntity.Key_List[8].Byte1, MyDirEntity.Key_List[8].Byte2, MyDirEntity.Key_List[8].Byte3, MyDirEntity.Key_List[8].Byte4);

            // Each update method from here on follows the same pattern: open a connection, begin a
            // transaction, run one UPDATE and commit only when it changed rows.
            SQLiteConnection SqlCon = new SQLiteConnection(Conn.ConnectionString);
            using (SqlCon)
            {
                // 打开连接
                SqlCon.Open();

                using (SQLiteTransaction s = SqlCon.BeginTransaction())

                {
                    using (SQLiteCommand comm = new SQLiteCommand(cmd, SqlCon))
                    {
                        comm.Parameters.AddWithValue("@ProfileName", ProfileName);
                        // Counts every row whose ProfileName matches, so if names were duplicated
                        // all of them would be rewritten.
                        int i = comm.ExecuteNonQuery();
                        // Zero rows means the profile does not exist; the rollback then ends a
                        // transaction that changed nothing.
                        if (i > 0)
                        {
                            s.Commit();
                        }
                        else
                            s.Rollback();
                    }
                }
            }
        }
        /// <summary>
        /// 保存DPI
        /// </summary>
        /// <param name="MyDirEntity"></param>
        private static void SaveDPI(DriverEntity MyDirEntity, string ProfileName)
        {
            SQLiteConnectionStringBuilder Conn = new SQLiteConnectionStringBuilder();
            Conn.DataSource = SqlPath;

            // Seven levels joined by single spaces, e.g. 400, 800, 1600, 3200, 6400, 8000 and
            // 12000 become "400 800 1600 3200 6400 8000 12000"; InsertProfile builds the same
            // text, so both paths store one format, and a reader must split on spaces to get the
            // seven values back.
            string DPI = MyDirEntity.DPIOne + " " + MyDirEntity.DPITwo + " " + MyDirEntity.DPIThree + " " +
                         MyDirEntity.DPIFour + " " + MyDirEntity.DPIFive + " " + MyDirEntity.DPISix + " " +
                         MyDirEntity.DPISeven;
            // DPISwicth is spelled as the column is named in the Profile table; the current DPI
            // level is not written by this update.
            string cmd = string.Format("UPDATE Profile SET  DPIData='{0}',DPISwicth='{1}'  WHERE ProfileName = @ProfileName", DPI,
                MyDirEntity.DPISwitch);
            SQLiteConnection SqlCon = new SQLiteConnection(Conn.ConnectionString);
            using (SqlCon)
            {
                // 打开连接
                SqlCon.Open();

                using (SQLiteTransaction s = SqlCon.BeginTransaction())

                {
                    using (SQLiteCommand comm = new SQLiteCommand(cmd, SqlCon))
                    {
                        comm.Parameters.AddWithValue("@ProfileName", ProfileName);
                        int i = comm.ExecuteNonQuery();
                        if (i > 0)
                        {
                            s.Commit();
                        }
                        else
                            s.Rollback();
                    }
                }
            }
        }

        /// <summary>
        /// 保存回报率
        /// </summary>
        /// <param name="MyDirEntity"></param>
        private static void SaveRP(DriverEntity MyDirEntity, string ProfileName)
        {
            SQLiteConnectionStringBuilder Conn = new SQLiteConnectionStringBuilder();
            Conn.DataSource = SqlPath;

            // The rate is written as quoted text; only this one column changes.
            string cmd = string.Format("UPDATE Profile SET  Reportrate='{0}'  WHERE ProfileName = @ProfileName", MyDirEntity.ReportRate);

            using (SQLiteConnection SqlCon = new SQLiteConnection(Conn.ConnectionString))
            {
                // 打开连接
                SqlCon.Open();

                using (SQLiteTransaction s = SqlCon.BeginTransaction())

                {
                    using (SQLiteCommand comm = new SQLiteCommand(cmd, SqlCon))
                    {
                        comm.Parameters.AddWithValue("@ProfileName", ProfileName);
                        int i = comm.ExecuteNonQuery();
                        if (i > 0)
                        {
                            s.Commit();
                        }
                        else
                            s.Rollback();
                    }
                }
            }
        }


        /// <summary>
        /// 保存滚轮
        /// </summary>
        /// <param name="MyDirEntity"></param>
        private static void SaveWheel(DriverEntity MyDirEntity, string ProfileName)
        {
            SQLiteConnectionStringBuilder Conn = new SQLiteConnectionStringBuilder();
            Conn.DataSource = SqlPath;

            // WheelSpeed goes into the WheelLines column; the Roller query in SelectData reads
            // back these same two columns.
            string cmd = string.Format("UPDATE Profile SET  WheelLines='{0}',WheelPage='{1}'  WHERE ProfileName = @ProfileName", MyDirEntity.WheelSpeed, MyDirEntity.WheelPage);
            using (SQLiteConnection SqlCon = new SQLiteConnection(Conn.ConnectionString))
            {
                // 打开连接
                SqlCon.Open();

                using (SQLiteTransaction s = SqlCon.BeginTransaction())

                {
                    using (SQLiteCommand comm = new SQLiteCommand(cmd, SqlCon))
                    {
                        comm.Parameters.AddWithValue("@ProfileName", ProfileName);
                        int i = comm.ExecuteNonQuery();
                        if (i > 0)
                        {
                            s.Commit();
                        }
                        else
                            s.Rollback();
                    }
                }
            }
        }


        /// <summary>
        /// 保存双击速度
        /// </summary>
        /// <param name="MyDirEntity"></param>
        private static void SaveDoubleClick(DriverEntity MyDirEntity, string ProfileName)
        {
            SQLiteConnectionStringBuilder Conn = new SQLiteConnectionStringBuilder();
            Conn.DataSource = SqlPath;

            // Written to DoubleClkSpeed, the column the MouseClick query in SelectData reads.
            string cmd = string.Format("UPDATE Profile SET  DoubleClkSpeed='{0}'  WHERE ProfileName = @ProfileName", MyDirEntity.DoubleClick);
            using (SQLiteConnection SqlCon = new SQLiteConnection(Conn.ConnectionString))
            {
                // 打开连接
                SqlCon.Open();

                using (SQLiteTransaction s = SqlCon.BeginTransaction())

                {
                    using (SQLiteCommand comm = new SQLiteCommand(cmd, SqlCon))
                    {
                        comm.Parameters.AddWithValue("@ProfileName", ProfileName);
                        int i = comm.ExecuteNonQuery();
                        if (i > 0)
                        {
                            s.Commit();
                        }
                        else
                            s.Rollback();
                    }
                }
            }
        }

        /// <summary>
        /// 保存鼠标角度抑制
        /// </summary>
        /// <param name="MyDirEntity"></param>
        private static void SaveMouseJdu(DriverEntity MyDirEntity, string ProfileName)
        {
            SQLiteConnectionStringBuilder Conn = new SQLiteConnectionStringBuilder();
            Conn.DataSource = SqlPath;

            // AngleSnap is kept in the PointLines column, the same column InsertProfile fills from
            // AngleSnap.
            string cmd = string.Format("UPDATE Profile SET  PointLines='{0}'  WHERE ProfileName = @ProfileName", MyDirEntity.AngleSnap);

            using (SQLiteConnection SqlCon = new SQLiteConnection(Conn.ConnectionString))
            {
                // 打开连接
                SqlCon.Open();

                using (SQLiteTransaction s = SqlCon.BeginTransaction())

                {
                    using (SQLiteCommand comm = new SQLiteCommand(cmd, SqlCon))
                    {
                        comm.Parameters.AddWithValue("@ProfileName", ProfileName);
                        int i = comm.ExecuteNonQuery();
                        if (i > 0)
                        {
                            s.Commit();
                        }
                        else
                            s.Rollback();
                    }
                }
            }



        }
        /// <summary>
        /// 保存鼠标速度
        /// </summary>
        /// <param name="MyDirEntity"></param>
        private static void SaveMousePoint(DriverEntity MyDirEntity, string ProfileName)
        {
            SQLiteConnectionStringBuilder Conn = new SQLiteConnectionStringBuilder();
            Conn.DataSource = SqlPath;

            // The pair matches the two columns the MousePoint query in SelectData selects.
            string cmd = string.Format("UPDATE Profile SET  MouseSpeed='{0}',MouseSpeedaccuracy='{1}'  WHERE ProfileName = @ProfileName",
                MyDirEntity.MousePoint, MyDirEntity.MouseSpeedaccuracy);

            using (SQLiteConnection SqlCon = new SQLiteConnection(Conn.ConnectionString))
            {
                // 打开连接
                SqlCon.Open();

                using (SQLiteTransaction s = SqlCon.BeginTransaction())

                {
                    using (SQLiteCommand comm = new SQLiteCommand(cmd, SqlCon))
                    {
                        comm.Parameters.AddWithValue("@ProfileName", ProfileName);
                        int i = comm.ExecuteNonQuery();
                        if (i > 0)
                        {
                            s.Commit();
                        }
                        else
                            s.Rollback();
                    }
                }
            }
        }
        /// <summary>
        /// 保存鼠标抬升
        /// </summary>
        /// <param name="MyDirEntity"></param>
        private static void SaveMouseHeight(DriverEntity MyDirEntity, string ProfileName)
        {
            SQLiteConnectionStringBuilder Conn = new SQLiteConnectionStringBuilder();
            Conn.DataSource = SqlPath;

            // Both columns always receive 0, whatever the entity holds; InsertProfile stores 0 in
            // the same two columns.
            string cmd = string.Format("UPDATE Profile SET  Height='{0}',HeightSwitch='{1}'  WHERE ProfileName = @ProfileName", 0, 0);

            using (SQLiteConnection SqlCon = new SQLiteConnection(Conn.ConnectionString))
            {
                // 打开连接
                SqlCon.Open();

                using (SQLiteTransaction s = SqlCon.BeginTransaction())

                {
                    using (SQLiteCommand comm = new SQLiteCommand(cmd, SqlCon))
                    {
                        comm.Parameters.AddWithValue("@ProfileName", ProfileName);
                        int i = comm.ExecuteNonQuery();
                        if (i > 0)
                        {
                            s.Commit();
                        }
                        else
                            s.Rollback();
                    }
                }
            }
        }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static byte[] SerializeObjectToData(object o)
        {
            // Json.NET with default settings, then Encoding.Default, so the bytes depend on the
            // machine's default encoding and must be decoded with that same encoding, as
            // DeSerializeDataToString does.
            string str = JsonConvert.SerializeObject(o);
            byte[] buffer = Encoding.Default.GetBytes(str);
            byte[] cbuffer = Compress(buffer);
            return cbuffer;
        }

        /// <summary>
        /// 压缩数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Compress(byte[] data)
        {
            try
            {
                // The last GZipStream argument (leaveOpen true) lets Close flush the final GZip
                // block and trailer while keeping ms usable; reading ms before that Close would
                // give an incomplete archive.
                MemoryStream ms = new MemoryStream();
                GZipStream stream = new GZipStream(ms, CompressionMode.Compress, true);
                stream.Write(data, 0, data.Length);
                stream.Close();
                // Sized to the whole stream after rewinding; a MemoryStream returns every
                // requested byte in one Read, so the buffer is filled completely.
                byte[] buffer = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(buffer, 0, buffer.Length);
                ms.Close();
                return buffer;
            }
            catch (Exception ex)
            {
                // Rethrown as a plain Exception carrying only the message, so callers cannot tell
                // the original exception type apart.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 解压数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Decompress(byte[] data)
        {
            try
            {
                // Expects a complete GZip stream such as Compress produces; invalid data makes
                // Read throw, and the catch below rethrows only its message.
                MemoryStream ms = new MemoryStream(data);
                GZipStream stream = new GZipStream(ms, CompressionMode.Decompress, true);
                MemoryStream msreader = new MemoryStream();

                // Output is read in 4096-byte chunks until Read returns 0; a 10000-byte result
                // could arrive as 4096, 4096 and 1808 bytes followed by 0.
                byte[] buffer = new byte[0x1000];
                while (true)
                {
                    int reader = stream.Read(buffer, 0, buffer.Length);
                    if (reader <= 0)
                    {
                        break;
                    }
                    msreader.Write(buffer, 0, reader);
                }

                stream.Close();
                ms.Close();
                msreader.Position = 0;
                // ToArray copies the whole written content, so the result length equals the total
                // of all chunk sizes.
                buffer = msreader.ToArray();
                msreader.Close();
                return buffer;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// 更新执行数据（可传参数）
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static bool ParamSaveData(string sql, SQLiteParameter[] parameters)
        {
            // The -1 start value keeps the result false when opening or executing throws before
            // count is assigned.
            int count = -1;

            try
            {
                SQLiteConnectionStringBuilder conn = new SQLiteConnectionStringBuilder();
                conn.DataSource = SqlPath;

                // No transaction is used here, so the single statement commits on its own when it
                // succeeds.
                using (SQLiteConnection SqlCon = new SQLiteConnection(conn.ConnectionString))
                {
                    SqlCon.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(sql, SqlCon))
                    {
                        if (parameters != null)
                        {
                            cmd.Parameters.AddRange(parameters);
                        }
                        // Returns rows inserted, updated or deleted, so an UPDATE whose where
                        // clause matches nothing yields 0 and the method returns false.
                        count = cmd.ExecuteNonQuery();
                    }
                    SqlCon.Close();
                }

            }
            catch (Exception)
            {

            }

            // True only when at least one row changed; errors such as a bad statement, a locked
            // file or a constraint violation are swallowed above and also give false.
            if (count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// 反序列化数据为字符串类型
        /// </summary>
        /// <param name="Sour"></param>
        /// <returns></returns>
        public static string DeSerializeDataToString(byte[] Sour)
        {
            //解压数据
            byte[] buffer = Decompress(Sour);
            // 将解压所得字节转为字符串
            string deStr = Encoding.Default.GetString(buffer);
            // The reverse of the last two steps of SerializeObjectToData; the JSON is still
            // unparsed at this point.
            return deStr;
        }


        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static T DeserializeJsonToObject<T>(string json) where T : class
        {
            // A default JsonSerializer, so property names in the JSON are matched to T's members
            // by Json.NET's usual rules.
            JsonSerializer serializer = new JsonSerializer();
            StringReader sr = new StringReader(json);
            object o = serializer.Deserialize(new JsonTextReader(sr), typeof(T));
            // The JSON literal null yields null here; JSON that cannot be turned into T makes
            // Deserialize throw instead.
            return o as T;
        }

        /// <summary>
        /// 切换数据
        /// </summary>
        /// <param name="ProfileName"></param>
        public static void SwitchProfile(string ProfileName)
        {
            // Clears Apply on every row and then sets it on the named profile, both inside one
            // transaction, so either both updates persist or neither does.
            SQLiteConnectionStringBuilder Conn = new SQLiteConnectionStringBuilder();
            Conn.DataSource = SqlPath;

            string cmd = "UPDATE Profile SET  Apply=0";
            using (SQLiteConnection SqlCon = new SQLiteConnection(Conn.ConnectionString))
            {
                // 打开连接
                SqlCon.Open();

                using (SQLiteTransaction s = SqlCon.BeginTransaction())

                {
                    using (SQLiteCommand comm = new SQLiteCommand(cmd, SqlCon))
                    {
                        // Counts every Profile row; an empty table gives 0 and the switch is
                        // abandoned with a rollback.
                        int i = comm.ExecuteNonQuery();
                        if (i > 0)
                        {
                            comm.CommandText = "UPDATE Profile SET  Apply=1 where ProfileName=@ProfileName";
                            comm.Parameters.AddWithValue("@ProfileName", ProfileName);
                            // Example: with A (Apply 1) and B, switching to B updates 2 rows then
                            // 1 row and commits, leaving A 0 and B 1; switching to a missing name
                            // updates 2 then 0 rows and rolls back, so A keeps Apply 1.
                            if (comm.ExecuteNonQuery() > 0)
                                s.Commit();
                            else
                                s.Rollback();
                        }
                        else
                            s.Rollback();
                    }
                }
            }
        }

        /// <summary>
        /// 删除配置文件
        /// </summary>
        /// <param name="ProfileName"></param>
        public static void DelProfile(string ProfileName)
        {
            // Removes the profile's Profile rows only; this statement leaves MacroInfo rows for
            // that profile in place.
            SQLiteConnectionStringBuilder Conn = new SQLiteConnectionStringBuilder();
            Conn.DataSource = SqlPath;

            string cmd = "Delete from Profile where ProfileName=@ProfileName";

            using (SQLiteConnection SqlCon = new SQLiteConnection(Conn.ConnectionString))
            {
                //打开连接
                SqlCon.Open();

                using (SQLiteTransaction s = SqlCon.BeginTransaction())

                {
                    using (SQLiteCommand comm = new SQLiteCommand(cmd, SqlCon))
                    {
                        comm.Parameters.AddWithValue("@ProfileName", ProfileName);
                        // The transaction commits when at least one row was deleted and rolls back
                        // otherwise, which for a missing name changes nothing.
                        int i = comm.ExecuteNonQuery();
                        if (i > 0)
                        {
                            s.Commit();
                        }
                        else
                            s.Rollback();
                    }
                }
            }
        }

        /// <summary>
        /// 改变配置方案名称
        /// </summary>
        /// <param name="Number"></param>
        /// <param name="NewProfileName"></param>
        /// <param name="oldProfileName"></param>
        /// <returns></returns>
        public static int UpdateProfileName(int Number, string NewProfileName, string oldProfileName)
        {
            int i = 0;
            SQLiteConnectionStringBuilder Conn = new SQLiteConnectionStringBuilder();
            Conn.DataSource = SqlPath;
            // Number is appended as an int, so its text is just digits with an optional minus
            // sign; both the old name and the number must match for the row to be renamed.
            string cmd = "Update Profile set ProfileName=@NewProfileName where ProfileName=@OldProfileName and Number=" + Number;
            using (SQLiteConnection SqlCon = new SQLiteConnection(Conn.ConnectionString))
            {
                SqlCon.Open();
                using (SQLiteTransaction s = SqlCon.BeginTransaction())
                {
                    using (SQLiteCommand comm = new SQLiteCommand(cmd, SqlCon))
                    {
                        comm.Parameters.AddWithValue("@NewProfileName", NewProfileName);
                        comm.Parameters.AddWithValue("@OldProfileName", oldProfileName);
                        // The count is also the return value, so 0 tells the caller that no row
                        // matched and the transaction was rolled back.
                        i = comm.ExecuteNonQuery();
                        if (i > 0)
                        {
                            s.Commit();
                        }
                        else
                            s.Rollback();
                    }
                }
            }
            // Only Profile is renamed; MacroInfo rows keep the old ProfileName, so macros looked
            // up by the new name would not be found.
            return i;
        }

        /// <summary>
        /// 多配置方案应用程序选择保存
        /// </summary>
        /// <param name="dv"></param>
        public static bool UpdateProfileAppCheck(DataRowView dv)
        {
            // Parameters are filled by position from four named columns of the row view, such as a
            // row of the ProfileAppSwicth query result.
            SQLiteParameter[] pars ={
         new SQLiteParameter("@IsChooseLink",DbType.Boolean),
         new SQLiteParameter("@linkName",DbType.String),
         new SQLiteParameter("@PID",DbType.Int16),
         new SQLiteParameter("@ProfileName",DbType.String)
            };
            pars[0].Value = dv["IsChooseLink"];
            // DataTable column lookup falls back to a case-insensitive match, so "linkName" finds
            // a column selected as LinkName.
            pars[1].Value = dv["linkName"];
            pars[2].Value = dv["PID"];
            pars[3].Value = dv["ProfileName"];

            string cmd = "Update Profile set IsChooseLink=@IsChooseLink,linkName=@LinkName,PID = @PID where ProfileName=@ProfileName";
            // True only when the named profile's row was updated; failures are reported as false
            // by ParamSaveData rather than thrown.
            return ParamSaveData(cmd, pars);
            
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="CurrentProfile"></param>
        /// <param name="Path"></param>
        public static void OutProfile(string CurrentProfile, string Path)
        {
            // Loads the rows returned for SaveType.Profile and serializes that DataTable to
            // compressed JSON; Json.NET writes a DataTable as an array of row objects.
            DataTable dt = SelectData(null, SaveType.Profile, CurrentProfile);
            List<Macro> ml = SelectAllMacro(CurrentProfile);
            byte[] buff = SerializeObjectToData(dt);

            // FileMode.Create replaces any existing file at Path.
            FileStream fs = new FileStream(Path, FileMode.Create);
            BinaryFormatter bf = new BinaryFormatter();
            // The file holds only the compressed byte array, wrapped in a BinaryFormatter stream;
            // InputProfile reverses the wrapping.
            bf.Serialize(fs, buff);
            fs.Close();

            OutBuffClass.ShowMsg("导出成功");

        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static DriverEntity InputProfile(string Path)
        {
            // Filled from the file and then decoded outside the using block, so the file is
            // already closed before decompression starts.
            byte[] buff1;
            // The file is closed even when Deserialize throws on a corrupt file.
            using (FileStream fs = new FileStream(Path, FileMode.Open))
            {
                BinaryFormatter bf = new BinaryFormatter();
                // Set before Deserialize so every type-resolution request made while reading goes
                // through the binder.
                bf.Binder = new ByteArrayOnlyBinder();
                //反序列化对象
                buff1 = (byte[])bf.Deserialize(fs);
            }
            //解压数据
            string json = DeSerializeDataToString(buff1);
            // The decompressed JSON is mapped onto DriverEntity; JSON that does not fit that type
            // makes Json.NET throw, and the literal null returns null.
            return SQLManage.DeserializeJsonToObject<DriverEntity>(json);
        }

        /// <summary>
        /// 导入文件只允许字节数组，拒绝其他类型
        /// </summary>
        private sealed class ByteArrayOnlyBinder : SerializationBinder
        {
            /// <summary>
            /// Throws for every type name it is asked to resolve, carrying that name, so only
            /// content BinaryFormatter reads without binding a type, such as a single byte array,
            /// can be deserialized.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException(typeName);
            }
        }

        /// <summary>
        /// 添加新配置方案
        /// </summary>
        /// <param name="MyDirEntity"></param>
        /// <param name="ProfileName"></param>
        public static bool ProfileAddDataSave(DriverEntity MyDirEntity, string ProfileName, int Number)
        {
            // SaveData's ProfileAdd case writes nothing, so adding a profile goes through this
            // method; the result is InsertProfile's.
            return InsertProfile(MyDirEntity, ProfileName, Number);
        }

        /// <summary>
        /// 添加不同的配置文件
        /// </summary>
        /// <param name="MyDirEntity">方案实例</param>
        /// <param name="ProfileName">方案名称</param>
        /// <param name="Number">方案编号</param>

        public static bool InsertProfile(DriverEntity MyDirEntity, string ProfileName, int Number)
        {
            // Seventy parameters, indices 0 to 69, filled by position below; the order must match
            // both the VALUES list and the Profile table's column order.
            SQLiteParameter[] pars ={
         new SQLiteParameter("@Number",DbType.Int16),
         new SQLiteParameter("@ProfileName",DbType.String),
         new SQLiteParameter("@Mouse",DbType.String),
         new SQLiteParameter("@LeftKey",DbType.Int16),
         new SQLiteParameter("@LeftByte1",DbType.Int16),
         new SQLiteParameter("@LeftByte2",DbType.Int16),
         new SQLiteParameter("@LeftByte3",DbType.Int16),
         new SQLiteParameter("@LeftByte4",DbType.Int16),
         new SQLiteParameter("@RightKey",DbType.Int16),
         new SQLiteParameter("@RightByte1",DbType.Int16),
         new SQLiteParameter("@RightByte2",DbType.Int16),
         new SQLiteParameter("@RightByte3",DbType.Int16),
         new SQLiteParameter("@RightByte4",DbType.Int16),
         new SQLiteParameter("@MidKey",DbType.Int16),
         new SQLiteParameter("@MidByte1",DbType.Int16),
         new SQLiteParameter("@MidByte2",DbType.Int16),
         new SQLiteParameter("@MidByte3",DbType.Int16),
         new SQLiteParameter("@MidByte4",DbType.Int16),
         new SQLiteParameter("@ForwardKey",DbType.Int16),
         new SQLiteParameter("@ForwardByte1",DbType.Int16),
         new SQLiteParameter("@ForwardByte2",DbType.Int16),
         new SQLiteParameter("@ForwardByte3",DbType.Int16),
         new SQLiteParameter("@ForwardByte4",DbType.Int16),
         new SQLiteParameter("@BackKey",DbType.Int16),
         new SQLiteParameter("@BackByte1",DbType.Int16),
         new SQLiteParameter("@BackByte2",DbType.Int16),
         new SQLiteParameter("@BackByte3",DbType.Int16),
         new SQLiteParameter("@BackByte4",DbType.Int16),
         new SQLiteParameter("@IncreaseKey",DbType.Int16),
         new SQLiteParameter("@IncreaseByte1",DbType.Int16),
         new SQLiteParameter("@IncreaseByte2",DbType.Int16),
         new SQLiteParameter("@IncreaseByte3",DbType.Int16),
         new SQLiteParameter("@IncreaseByte4",DbType.Int16),
          new SQLiteParameter("@ReduceKey",DbType.Int16),
         new SQLiteParameter("@ReduceByte1",DbType.Int16),
         new SQLiteParameter("@ReduceByte2",DbType.Int16),
         new SQLiteParameter("@ReduceByte3",DbType.Int16),
         new SQLiteParameter("@ReduceByte4",DbType.Int16),
         new SQLiteParameter("@RollerUpKey",DbType.Int16),
         new SQLiteParameter("@RollerUpByte1",DbType.Int16),
         new SQLiteParameter("@RollerUpByte2",DbType.Int16),
         new SQLiteParameter("@RollerUpByte3",DbType.Int16),
         new SQLiteParameter("@RollerUpByte4",DbType.Int16),
         new SQLiteParameter("@RollerDownKey",DbType.Int16),
         new SQLiteParameter("@RollerDownByte1",DbType.Int16),
         new SQLiteParameter("@RollerDownByte2",DbType.Int16),
         new SQLiteParameter("@RollerDownByte3",DbType.Int16),
         new SQLiteParameter("@RollerDownByte4",DbType.Int16),
         new SQLiteParameter("@DPILevel",DbType.Int16),
         new SQLiteParameter("@DPIData",DbType.String),
         new SQLiteParameter("@DPISwicth",DbType.String),
         new SQLiteParameter("@Reportrate",DbType.Int16),
         new SQLiteParameter("@Height",DbType.Int16),
         new SQLiteParameter("@HeightSwitch",DbType.Int16),
         new SQLiteParameter("@WheelLines",DbType.Int16),
         new SQLiteParameter("@DoubleClkSpeed",DbType.Int16),
         new SQLiteParameter("@MouseSpeed",DbType.Int16),
         new SQLiteParameter("@MouseSpeedaccuracy",DbType.Int16),
         new SQLiteParameter("@PointLines",DbType.Int16),
         new SQLiteParameter("@WheelPage",DbType.Int16),
         new SQLiteParameter("@Light",DbType.Binary),
         new SQLiteParameter("@Remarks_1",DbType.Int16),
         new SQLiteParameter("@Remarks_2",DbType.Int16),
         new SQLiteParameter("@Remarks_3",DbType.Int16),
         new SQLiteParameter("@Remarks_4",DbType.Int16),
         new SQLiteParameter("@Remarks_5",DbType.Int16),
         new SQLiteParameter("@Apply",DbType.Boolean),
         new SQLiteParameter("@IsChooseLink",DbType.Boolean),
         new SQLiteParameter("@linkName",DbType.String),
         new SQLiteParameter("@PID",DbType.Int16)

            };

            // Compressed JSON of the light settings, in the same format LightSave writes.
            byte[] bf = SerializeObjectToData(MyDirEntity.Light_Setting);
            // Layout of the indices: 0 to 2 hold number, name and Mouse, and key k takes 3+5k to
            // 7+5k, e.g. Key_List[5] starts at index 28 (IncreaseKey) and Key_List[8] ends at 47.
            pars[0].Value = Number;
            pars[1].Value = ProfileName;
            // The same Mouse literal that MainWin writes, so both paths leave the column with an
            // identical value.
            pars[2].Value = "MG633";
            pars[3].Value = MyDirEntity.Key_List[0].KeyID;
            pars[4].Value = MyDirEntity.Key_List[0].Byte1;
            pars[5].Value = MyDirEntity.Key_List[0].Byte2;
            pars[6].Value = MyDirEntity.Key_List[0].Byte3;
            pars[7].Value = MyDirEntity.Key_List[0].Byte4;

            pars[8].Value = MyDirEntity.Key_List[1].KeyID;
            pars[9].Value = MyDirEntity.Key_List[1].Byte1;
            pars[10].Value = MyDirEntity.Key_List[1].Byte2;
            pars[11].Value = MyDirEntity.Key_List[1].Byte3;
            pars[12].Value = MyDirEntity.Key_List[1].Byte4;


            pars[13].Value = MyDirEntity.Key_List[2].KeyID;
            pars[14].Value = MyDirEntity.Key_List[2].Byte1;
            pars[15].Value = MyDirEntity.Key_List[2].Byte2;
            pars[16].Value = MyDirEntity.Key_List[2].Byte3;
            pars[17].Value = MyDirEntity.Key_List[2].Byte4;

            pars[18].Value = MyDirEntity.Key_List[3].KeyID;
            pars[19].Value = MyDirEntity.Key_List[3].Byte1;
            pars[20].Value = MyDirEntity.Key_List[3].Byte2;
            pars[21].Value = MyDirEntity.Key_List[3].Byte3;
            pars[22].Value = MyDirEntity.Key_List[3].Byte4;

            pars[23].Value = MyDirEntity.Key_List[4].KeyID;
            pars[24].Value = MyDirEntity.Key_List[4].Byte1;
            pars[25].Value = MyDirEntity.Key_List[4].Byte2;
            pars[26].Value = MyDirEntity.Key_List[4].Byte3;
            pars[27].Value = MyDirEntity.Key_List[4].Byte4;

            pars[28].Value = MyDirEntity.Key_List[5].KeyID;
            pars[29].Value = MyDirEntity.Key_List[5].Byte1;
            pars[30].Value = MyDirEntity.Key_List[5].Byte2;
            pars[31].Value = MyDirEntity.Key_List[5].Byte3;
            pars[32].Value = MyDirEntity.Key_List[5].Byte4;

            pars[33].Value = MyDirEntity.Key_List[6].KeyID;
            pars[34].Value = MyDirEntity.Key_List[6].Byte1;
            pars[35].Value = MyDirEntity.Key_List[6].Byte2;
            pars[36].Value = MyDirEntity.Key_List[6].Byte3;
            pars[37].Value = MyDirEntity.Key_List[6].Byte4;

            pars[38].Value = MyDirEntity.Key_List[7].KeyID;
            pars[39].Value = MyDirEntity.Key_List[7].Byte1;
            pars[40].Value = MyDirEntity.Key_List[7].Byte2;
            pars[41].Value = MyDirEntity.Key_List[7].Byte3;
            pars[42].Value = MyDirEntity.Key_List[7].Byte4;

            pars[43].Value = MyDirEntity.Key_List[8].KeyID;
            pars[44].Value = MyDirEntity.Key_List[8].Byte1;
            pars[45].Value = MyDirEntity.Key_List[8].Byte2;
            pars[46].Value = MyDirEntity.Key_List[8].Byte3;
            pars[47].Value = MyDirEntity.Key_List[8].Byte4;
            // DPILevel is set only when the profile is created; SaveDPI updates DPIData and
            // DPISwicth but not this column.
            pars[48].Value = MyDirEntity.CurrentDPILv;

            string DPI = MyDirEntity.DPIOne + " " + MyDirEntity.DPITwo + " " + MyDirEntity.DPIThree + " " +
                         MyDirEntity.DPIFour + " " + MyDirEntity.DPIFive + " " + MyDirEntity.DPISix + " " +
                         MyDirEntity.DPISeven;
            pars[49].Value = DPI;
            pars[50].Value = MyDirEntity.DPISwitch;
            pars[51].Value = MyDirEntity.ReportRate;
            // Height and HeightSwitch are always 0, matching what SaveMouseHeight writes.
            pars[52].Value = 0;
            pars[53].Value = 0;
            pars[54].Value = MyDirEntity.WheelSpeed;
            pars[55].Value = MyDirEntity.DoubleClick;
            pars[56].Value = MyDirEntity.MousePoint;
            pars[57].Value = MyDirEntity.MouseSpeedaccuracy;
            pars[58].Value = MyDirEntity.AngleSnap;
            pars[59].Value = MyDirEntity.WheelPage;


            pars[60].Value = bf;
            // Indices 61 to 65 fill the five Remarks columns with 0.
            pars[61].Value = 0;
            pars[62].Value = 0;
            pars[63].Value = 0;
            pars[64].Value = 0;
            pars[65].Value = 0;

            // A new profile starts inactive; SwitchProfile is what sets Apply to 1 for one
            // profile.
            pars[66].Value = false;
            pars[67].Value = MyDirEntity.IsChooseLink;
            pars[68].Value = MyDirEntity.linkName;
            // PID always starts at 0; UpdateProfileAppCheck can overwrite it along with
            // IsChooseLink and linkName.
            pars[69].Value = 0;


            string cmd =
                "INSERT INTO Profile  VALUES(@Number,@ProfileName,@Mouse,@LeftKey,@LeftByte1,@LeftByte2,@LeftByte3,@LeftByte4,@RightKey,@RightByte1,@RightByte2,@RightByte3,@RightByte4,@MidKey,@MidByte1,@MidByte2,@MidByte3,@MidByte4,@ForwardKey,@ForwardByte1,@ForwardByte2,@ForwardByte3,@ForwardByte4,@BackKey,@BackByte1,@BackByte2,@BackByte3,@BackByte4,@IncreaseKey,@IncreaseByte1,@IncreaseByte2,@IncreaseByte3,@IncreaseByte4,@ReduceKey,@ReduceByte1,@ReduceByte2,@ReduceByte3,@ReduceByte4,@RollerUpKey,@RollerUpByte1,@RollerUpByte2,@RollerUpByte3,@RollerUpByte4,@RollerDownKey,@RollerDownByte1,@RollerDownByte2,@RollerDownByte3,@RollerDownByte4,@DPILevel,@DPIData,@DPISwicth,@Reportrate,@Height,@HeightSwitch,@WheelLines,@DoubleClkSpeed,@MouseSpeed,@MouseSpeedaccuracy,@PointLines,@WheelPage,@Light,@Remarks_1,@Remarks_2,@Remarks_3,@Remarks_4,@Remarks_5,@Apply,@IsChooseLink,@linkName,@PID)";

            // True when the row was inserted; a values count that differs from the table's column
            // count, or any other SQLite error, is swallowed by ParamSaveData and gives false.
            return ParamSaveData(cmd, pars);
        }
    }
}
