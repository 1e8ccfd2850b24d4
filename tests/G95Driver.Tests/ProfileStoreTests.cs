/*
 * Each test gets its own temporary copy of the shipped Profile.db, points KBSQLManage's static
 * path at it and deletes it afterwards, so writes in one test never show in another. The seed
 * holds one active profile, ID 1 and named "Profile 1". The tests check mouse parameters, macros,
 * key lists, and profile rename, switch and delete against it.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using G95Driver.Cmd;
using Xunit;

namespace G95Driver.Tests
{
    /// <summary>
    /// KBSQLManage against a copy of the shipped Profile.db. The store's path is static, so these
    /// tests run one at a time.
    /// </summary>
    [Collection("Profile.db")]
    public class ProfileStoreTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID name keeps this copy from colliding with any other, since File.Copy refuses
        /// to overwrite.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        public ProfileStoreTests()
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "DataFile", "Profile", "Profile.db"), path);
            KBSQLManage.KBSqlPath = path;
        }

        public void Dispose()
        {
            // Pooled SQLite connections can keep the file open, so clearing the pools first lets
            // File.Delete remove it.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            File.Delete(path);
        }

        private static Macro NewMacro(int id, string name)
        {
            var steps = new ObservableCollection<LayerItem>
            {
                new LayerItem { EventType = LayerItem.KeyDown, KeyValue = 0x41, Delay = 100 },
                new LayerItem { EventType = LayerItem.MouseMoveWithPoint, PointX = 300, PointY = 20, Delay = 10 },
            };
            // The two steps are of different kinds, so the read-back checks both the type and the
            // position fields.
            return new Macro { MacroID = id, MacroName = name, RepeateTime = 242, MacroItemData = new MacroDatas(steps) };
        }

        [Fact]
        public void SeedProfileIsActiveWithItsMouseParameters()
        {
            // Single fails unless the seed holds exactly one profile.
            DataRow row = KBSQLManage.SelectData(null, KBSQLManage.SaveType.ProfileSelectAll, null).Rows.Cast<DataRow>().Single();
            Assert.True(Convert.ToBoolean(row["IsUsing"]));
            MouseParameter p = KBSQLManage.FindMouseParameter(Convert.ToInt32(row["ProfileID"]));
            Assert.Equal(new[] { 9, 18, 27, 36, 72, 135 }, new[] { p.DPIData1, p.DPIData2, p.DPIData3, p.DPIData4, p.DPIData5, p.DPIData6 });
            Assert.Equal(1000, p.ReportingRate);
            Assert.Equal(500, p.DoubleClick);
            // The seed's DPI switch setting reads back as 0.
            Assert.Equal(0, KBSQLManage.ReaderSwitchDPISetting());
        }

        [Fact]
        public void SavedMouseParametersReadBack()
        {
            MouseParameter p = KBSQLManage.FindMouseParameter(1);
            p.DPIData3 = 54;
            p.ReportingRate = 250;
            KBSQLManage.SaveDPIAndRP(p, "Profile 1", 1);
            MouseParameter back = KBSQLManage.FindMouseParameter(1);
            Assert.Equal(54, back.DPIData3);
            Assert.Equal(250, back.ReportingRate);
            // An unknown profile ID gives null rather than defaults.
            Assert.Null(KBSQLManage.FindMouseParameter(99));
        }

        [Fact]
        public void MacroIsInsertedRenamedUpdatedAndDeleted()
        {
            Macro macro = NewMacro(3, "Macro 3");
            // MacroDataMethod picks insert, rename, step update or delete by MacroManageType, and
            // returns 1 for each of them here.
            Assert.Equal(1, KBSQLManage.MacroDataMethod(macro, KBSQLManage.MacroManageType.MacroItemData, 1));
            Macro stored = KBSQLManage.LoadAllMacroInProfile(1).Single();
            Assert.Equal("Macro 3", stored.MacroName);
            Assert.Equal(242, stored.RepeateTime);
            Assert.Equal(new[] { LayerItem.KeyDown, LayerItem.MouseMoveWithPoint }, stored.MacroItemData.MacroLayers.Select(l => l.EventType));
            Assert.Equal(300, stored.MacroItemData.MacroLayers[1].PointX);
            // SelectMacro finds the macro by profile name and macro name, and gives back the
            // stored MacroID.
            Assert.Equal(3, KBSQLManage.SelectMacro("Profile 1", "Macro 3").Single().MacroID);

            macro.MacroName = "Renamed";
            Assert.Equal(1, KBSQLManage.MacroDataMethod(macro, KBSQLManage.MacroManageType.UpMacroNameData, 1));
            macro.MacroItemData.MacroLayers.RemoveAt(0);
            // The step update writes the shortened list, so one step reads back.
            Assert.Equal(1, KBSQLManage.MacroDataMethod(macro, KBSQLManage.MacroManageType.UpMacroItemData, 1));
            stored = KBSQLManage.LoadAllMacroInProfile(1).Single();
            Assert.Equal("Renamed", stored.MacroName);
            Assert.Single(stored.MacroItemData.MacroLayers);

            Assert.Equal(1, KBSQLManage.MacroDataMethod(macro, KBSQLManage.MacroManageType.DelMacro, 1));
            Assert.Empty(KBSQLManage.LoadAllMacroInProfile(1));
        }

        [Fact]
        public void KeyListSavedByProfileNameReadsBack()
        {
            var keys = new ObservableCollection<KeyCommon> { new KeyCommon { FunctionID = 8, KeyText = "DPI+" } };
            KBSQLManage.KeyDataSave(keys, "Profile 1");
            Assert.Equal(8, KBSQLManage.ReadTesting("Profile 1", 1).Single().FunctionID);
        }

        [Fact]
        public void RenameWithWrongOldNameChangesNothing()
        {
            // The rename applies only when the old name matches. A wrong name returns 0 and leaves
            // the row, and the right one returns 1.
            Assert.Equal(0, KBSQLManage.UpdateProfileName(1, "New name", "Not the name"));
            Assert.Equal(1, KBSQLManage.UpdateProfileName(1, "New name", "Profile 1"));
            Assert.Equal("New name", KBSQLManage.SelectData(null, KBSQLManage.SaveType.ProfileSelectAll, null).Rows[0]["ProfileName"]);
        }

        [Fact]
        public void SwitchToUnknownProfileKeepsTheActiveOne()
        {
            // An unknown name must not clear IsUsing on the active profile.
            KBSQLManage.SwitchProfile("No such profile");
            Assert.True(Convert.ToBoolean(KBSQLManage.SelectData(null, KBSQLManage.SaveType.ProfileSelectAll, null).Rows[0]["IsUsing"]));
        }

        [Fact]
        public void DeletingAProfileDeletesItsMacros()
        {
            KBSQLManage.MacroDataMethod(NewMacro(1, "Macro 1"), KBSQLManage.MacroManageType.MacroItemData, 1);
            // Deleting profile 1 removes its macros too and leaves no profile row in the seed.
            KBSQLManage.DelProfileAndMacro(1);
            Assert.Empty(KBSQLManage.LoadAllMacroInProfile(1));
            Assert.Equal(0, KBSQLManage.SelectData(null, KBSQLManage.SaveType.ProfileSelectAll, null).Rows.Count);
        }
    }
}
