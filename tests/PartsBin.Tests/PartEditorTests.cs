/*
 * Tests the part editor: saving parts and their tags, the low-stock prompt, moving parts,
 * pictures, history, attachments, prices and the input validation rules. Each test creates a part
 * with a random name and makes it ComponentManager's current part, which the editor view models
 * read when constructed. The tests drive those view models or ComponentManager, then read the part
 * back from the repository to check what was stored. Messages and dialog answers go through
 * TestDatabase, where tests clear them or set a reply before the call that raises them.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PartsBin.Configuration;
using PartsBin.Managers;
using PartsBin.Model;
using PartsBin.Repository;
using PartsBin.UserControls.ViewModel;
using PartsBin.ValidationRules;
using Xunit;

namespace PartsBin.Tests
{
    public class PartEditorTests
    {
        public PartEditorTests()
        {
            // xUnit builds a new instance for each test, so the database is opened before every
            // test.
            TestDatabase.Open();
        }

        private static string NewPart(int count = 10, int alert = 1)
        {
            // The name carries a full GUID, so it does not clash with parts from other tests. The
            // given count and alert level are stored, and the new part becomes the current
            // component.
            string id = MasterRepository._Part.AddNew("PE_" + Guid.NewGuid().ToString("N"), "pkg", "desc", count, alert, false).ToString();
            ComponentManager.SetComponent(id);
            return id;
        }

        private static DataRow StoredPart(string id)
        {
            // Single asserts that exactly one stored row has this id.
            return MasterRepository._Part.GetAllAsView().Table.Select("PartId = " + id).Single();
        }

        [Fact]
        public void SavePart_StoresFields_AddsAndRemovesTags_DropsOrphanedTags()
        {
            string id = NewPart();
            // The tags are random, so no other part shares them and b is left unused once this
            // part drops it.
            string a = "ta" + Guid.NewGuid().ToString("N").Substring(0, 10), b = "tb" + Guid.NewGuid().ToString("N").Substring(0, 10);

            ComponentManager.CurrentPart["Description"] = "changed";
            // Tags are passed as one comma-separated string; saving with "a,b" links both tags to
            // the part.
            Assert.True(ComponentManager.SavePart(a + "," + b));
            Assert.Equal("changed", StoredPart(id)["Description"].ToString());
            Assert.Equal(new[] { a, b }, MasterRepository._PartTag.GetAllTagByPartId(id).Cast<DataRowView>().Select(r => r["Content"].ToString()).OrderBy(s => s));

            ComponentManager.SetComponent(id);
            // Saving with only a removes the link to b. Because no part uses b any longer, b is
            // expected to be gone from the tag table, while a stays.
            Assert.True(ComponentManager.SavePart(a));
            Assert.Equal(a, ComponentManager.Tags);
            var tags = MasterRepository._Tag.GetAllAsView().Table.Rows.Cast<DataRow>().Select(r => r["Content"].ToString()).ToList();
            Assert.Contains(a, tags);
            Assert.DoesNotContain(b, tags);
        }

        [Fact]
        public void SavePart_LowStockDeclined_SavesNothing()
        {
            // A count of 2 is below the alert level of 5, which triggers a confirmation prompt
            // when saving.
            string id = NewPart(count: 2, alert: 5);
            ComponentManager.CurrentPart["Description"] = "not saved";
            // Answering No makes SavePart return false and leaves the stored description at
            // "desc".
            TestDatabase.Answer = DialogResult.No;

            Assert.False(ComponentManager.SavePart(""));
            Assert.Equal("desc", StoredPart(id)["Description"].ToString());
        }

        [Fact]
        public void MovePart_MovesThePartAndRecordsIt()
        {
            string id = NewPart();
            string loc = MasterRepository._StorageLocation.Add("PE_loc_" + Guid.NewGuid().ToString("N"), "d");

            // The move must change StorageLocationId and write a Moved entry to the part's
            // history.
            ComponentManager.MovePart(MasterRepository._StorageLocation.GetById(loc));

            Assert.Equal(loc, StoredPart(id)["StorageLocationId"].ToString());
            Assert.Contains(MasterRepository._PartHistory.GetAllPartHistoryForPartById(id).Cast<DataRowView>(), r => r["Reason"].ToString() == ReasonCode.Moved.ToString());
        }

        /// <summary>
        /// Opens the part in the editor as its info tab does, and types a description.
        /// </summary>
        private static PartInfoTabControlViewModel TypeDescription(string id, string text)
        {
            ComponentManager.SetComponent(id);
            var vm = new PartInfoTabControlViewModel();
            vm.RowView["Description"] = text;
            return vm;
        }

        [Fact]
        public void Ok_SavesThePartInTheEditor_NotOneOpenedBefore()
        {
            string a = NewPart(), b = NewPart();
            TypeDescription(a, "left");

            // Each call to TypeDescription makes its part current. OK must save only part b, the
            // part open in the editor when OK runs. The unsaved edit on a must not be saved with
            // it, and afterwards the current row reads as Unchanged.
            TypeDescription(b, "saved").PartInfoTabToolbarClickCommand.Execute("ok");

            Assert.Equal(DataRowState.Unchanged, ComponentManager.CurrentPart.Row.RowState);
            Assert.Equal("saved", StoredPart(b)["Description"].ToString());
            Assert.Equal("desc", StoredPart(a)["Description"].ToString());
        }

        [Fact]
        public void Ok_SavesAnEditTypedBeforeAMove()
        {
            string id = NewPart();
            string loc = MasterRepository._StorageLocation.Add("PE_loc_" + Guid.NewGuid().ToString("N"), "d");
            var vm = TypeDescription(id, "typed");

            // The move runs between typing and OK. The typed description must survive it, and both
            // the description and the new location must be stored.
            ComponentManager.MovePart(MasterRepository._StorageLocation.GetById(loc));
            vm.PartInfoTabToolbarClickCommand.Execute("ok");

            Assert.Equal("typed", StoredPart(id)["Description"].ToString());
            Assert.Equal(loc, StoredPart(id)["StorageLocationId"].ToString());
        }

        [Fact]
        public void DeletedPicture_ShowsThePlaceholder()
        {
            string id = NewPart();
            // The part is given a picture file first, so the first delete removes a real picture.
            MasterRepository._Part.UpdateImageFile(id, "pic.png");
            var vm = new PartInfoTabControlViewModel();
            string placeholder = ConfigMgr.Instance.appProvider.GetKeyValue("NoImageLocation");

            // After the delete the editor shows the placeholder path from the NoImageLocation
            // setting.
            vm.ImageButtonClickCommand.Execute("delete");
            Assert.Equal(placeholder, vm.RowView["Filename"].ToString());

            // A new editor shows the placeholder for a part with no picture. Deleting it is
            // refused with one message, and the stored Filename stays empty.
            vm = new PartInfoTabControlViewModel();
            Assert.Equal(placeholder, vm.RowView["Filename"].ToString());
            TestDatabase.Messages.Clear();
            vm.ImageButtonClickCommand.Execute("delete");
            Assert.Equal(new[] { "Default Image cannot be deleted." }, TestDatabase.Messages);
            Assert.Equal("", StoredPart(id)["Filename"].ToString());
        }

        [Fact]
        public void PartHistoryTab_DeletesCheckedEntries()
        {
            string id = NewPart();
            MasterRepository._PartHistory.Add(id, ReasonCode.Moved, "moved");
            var vm = new PartHistoryTabControlViewModel(id);

            // Ticking all entries and running the toolbar command removes every history entry of
            // the part.
            vm.CheckBoxClickCommand.Execute(true);
            vm.PartHistoryToolbarClickCommand.Execute(null);
            Assert.Empty(MasterRepository._PartHistory.GetAllPartHistoryForPartById(id));

            TestDatabase.Messages.Clear();
            // With nothing left to delete, the same command raises exactly one message.
            vm.PartHistoryToolbarClickCommand.Execute(null);
            Assert.Single(TestDatabase.Messages);
        }

        [Fact]
        public void Attachment_AddUpdateAndDelete()
        {
            string id = NewPart();
            string fn = Path.Combine(Path.GetTempPath(), "PE_" + Guid.NewGuid().ToString("N") + ".txt");

            // as AttachmentInputWindowViewModel saves a new attachment, then an edit
            long aid = MasterRepository._Attachment.Add(id, fn, "d", "FILE");
            Assert.Equal(aid, MasterRepository._Attachment.Add(id, fn, "again", "FILE"));
            MasterRepository._PartAttachment.Add(id, aid);
            DataView view = MasterRepository._PartAttachmentView.GetAllAttachmentForPartById(id);
            Assert.Equal(fn, view.Cast<DataRowView>().Single()["Filename"].ToString());

            // The attachment table and the part's attachment view are updated by separate calls.
            // The expected results: a stored type of "LINK", and the view fetched before the
            // update showing the new description.
            MasterRepository._Attachment.Update(aid.ToString(), fn + "2", "link", "d2");
            MasterRepository._PartAttachmentView.Update(aid.ToString(), fn + "2", "LINK", "d2");
            Assert.Equal("LINK", MasterRepository._Attachment.GetAttachmentByFilename(fn + "2")["AttachmentType"].ToString());
            Assert.Equal("d2", view.Cast<DataRowView>().Single()["Description"].ToString());

            // the file may be linked to other parts and projects, so removing a link keeps it
            File.WriteAllText(fn + "2", "");
            ComponentManager.SetComponent(id);
            var vm = new AttachmentTabControlViewModel();
            vm.SelectedAttachment = vm.AttachmentView[0];
            // Deleting through the tab removes the part's link only, and the file on disk is still
            // there afterwards.
            vm.AttachmentTabToolbarClickCommand.Execute("delete");
            Assert.Empty(MasterRepository._PartAttachmentView.GetAllAttachmentForPartById(id));
            Assert.True(File.Exists(fn + "2"));

            // open, and a double-click on an empty area, with nothing selected
            TestDatabase.Messages.Clear();
            vm.SelectedAttachment = null;
            // "goto" and a null parameter are both run with no selection, and together they must
            // raise exactly one message.
            vm.AttachmentTabToolbarClickCommand.Execute("goto");
            vm.AttachmentTabToolbarClickCommand.Execute(null);
            Assert.Equal(new[] { "Nothing is selected. " }, TestDatabase.Messages);
            File.Delete(fn + "2");
        }

        [Fact]
        public void Price_AddUpdateAndDelete()
        {
            string id = NewPart();
            // The result of ExecuteNonQuery is used as the new supplier's id.
            long sid = MasterRepository.ExecuteNonQuery(MasterRepository._Supplier.EntityDataTable, "INSERT INTO Supplier (Name) VALUES (@Name)", new SQLiteParameter("@Name", "PE_sup"));

            // as the prices tab and PartPricingInputWindowViewModel add, then edit a price
            DataRowView price = MasterRepository._PartPricing.Create();
            price["SupplierId"] = sid;
            price["Cost"] = 1.5m;
            MasterRepository._PartPricing.Add(id, price);
            var vm = new PartPricingTabControlViewModel();
            // A new tab view shows the price with the supplier's name joined in.
            Assert.Equal("PE_sup", vm.PriceView[0]["SupplierName"].ToString());

            // The edit is made on the tab's row and stored through Update. A new tab must then
            // read back 2.5.
            vm.PriceView[0]["Cost"] = 2.5m;
            MasterRepository._PartPricing.Update(vm.PriceView[0]);
            vm = new PartPricingTabControlViewModel();
            Assert.Equal(2.5m, Convert.ToDecimal(vm.PriceView[0]["Cost"]));

            vm.SelectedPrice = vm.PriceView[0];
            // Deleting the selected price leaves the part with no prices.
            vm.PartPricingTabToolbarClickCommand.Execute("delete");
            Assert.Empty(new PartPricingTabControlViewModel().PriceView);
        }

        [Fact]
        public void ValidationRules_RefuseBadInput()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            // A value with trailing letters fails the integer rule, and "1.5" passes the decimal
            // rule under the invariant culture.
            Assert.False(new IntValidationRule().Validate("12x", c).IsValid);
            Assert.True(new IntValidationRule().Validate("12", c).IsValid);
            Assert.False(new DecimalValidationRule().Validate("abc", c).IsValid);
            Assert.True(new DecimalValidationRule().Validate("1.5", c).IsValid);
            // Each tag may be at most 20 characters: a 21-character tag after "ok," fails, and a
            // 20-character one passes.
            Assert.False(new TagMaxLengthRule().Validate("ok," + new string('x', 21), c).IsValid);
            Assert.True(new TagMaxLengthRule().Validate("ok," + new string('x', 20), c).IsValid);
        }
    }
}
