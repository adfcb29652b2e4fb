/*
 * Tests the options screens and their repositories: adding, updating and deleting suppliers,
 * storage locations, external tools and widgets; the rules that block deletes and duplicates;
 * switching the database file; and saving settings. Checks go straight to the database through
 * Scalar, and names carry a random suffix so they do not clash with rows left by other tests.
 * Several tests drive the view models' commands with the same strings the toolbar buttons pass,
 * such as "delete" and "save".
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using PartsBin.Configuration;
using PartsBin.Repository;
using PartsBin.ViewModel;
using UtilitiesLibrary.Configuration;
using UtilitiesLibrary.Configuration.Providers;
using Xunit;

namespace PartsBin.Tests
{
    public class OptionsTests
    {
        public OptionsTests()
        {
            TestDatabase.Open();
        }

        private static string Scalar(string sql)
        {
            // Returns the first value of the query as text, or null when there is none.
            return MasterRepository.ExecuteScalar(new DataTable(), sql)?.ToString();
        }

        private static string Unique(string prefix)
        {
            // The prefix plus a space and eight hex digits, e.g. "Shelf 1a2b3c4d".
            return prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        [Fact]
        public void SupplierIsAddedUpdatedAndDeleted()
        {
            var repo = MasterRepository._Supplier;
            repo.GetAllAsView();
            DataRowView drv = App.GetView(repo.EntityDataTable).AddNew();
            drv["Name"] = Unique("Supplier");
            repo.Add(drv);
            // Add fills the new row's SupplierId, which the queries below use.
            string id = drv["SupplierId"].ToString();
            Assert.Equal(drv["Name"].ToString(), Scalar("select Name from Supplier where SupplierId=" + id));

            // The edit goes into the cached row, and Update without an argument saves it with the
            // apostrophe intact.
            repo.GetByIdAsDataRowView(id)["Comment"] = "Bob's parts";
            repo.Update();
            Assert.Equal("Bob's parts", Scalar("select Comment from Supplier where SupplierId=" + id));

            TestDatabase.Messages.Clear();
            // A second Update with nothing changed shows exactly one message.
            repo.Update();
            Assert.Single(TestDatabase.Messages);

            var vm = new SupplierViewModel();
            vm.SelectedItem = repo.GetByIdAsDataRowView(id);
            vm.ToolbarClickCommand.Execute("delete");
            Assert.Equal("0", Scalar("select count(*) from Supplier where SupplierId=" + id));
        }

        [Fact]
        public void SupplierUsedByAPriceIsNotDeleted()
        {
            var repo = MasterRepository._Supplier;
            repo.GetAllAsView();
            DataRowView drv = App.GetView(repo.EntityDataTable).AddNew();
            drv["Name"] = Unique("Supplier");
            repo.Add(drv);
            string id = drv["SupplierId"].ToString();
            long partId = MasterRepository._Part.AddNew(Unique("Part"), "", "", 1, 0, false);
            DataRowView price = MasterRepository._PartPricing.Create();
            price["SupplierId"] = id;
            price["Cost"] = 1;
            MasterRepository._PartPricing.Add(partId.ToString(), price);

            var vm = new SupplierViewModel();
            vm.SelectedItem = repo.GetByIdAsDataRowView(id);
            vm.ToolbarClickCommand.Execute("delete");
            // A supplier that a price still refers to stays in the database after delete.
            Assert.Equal("1", Scalar("select count(*) from Supplier where SupplierId=" + id));
        }

        [Fact]
        public void StorageLocationSaveRefusesDuplicateAndDefault()
        {
            var repo = MasterRepository._StorageLocation;
            repo.GetAllAsView();
            string name = Unique("Shelf");
            Assert.True(repo.Save(null, name, "first"));
            // Save with a null id adds a new location. The same name again returns false, and only
            // one row exists.
            Assert.False(repo.Save(null, name, "second"));
            Assert.Equal("1", Scalar("select count(*) from StorageLocation where Location='" + name + "'"));

            string defaultName = ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultLocation", "name");
            string count = Scalar("select count(*) from StorageLocation");
            TestDatabase.Messages.Clear();
            // The default location's name in lower case is refused as well, with one message and
            // no new row.
            repo.Save(null, defaultName.ToLower(), "copy");
            Assert.Single(TestDatabase.Messages);
            Assert.Equal(count, Scalar("select count(*) from StorageLocation"));
        }

        [Fact]
        public void DeletingStorageLocationMovesItsPartsToDefault()
        {
            var repo = MasterRepository._StorageLocation;
            repo.GetAllAsView();
            string name = Unique("Drawer");
            string locId = repo.Add(name, "");
            string partId = MasterRepository._Part.AddNew(Unique("Part"), "", "", 1, 0, false).ToString();
            MasterRepository._Part.Move(partId, locId, name);

            var vm = new StorageManagementViewModel();
            vm.SelectedItem = repo.GetByIdAsDataRowView(locId);
            vm.ToolbarClickCommand.Execute("delete");

            Assert.Equal("0", Scalar("select count(*) from StorageLocation where StorageLocationId=" + locId));
            Assert.Equal(ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultLocation", "id"),
                         Scalar("select StorageLocationId from Part where PartId=" + partId));
            // The cached part now shows the default location, and its RowState is Unchanged, so
            // the move left no pending edit in the cache.
            DataRow cached = MasterRepository._Part.EntityDataTable.Select("PartId=" + partId)[0];
            Assert.Equal(ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultLocation", "name"), cached["Location"].ToString());
            Assert.Equal(DataRowState.Unchanged, cached.RowState);
        }

        [Fact]
        public void SwitchingToAnotherDatabaseAndBackListsEachFilesLocationsAndSavesAgain()
        {
            string first = ConfigMgr.Instance.settingProvider.GetSingleValue("DatabaseLocation", "value");
            string second = Path.Combine(Path.GetDirectoryName(first), Guid.NewGuid().ToString("N") + ".db");
            // A copy of the shipped database serves as a second file to switch to.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "PartsBin.db"), second);
            string shelf = MasterRepository._StorageLocation.Add(Unique("Shelf"), "");
            var vm = new OptionsViewModel();

            vm.DatabaseLocation = second;
            vm.OptionsButtonClickCommand.Execute("save");
            // After saving, the location list matches the count in the file that is now open.
            Assert.Equal(Scalar("select count(*) from StorageLocation"), vm.LocationView.Count.ToString());

            vm.DatabaseLocation = first;
            vm.OptionsButtonClickCommand.Execute("save");
            Assert.Equal(Scalar("select count(*) from StorageLocation"), vm.LocationView.Count.ToString());
            // The shelf added to the first file is listed again after switching back to it.
            Assert.Contains(vm.LocationView.Cast<DataRowView>(), r => r["StorageLocationId"].ToString() == shelf);
        }

        [Fact]
        public void ExternalToolIsAddedFoundUpdatedAndDeleted()
        {
            var repo = MasterRepository._ExternalTool;
            repo.GetAllAsView();
            string ext = Guid.NewGuid().ToString("N").Substring(0, 6);
            DataRowView drv = App.GetView(repo.EntityDataTable).AddNew();
            drv["Title"] = "Viewer";
            drv["FileExtension"] = ext;
            drv["Command"] = "viewer.exe";
            long id = repo.Add(drv);
            Assert.True(id > 0);

            var rows = repo.GetByExtension(ext);
            Assert.Single(rows);
            Assert.Equal("viewer.exe", rows[0]["Command"].ToString());
            // A lookup that finds no rows returns null, not an empty list.
            Assert.Null(repo.GetByExtension(ext + "x"));

            // The table is read again before the row is fetched by id.
            repo.GetAllAsView();
            DataRowView row = repo.GetByIdAsDataRowView(id.ToString());
            row["Parameters"] = "/p";
            repo.Update(row);
            Assert.Equal("/p", Scalar("select Parameters from ExternalTool where ExternalToolId=" + id));

            repo.Delete(id.ToString());
            // After the delete, the extension finds no tool.
            Assert.Null(repo.GetByExtension(ext));
        }

        [Fact]
        public void ExternalWidgetIsAddedFoundUpdatedAndDeleted()
        {
            var repo = MasterRepository._ExternalWidget;
            repo.GetAllAsView();
            string type = Unique("TYPE");
            DataRowView drv = App.GetView(repo.EntityDataTable).AddNew();
            drv["Title"] = "Calculator";
            drv["WidgetType"] = type;
            drv["Command"] = "calc.exe";
            long id = repo.Add(drv);
            Assert.True(id > 0);

            var rows = repo.GetByType(type);
            Assert.Single(rows);
            Assert.Equal("calc.exe", rows[0]["Command"].ToString());

            repo.GetAllAsView();
            DataRowView row = repo.GetByIdAsDataRowView(id.ToString());
            row["Parameters"] = "-x";
            repo.Update(row);
            Assert.Equal("-x", Scalar("select Parameters from ExternalWidget where ExternalWidgetId=" + id));

            repo.Delete(id.ToString());
            // After the delete, the type finds no widget.
            Assert.Null(repo.GetByType(type));
        }

        [Fact]
        public void SavedSettingsAreReadBackAfterReload()
        {
            string backups = Unique("backups");
            var vm = new OptionsViewModel();
            vm.BackupLocation = backups;
            vm.FilterType = "Ends With";
            vm.OptionsButtonClickCommand.Execute("save");

            // ConfigMgr has no reload, so the file is read as the program reads it on its next start.
            string path = typeof(ConfigMgr).Assembly.Location + ".config";
            var files = new ConfigFileManager();
            var settings = files.AddProvider<SettingProvider>(files.Load(path), path, "settings", "PartsBinSettings");
            Assert.Equal(backups, settings.GetSingleValue("BackupLocation", "value"));
            Assert.Equal("Ends With", settings.GetSingleValue("FilterType", "value"));
        }
    }
}
