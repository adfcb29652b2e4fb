/*
 * Tests the repositories against the database that TestDatabase.Open prepares: the version check
 * and seed rows, adding parts with their history, stock changes and their result codes, project
 * edits and cancel, history and attachment links, text with apostrophes, decimal amounts under a
 * comma culture, and how Create affects the default view. Each test makes its own rows, named with
 * a fresh GUID, so rows from different tests do not collide by name. Results are checked both in
 * the repositories' cached tables and by querying the database directly.
 */
using PartsBin.Configuration;
using PartsBin.Model;
using PartsBin.Repository;
using System;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using Xunit;
using static PartsBin.Repository.PartRepository;

namespace PartsBin.Tests
{
    /// <summary>
    /// The shipped database and the repositories beneath every screen.
    /// </summary>
    public class DataLayerTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test in the class.
        /// </summary>
        public DataLayerTests()
        {
            TestDatabase.Open();
        }

        /// <summary>
        /// Reads one attribute of a named settings entry. For example, Setting("DefaultLocation",
        /// "id") gives the location id that new parts are expected to receive.
        /// </summary>
        private static string Setting(string key, string attr) => ConfigMgr.Instance.settingProvider.GetSingleValue(key, attr);

        private static DataRow Stored(string sql, string id)
        {
            DataTable t = new DataTable("Check");
            MasterRepository.ExecuteQuery(t, sql, new SQLiteParameter("@Id", id));
            return t.Rows.Count > 0 ? t.Rows[0] : null;
        }

        /// <summary>
        /// Gives the Reason of each history entry in view order, so assertions compare the exact
        /// sequence of entries.
        /// </summary>
        private static string[] Reasons(DataView history) => history.Cast<DataRowView>().Select(r => r["Reason"].ToString()).ToArray();

        private static string NewPart(int stock)
        {
            // Each part gets a unique name, the given stock, an alert count of 2 and alerts
            // switched on. The new id is returned as a string.
            return MasterRepository._Part.AddNew("DL_" + Guid.NewGuid().ToString("N"), "0805", "resistor", stock, 2, true).ToString();
        }

        private static DataRowView NewSupplier()
        {
            // Adds the supplier through a new row of its table's view. After Add, that row's
            // SupplierId is what the price and order tests link to.
            DataRowView supplier = App.GetView(MasterRepository._Supplier.EntityDataTable).AddNew();
            supplier["Name"] = "DL_" + Guid.NewGuid().ToString("N");
            MasterRepository._Supplier.Add(supplier);
            return supplier;
        }

        [Fact]
        public void ShippedDatabase_PassesTheVersionCheck_LoadsAndHoldsTheSeedRowsTheSettingsName()
        {
            // A failed check would have cleared DatabaseLocation and fallen back to another file.
            string db = Setting("DatabaseLocation", "value");
            // The configured path must be this run's test file, and the connection string must
            // point at exactly that path.
            Assert.Contains("partsbin-tests-", db);
            Assert.Equal("Data Source=" + db, MasterRepository.ConnectionString);
            DataRow version = Stored("SELECT * FROM Version", null);
            // The stored version, written as Major.Minor, must match the DatabaseVersion that the
            // application config expects.
            Assert.Equal(ConfigMgr.Instance.appProvider.GetKeyValue("DatabaseVersion"), version["MajorVersion"] + "." + version["MinorVersion"]);

            Assert.True(MasterRepository._Part.EntityDataTable.Columns.Contains("Location"));
            Assert.Equal(typeof(int), MasterRepository._Part.EntityDataTable.Columns["CurrentStock"].DataType);
            Assert.True(MasterRepository._Tag.EntityDataTable.Columns.Contains("Content"));

            // The seed rows named by the settings must exist, and their names must match the names
            // the settings hold.
            Assert.Equal(Setting("DefaultLocation", "name"), MasterRepository._StorageLocation.GetByIdAsDataRowView(Setting("DefaultLocation", "id"))["Location"]);
            Assert.Equal(Setting("DefaultOrderStatus", "name"), MasterRepository._OrderStatusRepository.GetByIdAsDataRowView(Setting("DefaultOrderStatus", "id"))["Name"]);
            Assert.Equal("Researching", MasterRepository._ProjectStatusRepository.GetByIdAsDataRowView("1")["Name"]);
            Assert.NotNull(MasterRepository._ProjectStatusRepository.GetStatusByName("Pending"));
            Assert.NotNull(MasterRepository._ProjectStatusRepository.GetStatusByName("Completed"));
        }

        [Fact]
        public void AddNew_StoresThePartInTheDefaultLocation_WithAnAddedHistoryEntry()
        {
            string id = NewPart(10);

            DataRow part = Stored("select * from Part where PartId = @Id", id);
            // Compared as text, because the setting is a string while the column holds a number.
            Assert.Equal(Setting("DefaultLocation", "id"), part["StorageLocationId"].ToString());
            Assert.Equal(10, part["CurrentStock"]);
            Assert.Equal(true, part["AlertWhenLow"]);
            Assert.Equal(Setting("DefaultLocation", "name"), MasterRepository._Part.GetById(id)["Location"]);
            // A new part has exactly one history entry, and its reason is Added.
            Assert.Equal(new[] { ReasonCode.Added.ToString() }, Reasons(MasterRepository._PartHistory.GetAllPartHistoryForPartById(id)));
        }

        [Fact]
        public void UpdateCurrentStock_AddsAndTakes_RecordsEachChange_RefusesTooManyAndZero()
        {
            string id = NewPart(5);
            PartRepository parts = MasterRepository._Part;

            // Tracing the stock from 5: adding 3 gives 8, taking 2 gives 6, and taking 7 from 6
            // gives UR_GREATER with nothing changed. An amount of 0 gives UR_ZERO, and part id 0
            // gives UR_NULL.
            Assert.Equal(UpdateResult.UR_NORMAL, parts.UpdateCurrentStock(id, "3", UpdateCountDirection.Increase));
            Assert.Equal(UpdateResult.UR_NORMAL, parts.UpdateCurrentStock(id, "2", UpdateCountDirection.Decrease));
            Assert.Equal(UpdateResult.UR_GREATER, parts.UpdateCurrentStock(id, "7", UpdateCountDirection.Decrease));
            Assert.Equal(UpdateResult.UR_ZERO, parts.UpdateCurrentStock(id, "0", UpdateCountDirection.Increase));
            Assert.Equal(UpdateResult.UR_NULL, parts.UpdateCurrentStock("0", "1", UpdateCountDirection.Increase));

            // The stored row and the cached row both hold 6. Only the two accepted changes add
            // history after Added.
            Assert.Equal(6, Stored("select * from Part where PartId = @Id", id)["CurrentStock"]);
            Assert.Equal(6, parts.GetById(id)["CurrentStock"]);
            Assert.Equal(new[] { "Added", "InventoryAdd", "InventoryReduce" }, Reasons(MasterRepository._PartHistory.GetAllPartHistoryForPartById(id)));
        }

        [Fact]
        public void Project_AddEditStatusAndCancel_AreStored()
        {
            ProjectRepository projects = MasterRepository._ProjectRepository;
            // Add takes a title, a description and a status id, and returns the new project's id.
            string id = projects.Add("DL_project", "first", "1").ToString();
            Assert.Equal(new[] { "Added" }, Reasons(MasterRepository._ProjectHistoryRepository.GetAllProjectHistoryForProjectById(id)));

            // as the info tab: edits go into the cached row, ok saves them, cancel drops them
            projects.GetById(id)["Title"] = "DL_renamed";
            projects.Update(id, "DL_renamed", "second");
            projects.GetById(id)["Title"] = "not saved";
            // CancelUpdate drops the unsaved "not saved" title from the cached row, so the saved
            // title remains.
            projects.CancelUpdate();
            projects.UpdateStatus(id, "2");

            DataRow stored = Stored("select * from Project where ProjectId = @Id", id);
            // The stored row holds the saved title, the description passed to Update and the
            // status set afterwards.
            Assert.Equal("DL_renamed|second|2", stored["Title"] + "|" + stored["Description"] + "|" + stored["ProjectStatusId"]);
            Assert.Equal("DL_renamed", projects.GetById(id)["Title"]);
        }

        [Fact]
        public void ProjectHistoryAndAttachments_ListAndDelete()
        {
            string id = MasterRepository._ProjectRepository.Add("DL_project", "", "1").ToString();
            MasterRepository._ProjectHistoryRepository.Add(id, ReasonCode.Moved, "it's moved");
            DataView history = MasterRepository._ProjectHistoryRepository.GetAllProjectHistoryForProjectById(id);
            Assert.Equal("it's moved", history.Cast<DataRowView>().Last()["Comment"]);
            // Deleting the Moved entry leaves only the Added entry made when the project was
            // created.
            MasterRepository._ProjectHistoryRepository.Delete(history.Cast<DataRowView>().Last()["ProjectHistoryId"].ToString());
            Assert.Equal(new[] { "Added" }, Reasons(MasterRepository._ProjectHistoryRepository.GetAllProjectHistoryForProjectById(id)));

            long attachmentId = MasterRepository._Attachment.Add("0", "DL_" + Guid.NewGuid().ToString("N") + ".pdf", "sheet", "FILE");
            MasterRepository._ProjectAttachmentRepository.Add(id, attachmentId);
            // The project must show exactly one linked attachment, carrying the description and
            // type given to Attachment.Add.
            DataRowView linked = MasterRepository._ProjectAttachmentView.GetAllAttachmentForProjectById(id).Cast<DataRowView>().Single();
            Assert.Equal("sheet|FILE", linked["Description"] + "|" + linked["AttachmentType"]);
            MasterRepository._ProjectAttachmentRepository.Delete(linked["ProjectAttachmentId"].ToString());
            Assert.Empty(MasterRepository._ProjectAttachmentView.GetAllAttachmentForProjectById(id).Cast<DataRowView>());
        }

        [Fact]
        public void TextWithAnApostrophe_IsStoredAndCachedAsTyped()
        {
            // An apostrophe in the description must come back unchanged, both from the cache and
            // after an update from the database.
            string loc = MasterRepository._StorageLocation.Add("DL_" + Guid.NewGuid().ToString("N"), "O'Brien's shelf");
            Assert.Equal("O'Brien's shelf", MasterRepository._StorageLocation.GetById(loc)["Description"]);
            MasterRepository._StorageLocation.Update(loc, "DL_Jo's " + Guid.NewGuid().ToString("N"), "Jo's box");
            Assert.Equal("Jo's box", Stored("select * from StorageLocation where StorageLocationId = @Id", loc)["Description"]);

            string name = "DL_O'Brien's amp " + Guid.NewGuid().ToString("N");
            string id = MasterRepository._Part.AddNew(name, "0805", "", 1, 0, false).ToString();
            // The Added history comment embeds the part name exactly as typed.
            Assert.Equal("The component [" + name + "] has been added to inventory",
                MasterRepository._PartHistory.GetAllPartHistoryForPartById(id).Cast<DataRowView>().Single()["Comment"]);
            // saved twice from the editor, as the part keeps its cached row
            DataRow part = MasterRepository._Part.GetById(id);
            part["Comment"] = "first";
            MasterRepository._Part.Update(part);
            part["Comment"] = "second";
            // A second Update of the same cached row must also succeed, and the name must stay as
            // typed in both the cache and the database.
            MasterRepository._Part.Update(part);
            Assert.Equal(name, part["Name"]);
            Assert.Equal(name, Stored("select * from Part where PartId = @Id", id)["Name"]);

            // The order history table is loaded before the order is created, so that the order's
            // single Created entry can be read back.
            MasterRepository.LoadTable(MasterRepository._OrderHistory);
            string orderId = MasterRepository._OrderRepository.AddNew("O'Brien's order", NewSupplier()).ToString();
            Assert.Equal("The Order [O'Brien's order] has been created",
                MasterRepository._OrderHistory.GetAllOrderHistoryForOrderById(orderId).Cast<DataRowView>().Single()["Comment"]);
        }

        [Fact]
        public void FractionalAmounts_UnderACommaDecimalCulture_AreStored()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // decimal comma; its short dates still read back in the tables' locale
                CultureInfo.CurrentCulture = new CultureInfo("sv-SE");
                DataRowView supplier = NewSupplier();
                string partId = NewPart(1);
                DataRowView price = MasterRepository._PartPricing.Create();
                price["SupplierId"] = supplier["SupplierId"];
                price["Cost"] = 1.25m;
                string priceId = MasterRepository._PartPricing.Add(partId, price).ToString();
                // Reading back exactly 1.25, and later 2.5, checks that both insert and update
                // keep the fraction under a culture that writes 1,25.
                Assert.Equal(1.25m, Stored("select * from PartPricing where PriceId = @Id", priceId)["Cost"]);
                price["Cost"] = 2.5m;
                MasterRepository._PartPricing.Update(price);
                Assert.Equal(2.5m, Stored("select * from PartPricing where PriceId = @Id", priceId)["Cost"]);

                string orderId = MasterRepository._OrderRepository.AddNew("DL_order", supplier).ToString();
                string lineId = MasterRepository._OrderPartRepository.Add(orderId, partId).ToString();
                DataRow line = MasterRepository._OrderPartRepository.GetByPartIdAndOrderId(partId, orderId).Row;
                line["Cost"] = 1.25m;
                line["Total"] = 1.25m;
                line["IsChecked"] = true;
                MasterRepository._OrderPartRepository.Update(line);
                DataRow stored = Stored("select * from OrderPart where OrderPartId = @Id", lineId);
                Assert.Equal(new object[] { 1.25m, 1.25m, true }, new[] { stored["Cost"], stored["Total"], stored["IsChecked"] });
                // The part's order history view must also show the line's cost.
                Assert.Equal(1.25m, MasterRepository._PartOrderHistoryView.GetAllOrderPartHistoryForPartByPartId(partId)[0]["Cost"]);

                DataRowView drv = MasterRepository._OrderRepository.GetByIdAsDataRowView(orderId);
                // drv was read before UpdateTotal ran. After Update(drv) saves the shipping of
                // 1.25, the stored totals must still be the ones UpdateTotal wrote: 1.25 and 2.5.
                MasterRepository._OrderRepository.UpdateTotal(orderId, 1.25m, 2.5m);
                drv["ShippingAndHandling"] = 1.25m;
                MasterRepository._OrderRepository.Update(drv);
                stored = Stored("select * from PartOrder where OrderId = @Id", orderId);
                Assert.Equal(new object[] { 1.25m, 1.25m, 2.5m }, new[] { stored["PartTotal"], stored["ShippingAndHandling"], stored["OrderTotal"] });
            }
            finally
            {
                // Restored in finally so that a failed assertion does not leave later tests
                // running under the Swedish culture.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CreateAndTagLookup_GiveTheNewRowAndLeaveTheDefaultViewWhole()
        {
            foreach (RepositoryBase repo in new RepositoryBase[] { MasterRepository._PartPricing, MasterRepository._Supplier })
            {
                DataRowView first = repo.Create();
                DataRowView second = repo.Create();
                // Two Create calls must give two distinct rows and leave the default view's
                // RowStateFilter at CurrentRows.
                Assert.NotSame(first.Row, second.Row);
                Assert.Equal(DataViewRowState.CurrentRows, repo.DefaultView.RowStateFilter);
                // RejectChanges on a row that was added and never saved removes it from the table,
                // so these rows do not linger for later tests.
                first.Row.RejectChanges();
                second.Row.RejectChanges();
            }
            MasterRepository._Tag.SaveTag("DL_" + Guid.NewGuid().ToString("N"));
            MasterRepository._Tag.GetTagByContent("DL_" + Guid.NewGuid().ToString("N"));
            // Saving a tag and looking up an absent one must leave the tag view showing every row
            // of its table.
            Assert.Equal(MasterRepository._Tag.EntityDataTable.Rows.Count, MasterRepository._Tag.DefaultView.Count);
        }
    }
}
