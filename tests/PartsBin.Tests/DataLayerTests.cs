using PartsBin.Configuration;
using PartsBin.Model;
using PartsBin.Repository;
using System;
using System.Data;
using System.Data.SQLite;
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
        public DataLayerTests()
        {
            TestDatabase.Open();
        }

        private static string Setting(string key, string attr) => ConfigMgr.Instance.settingProvider.GetSingleValue(key, attr);

        private static DataRow Stored(string sql, string id)
        {
            DataTable t = new DataTable("Check");
            MasterRepository.ExecuteQuery(t, sql, new SQLiteParameter("@Id", id));
            return t.Rows.Count > 0 ? t.Rows[0] : null;
        }

        private static string[] Reasons(DataView history) => history.Cast<DataRowView>().Select(r => r["Reason"].ToString()).ToArray();

        private static string NewPart(int stock)
        {
            return MasterRepository._Part.AddNew("DL_" + Guid.NewGuid().ToString("N"), "0805", "resistor", stock, 2, true).ToString();
        }

        [Fact]
        public void ShippedDatabase_PassesTheVersionCheck_LoadsAndHoldsTheSeedRowsTheSettingsName()
        {
            // A failed check would have cleared DatabaseLocation and fallen back to another file.
            string db = Setting("DatabaseLocation", "value");
            Assert.Contains("partsbin-tests-", db);
            Assert.Equal("Data Source=" + db, MasterRepository.ConnectionString);
            DataRow version = Stored("SELECT * FROM Version", null);
            Assert.Equal(ConfigMgr.Instance.appProvider.GetKeyValue("DatabaseVersion"), version["MajorVersion"] + "." + version["MinorVersion"]);

            Assert.True(MasterRepository._Part.EntityDataTable.Columns.Contains("Location"));
            Assert.Equal(typeof(int), MasterRepository._Part.EntityDataTable.Columns["CurrentStock"].DataType);
            Assert.True(MasterRepository._Tag.EntityDataTable.Columns.Contains("Content"));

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
            Assert.Equal(Setting("DefaultLocation", "id"), part["StorageLocationId"].ToString());
            Assert.Equal(10, part["CurrentStock"]);
            Assert.Equal(true, part["AlertWhenLow"]);
            Assert.Equal(Setting("DefaultLocation", "name"), MasterRepository._Part.GetById(id)["Location"]);
            Assert.Equal(new[] { ReasonCode.Added.ToString() }, Reasons(MasterRepository._PartHistory.GetAllPartHistoryForPartById(id)));
        }

        [Fact]
        public void UpdateCurrentStock_AddsAndTakes_RecordsEachChange_RefusesTooManyAndZero()
        {
            string id = NewPart(5);
            PartRepository parts = MasterRepository._Part;

            Assert.Equal(UpdateResult.UR_NORMAL, parts.UpdateCurrentStock(id, "3", UpdateCountDirection.Increase));
            Assert.Equal(UpdateResult.UR_NORMAL, parts.UpdateCurrentStock(id, "2", UpdateCountDirection.Decrease));
            Assert.Equal(UpdateResult.UR_GREATER, parts.UpdateCurrentStock(id, "7", UpdateCountDirection.Decrease));
            Assert.Equal(UpdateResult.UR_ZERO, parts.UpdateCurrentStock(id, "0", UpdateCountDirection.Increase));
            Assert.Equal(UpdateResult.UR_NULL, parts.UpdateCurrentStock("0", "1", UpdateCountDirection.Increase));

            Assert.Equal(6, Stored("select * from Part where PartId = @Id", id)["CurrentStock"]);
            Assert.Equal(6, parts.GetById(id)["CurrentStock"]);
            Assert.Equal(new[] { "Added", "InventoryAdd", "InventoryReduce" }, Reasons(MasterRepository._PartHistory.GetAllPartHistoryForPartById(id)));
        }

        [Fact]
        public void Project_AddEditStatusAndCancel_AreStored()
        {
            ProjectRepository projects = MasterRepository._ProjectRepository;
            string id = projects.Add("DL_project", "first", "1").ToString();
            Assert.Equal(new[] { "Added" }, Reasons(MasterRepository._ProjectHistoryRepository.GetAllProjectHistoryForProjectById(id)));

            // as the info tab: edits go into the cached row, ok saves them, cancel drops them
            projects.GetById(id)["Title"] = "DL_renamed";
            projects.Update(id, "DL_renamed", "second");
            projects.GetById(id)["Title"] = "not saved";
            projects.CancelUpdate();
            projects.UpdateStatus(id, "2");

            DataRow stored = Stored("select * from Project where ProjectId = @Id", id);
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
            MasterRepository._ProjectHistoryRepository.Delete(history.Cast<DataRowView>().Last()["ProjectHistoryId"].ToString());
            Assert.Equal(new[] { "Added" }, Reasons(MasterRepository._ProjectHistoryRepository.GetAllProjectHistoryForProjectById(id)));

            long attachment = MasterRepository._Attachment.Add("0", "DL_" + Guid.NewGuid().ToString("N") + ".pdf", "sheet", "FILE");
            MasterRepository._ProjectAttachmentRepository.Add(id, attachment);
            DataRowView linked = MasterRepository._ProjectAttachmentView.GetAllAttachmentForProjectById(id).Cast<DataRowView>().Single();
            Assert.Equal("sheet|FILE", linked["Description"] + "|" + linked["AttachmentType"]);
            MasterRepository._ProjectAttachmentRepository.Delete(linked["ProjectAttachmentId"].ToString());
            Assert.Empty(MasterRepository._ProjectAttachmentView.GetAllAttachmentForProjectById(id).Cast<DataRowView>());
        }
    }
}
