/*
 * Tests the main window's logic without the window itself: PartFilterManager's alert, query, tag
 * and location filters and their reset, the status count, selection of a newly saved part, and the
 * toolbar's delete. Each test names its parts with a fresh prefix, and Mine keeps only those rows,
 * so other parts in the shared tables do not affect the assertions.
 */
using PartsBin.Configuration;
using PartsBin.Events;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands.MainVM;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PartsBin.Tests
{
    /// <summary>
    /// What the main window does beneath the window: the part list's filters and the toolbar's delete.
    /// </summary>
    public class MainWindowTests
    {
        /// <summary>
        /// "mw" plus eight hex digits, new for each test instance.
        /// </summary>
        private readonly string key = "mw" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public MainWindowTests()
        {
            TestDatabase.Open();
        }

        private static string AddPart(string name, int count, int alertCount, bool alert)
        {
            return MasterRepository._Part.AddNew(name, "pkg", "desc", count, alertCount, alert).ToString();
        }

        /// <summary>
        /// What the "delete" button runs. Execute itself cannot be called here: it also names the
        /// toolbar's windows, whose WPF assemblies do not load on this machine.
        /// </summary>
        private static void Delete(MainWindowViewModel vm)
        {
            // Calls the private DeletePart directly through reflection.
            typeof(MainToolBarClickCommand).GetMethod("DeletePart", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(vm.MainToolBarClickCommand, null);
        }

        private List<string> Mine(DataView view)
        {
            // Names under this test's prefix, sorted, so the order of rows in the view does not
            // matter.
            return view.Cast<DataRowView>().Select(r => r["Name"].ToString()).Where(n => n.StartsWith(key)).OrderBy(n => n).ToList();
        }

        [Fact]
        public void AlertShowsOnlyPartsBelowTheirAlertCountThenResetShowsAll()
        {
            AddPart(key + "low", 2, 5, true);
            AddPart(key + "at", 5, 5, true);
            AddPart(key + "off", 1, 5, false);

            DataView view = PartFilterManager.GetAllAlerted();
            // Only "low" appears: 2 is below its alert count of 5, "at" has 5, which is not below
            // 5, and "off" has alerts switched off.
            Assert.Equal(new[] { key + "low" }, Mine(view));

            PartFilterManager.ResetFilter();
            // The reset applies to the same view object that was returned earlier.
            Assert.Equal(3, Mine(view).Count);
        }

        [Fact]
        public void QueryFiltersThePartsAndABadQueryIsShown()
        {
            AddPart(key + "a", 1, 0, false);
            AddPart(key + "b", 1, 0, false);
            DataView view = PartFilterManager.GetAllAlerted();

            PartFilterManager.GetSearchResults("Name like '" + key + "a%'");
            Assert.Equal(new[] { key + "a" }, Mine(view));

            // The malformed query shows exactly one message and leaves the previous filter in
            // place.
            PartFilterManager.GetSearchResults("Name like");
            Assert.Single(TestDatabase.Messages);
            Assert.Equal(new[] { key + "a" }, Mine(view));
            PartFilterManager.ResetFilter();
        }

        [Fact]
        public void ChoosingATagOrALocationShowsOnlyItsPartsAndResetShowsAll()
        {
            string tagged = AddPart(key + "t", 1, 0, false);
            AddPart(key + "u", 1, 0, false);
            ComponentManager.SetComponent(tagged);
            ComponentManager.SaveTags(key);
            string locationId = MasterRepository._StorageLocation.Add(key, "shelf");
            // The tagged part is also moved to a new location named with the key, so the location
            // filter later selects it.
            MasterRepository._Part.Move(tagged, locationId, key);
            var vm = new MainWindowViewModel();

            DataRowView tag = vm.TagView.Cast<DataRowView>().Single(r => r["Content"].ToString() == key);
            vm.SelectedTag = tag;
            Assert.Equal(new[] { key + "t" }, Mine(vm.PartView));
            // The status count follows the filtered rows.
            Assert.Equal("Parts: 1", vm.StatusCount);

            // The reset is announced once the view shows every part again.
            int shownWhenAnnounced = 0;
            // Records how many of this test's parts are visible at the moment the update event is
            // published.
            App.g_eventAggregator.GetEvent<UpdateControlEvent>().Subscribe(m => shownWhenAnnounced = Mine(vm.PartView).Count);
            PartFilterManager.ResetFilter();
            Assert.Equal(2, Mine(vm.PartView).Count);
            Assert.Equal(2, shownWhenAnnounced);
            // After a reset, choosing the same tag filters again.
            vm.SelectedTag = tag;
            Assert.Equal(new[] { key + "t" }, Mine(vm.PartView));
            PartFilterManager.ResetFilter();

            vm.SelectedLocation = vm.LocationView.Cast<DataRowView>().Single(r => r["Location"].ToString() == key);
            Assert.Equal(new[] { key + "t" }, Mine(vm.PartView));
            Assert.Equal("Parts: 1", vm.StatusCount);

            // The location view leaves the part table's columns as they were: an edit still saves.
            PartFilterManager.ResetFilter();
            Assert.Equal(2, Mine(vm.PartView).Count);
            // The part is found again in the view after the reset, and its Comment is edited
            // through that view.
            DataRowView edited = vm.PartView.Cast<DataRowView>().Single(r => r["PartId"].ToString() == tagged);
            edited["Comment"] = key;
            MasterRepository._Part.Update(edited.Row);
            Assert.Equal(key, MasterRepository._Part.GetAllAsView().Cast<DataRowView>().Single(r => r["PartId"].ToString() == tagged)["Comment"]);
        }

        [Fact]
        public void TheCountFollowsTheRowsShownAfterTheViewIsReplaced()
        {
            AddPart(key, 1, 0, false);
            var vm = new MainWindowViewModel();
            // A window's pool left behind, as the part editor leaves one, makes the location's
            // view a new one.
            App.CreateNewPool();
            string location = ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultLocation", "name");
            vm.SelectedLocation = vm.LocationView.Cast<DataRowView>().Single(r => r["Location"].ToString() == location);

            // As the quick filter does.
            vm.PartView.RowFilter = "Name = '" + key + "'";
            // After the location change, the count must come from the view the quick filter is
            // applied to.
            Assert.Equal("Parts: 1", vm.StatusCount);
        }

        [Fact]
        public void APartSavedInItsEditorBecomesTheSelectedRow()
        {
            string id = AddPart(key, 1, 0, false);
            var vm = new MainWindowViewModel();

            App.g_eventAggregator.GetEvent<PartNewEvent>().Publish(new PartNewMessage(id, key));

            // Publishing PartNewEvent with the part's id makes that row the view model's current
            // selection.
            Assert.Equal(id, vm.CurrentSelection["PartId"].ToString());
        }

        [Fact]
        public void DeleteAsksThenRemovesTheSelectedPartAndWritesItsHistory()
        {
            string id = AddPart(key, 1, 0, false);
            var vm = new MainWindowViewModel();
            int shown = vm.PartView.Count;

            Delete(vm);
            // With no part selected, delete only shows a message.
            Assert.Single(TestDatabase.Messages);

            vm.CurrentSelection = vm.PartView.Cast<DataRowView>().Single(r => r["PartId"].ToString() == id);
            // The confirmation is answered No, so the part stays.
            TestDatabase.Answer = DialogResult.No;
            Delete(vm);
            Assert.Single(Mine(vm.PartView));

            TestDatabase.Answer = DialogResult.Yes;
            Delete(vm);
            Assert.Empty(Mine(vm.PartView));
            // Yes removes the part from the view and the table, lowers the count by one, and
            // writes a Deleted history entry.
            Assert.Equal("Parts: " + (shown - 1), vm.StatusCount);
            Assert.Empty(Mine(MasterRepository._Part.GetAllAsView()));
            Assert.Contains(MasterRepository._PartHistory.GetAllPartHistoryForPartById(id).Cast<DataRowView>(),
                r => r["Reason"].ToString() == "Deleted");
        }
    }
}
