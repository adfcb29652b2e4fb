using PartsBin.Configuration;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Adds a BOM line to the current project, or edits the line ProjectManager.CurrentBomId names.
    /// The part is chosen with PartSelectionWindow.
    /// </summary>
    public class ProjectBomInputWindowViewModel : ViewModelBase
    {
        private DataRowView _currentPart;

        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Project Part"; } }

        public ProjectBomInputWindow ParentWindow { get; set; }

        /// <summary>
        /// The Part row of the line.
        /// </summary>
        public DataRowView CurrentPart
        {
            get { return _currentPart; }
            set { SetProperty(ref _currentPart, value); }
        }

        /// <summary>
        /// Count, Cost and Comment of the line, in a copy of the ProjectBomView row, so a cancel
        /// leaves the listed line as it was.
        /// </summary>
        public DataRowView CurrentBom { get; set; }

        public RelayCommand ProjectBomInputButtonClickCommand { get; set; }

        public ProjectBomInputWindowViewModel(ProjectBomInputWindow win)
        {
            ParentWindow = win;

            DataTable lineTable = MasterRepository._ProjectBomView.EntityDataTable.Clone();
            if (ProjectManager.CurrentBomId != null)
            {
                DataRow bom = MasterRepository._ProjectBomView.GetById(ProjectManager.CurrentBomId);
                lineTable.ImportRow(bom);
                CurrentBom = lineTable.DefaultView[0];
                CurrentPart = MasterRepository._Part.GetByIdAsDataRowView(bom["PartId"].ToString());
            }
            else
            {
                // Left as a new, unadded row, so the columns the view requires may stay empty.
                CurrentBom = lineTable.DefaultView.AddNew();
                CurrentBom["Count"] = 1;
                CurrentBom["Cost"] = 0;
            }

            ProjectBomInputButtonClickCommand = new RelayCommand(p => ExecuteProjectBomInputButtonClickCommand(p), p => true);
        }

        private void ExecuteProjectBomInputButtonClickCommand(object param)
        {
            switch (param.ToString())
            {
                case "part":
                    PartSelectionWindow wnd = new PartSelectionWindow();
                    if (wnd.ShowDialog() == true)
                    {
                        CurrentPart = OrderManager.CurrentPart;
                    }
                    break;

                case "save":
                    bool saved;
                    if (ProjectManager.CurrentBomId == null)
                        saved = ProjectManager.SaveProjectBomItem(CurrentPart, CurrentBom);
                    else
                        saved = ProjectManager.UpdateProjectBomItem(CurrentPart, CurrentBom);
                    // A refused line keeps the window open with what was typed.
                    if (!saved)
                        break;
                    ParentWindow.DialogResult = true;
                    ParentWindow.Close();
                    break;

                default:
                    ParentWindow.DialogResult = false;
                    ParentWindow.Close();
                    break;
            }
        }
    }
}
