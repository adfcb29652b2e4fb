/*
 * Tests projects and their bills of materials: creating projects, adding and changing BOM lines,
 * taking parts from stock, and changing a project's status. Helpers open a project as its window
 * does, making it ProjectManager's current project. They also save lines through the BOM input
 * view model and tick lines as the process window does. The tests then call ProjectManager and
 * compare the in-memory views with the stored ProjectBom, Part and ProjectHistory rows. Stock
 * checks follow each step, so a line taken twice or a refused line taken anyway shows up as a
 * wrong count.
 */
using System;
using System.Data;
using System.Linq;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.UserControls.ViewModel;
using PartsBin.ViewModel;
using Xunit;

namespace PartsBin.Tests
{
    public class ProjectTests
    {
        public ProjectTests()
        {
            TestDatabase.Open();
            // The main window loads the locations at start; SaveProjectBomItem looks the part's up there.
            MasterRepository._StorageLocation.GetAllAsView();
        }

        /// <summary>
        /// Returns the first column of the first row as text, or null when the query yields no
        /// value.
        /// </summary>
        private static string Scalar(string sql)
        {
            return MasterRepository.ExecuteScalar(new DataTable(), sql)?.ToString();
        }

        private static string Unique(string prefix)
        {
            // Eight hex characters of a new GUID are appended, so each call yields a distinct
            // name.
            return prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static string NewPart(string name, int stock)
        {
            return MasterRepository._Part.AddNew(name, "0805", "", stock, 0, false).ToString();
        }

        /// <summary>
        /// A new project, opened as ProjectWindow does: SetProject, then the info tab, which loads
        /// the statuses.
        /// </summary>
        private static string OpenNewProject()
        {
            // The project is added, made current and given its info tab; later helpers rely on
            // that current project.
            string id = MasterRepository._ProjectRepository.Add(Unique("Project"), "", "1").ToString();
            ProjectManager.SetProject(id);
            new ProjectInfoTabControlViewModel();
            return id;
        }

        /// <summary>
        /// Adds (bomId null) or changes a line as ProjectBomInputWindow does.
        /// </summary>
        private static string SaveLine(string bomId, string partId, int count, decimal cost)
        {
            // CurrentBomId is set before the input view model is built; null means a new line.
            ProjectManager.CurrentBomId = bomId;
            var input = new ProjectBomInputWindowViewModel(null);
            input.CurrentPart = MasterRepository._Part.GetByIdAsDataRowView(partId);
            input.CurrentBom["Count"] = count;
            input.CurrentBom["Cost"] = cost;
            input.CurrentBom["Comment"] = "c" + count;
            if (bomId == null)
            {
                ProjectManager.SaveProjectBomItem(input.CurrentPart, input.CurrentBom);
                // The new line's id is read back as the highest ProjectBomId of the current
                // project, which is the line just saved.
                return Scalar("select max(ProjectBomId) from ProjectBom where ProjectId=" + ProjectManager.CurrentProjectId);
            }
            // An existing line is changed in place and keeps its id, even when its part changes.
            ProjectManager.UpdateProjectBomItem(input.CurrentPart, input.CurrentBom);
            return bomId;
        }

        private static void AssertLineAgrees(string bomId, string partId, int count, decimal cost)
        {
            // The view row must match the arguments and show the part's name. The stored row is
            // read as one "PartId|Count|Cost|Comment" string, joined with SQLite's || operator, so
            // a single assert compares all four columns.
            DataRow line = MasterRepository._ProjectBomView.GetById(bomId);
            Assert.Equal(partId, line["PartId"].ToString());
            Assert.Equal(count, (int)line["Count"]);
            Assert.Equal(cost, (decimal)line["Cost"]);
            Assert.Equal(Scalar("select Name from Part where PartId=" + partId), line["Name"].ToString());
            Assert.Equal(partId + "|" + count + "|" + cost + "|c" + count,
                Scalar("select PartId||'|'||Count||'|'||Cost||'|'||Comment from ProjectBom where ProjectBomId=" + bomId));
        }

        /// <summary>
        /// Checks every unprocessed line as ProcessProjectPartsWindow's OK does.
        /// </summary>
        private static void CheckAllLines()
        {
            // Each unprocessed line is ticked both in the view and in the stored IsChecked column,
            // so processing sees the tick either way.
            foreach (DataRowView line in MasterRepository._ProjectBomView.GetAllUnprocessedByProjectId(ProjectManager.CurrentProjectId))
            {
                line["IsChecked"] = true;
                MasterRepository._ProjectBomRepository.UpdateIsCheckedStatus(line["ProjectBomId"].ToString(), true);
            }
        }

        private static string Stock(string partId)
        {
            return Scalar("select CurrentStock from Part where PartId=" + partId);
        }

        [Fact]
        public void NewProjectIsListedWithTheFirstStatusAndNeedsATitle()
        {
            // The list is built first, so the test checks that a project saved afterwards appears
            // in that already-loaded view.
            var list = new ProjectWindowViewModel();
            var input = new ProjectInputWindowViewModel(null);
            int before = list.ProjectView.Count;

            // Saving without a title fails with exactly one message and adds nothing to the list.
            Assert.False(input.SaveProject());
            Assert.Single(TestDatabase.Messages);
            Assert.Equal(before, list.ProjectView.Count);

            input.ProjectTitle = Unique("Project");
            Assert.True(input.SaveProject());

            DataRow[] rows = list.ProjectView.Table.Select("Title = '" + input.ProjectTitle + "'");
            Assert.Single(rows);
            // The new project is listed as "Researching" and stored with status id 1.
            Assert.Equal("Researching", rows[0]["ProjectStatusName"].ToString());
            Assert.Equal("1", Scalar("select ProjectStatusId from Project where ProjectId=" + rows[0]["ProjectId"]));
        }

        [Fact]
        public void BomLinesKeepProjectBomAndItsViewInStep()
        {
            OpenNewProject();
            string partA = NewPart(Unique("Part"), 10);
            string partB = NewPart(Unique("Part"), 10);

            string bomId = SaveLine(null, partA, 2, 1.5m);
            AssertLineAgrees(bomId, partA, 2, 1.5m);

            // Changing the line to another part, count and cost must keep a single line for the
            // project, with view and table in step.
            SaveLine(bomId, partB, 4, 0.25m);
            AssertLineAgrees(bomId, partB, 4, 0.25m);
            Assert.Single(MasterRepository._ProjectBomView.GetAllByProjectId(ProjectManager.CurrentProjectId));

            // Deleting must remove the line from both the view and the table without raising any
            // message.
            ProjectManager.DeleteProjectBomItem(bomId);
            Assert.Null(MasterRepository._ProjectBomView.GetById(bomId));
            Assert.Equal("0", Scalar("select count(*) from ProjectBom where ProjectBomId=" + bomId));
            Assert.Empty(TestDatabase.Messages);
        }

        [Fact]
        public void ProcessingTakesCheckedLinesFromStockOnceAndRefusesShortStock()
        {
            string projectId = OpenNewProject();
            string nameA = Unique("Part"), nameB = Unique("Part");
            string partA = NewPart(nameA, 10);
            string partB = NewPart(nameB, 2);
            string lineA = SaveLine(null, partA, 3, 0m);
            string lineB = SaveLine(null, partB, 5, 0m);

            // B holds less than its line needs: it is refused and stays unprocessed.
            CheckAllLines();
            // Part A holds 10 and its line takes 3, leaving 7. Part B holds 2 against a line of 5,
            // so it is refused with a message naming it, and its stock stays 2.
            Assert.True(ProjectManager.ProcessBomItems());
            Assert.Equal("7", Stock(partA));
            Assert.Equal("2", Stock(partB));
            Assert.Contains(TestDatabase.Messages, m => m.Contains(nameB));
            // The processed line reads "1|0" and the refused line "0|0", so the tick is cleared on
            // both. With one line still open the project is Pending, and A's line is logged once
            // as InventoryReduce.
            Assert.Equal("1|0", Scalar("select IsProcessed||'|'||IsChecked from ProjectBom where ProjectBomId=" + lineA));
            Assert.Equal("0|0", Scalar("select IsProcessed||'|'||IsChecked from ProjectBom where ProjectBomId=" + lineB));
            Assert.True((bool)MasterRepository._ProjectBomView.GetById(lineA)["IsProcessed"]);
            Assert.False((bool)MasterRepository._ProjectBomView.GetById(lineB)["IsProcessed"]);
            Assert.Equal("Pending", Scalar("select s.Name from Project p join ProjectStatus s on p.ProjectStatusId=s.ProjectStatusId where p.ProjectId=" + projectId));
            Assert.Equal("1", Scalar("select count(*) from ProjectHistory where Reason='InventoryReduce' and ProjectId=" + projectId + " and Comment like '%" + nameA + "%'"));

            // Nothing checked: nothing more is taken.
            Assert.True(ProjectManager.ProcessBomItems());
            Assert.Equal("7", Stock(partA));

            // With enough stock the last line goes, A is not taken again, and the project is done.
            MasterRepository._Part.UpdateCurrentStock(partB, "10", PartRepository.UpdateCountDirection.Increase);
            CheckAllLines();
            Assert.True(ProjectManager.ProcessBomItems());
            Assert.Equal("7", Stock(partA));
            Assert.Equal("7", Stock(partB));
            Assert.Equal("Completed", Scalar("select s.Name from Project p join ProjectStatus s on p.ProjectStatusId=s.ProjectStatusId where p.ProjectId=" + projectId));
            Assert.Equal("2", Scalar("select count(*) from ProjectHistory where Reason='InventoryReduce' and ProjectId=" + projectId));
        }

        /// <summary>
        /// The info tab with its process-parts window answered Cancel.
        /// </summary>
        private class DecliningInfoTab : ProjectInfoTabControlViewModel
        {
            /// <summary>
            /// Returning false stands for the process-parts window being cancelled.
            /// </summary>
            protected override bool? ShowProcessProjectParts() { return false; }
        }

        [Fact]
        public void DeclinedCompletionKeepsTheLastStoredStatus()
        {
            string projectId = OpenNewProject();
            var tab = new DecliningInfoTab();
            Func<string, DataRowView> status = name => tab.StatusView.Cast<DataRowView>().First(s => s["Name"].ToString() == name);

            // Pending is chosen and stored first. Completed then opens the process-parts window,
            // which answers Cancel.
            tab.ComboListSelectionChangedCommand.Execute(status("Pending"));
            tab.ComboListSelectionChangedCommand.Execute(status("Completed"));
            // The control hands the reverted selection back to the command.
            tab.ComboListSelectionChangedCommand.Execute(tab.SelectedStatus);

            // After the cancel and the reverted selection, both the tab and the stored project
            // still show Pending.
            Assert.Equal("Pending", tab.SelectedStatus["Name"].ToString());
            Assert.Equal("Pending", Scalar("select s.Name from Project p join ProjectStatus s on p.ProjectStatusId=s.ProjectStatusId where p.ProjectId=" + projectId));
        }
    }
}
