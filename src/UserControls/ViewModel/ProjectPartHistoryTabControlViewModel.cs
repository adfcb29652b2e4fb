/*
 * Backs the tab listing the project bill-of-materials rows that use the current part, loaded from
 * the project BOM view by part id. Its toolbar command sets the selected row's project in
 * ProjectManager and then opens either the project management window or a preview.
 */
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using System.Data;

namespace PartsBin.UserControls.ViewModel
{
    public class ProjectPartHistoryTabControlViewModel
    {
        private DataRowView _selectedItem;
        private string id;

        public DataView PartProjectHistoryView { get; set; }
        public RelayCommand PartProjectHistoryTabToolbarClickCommand { get; set; }

        public DataRowView SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; }
        }

        public ProjectPartHistoryTabControlViewModel()
        {
            id = PartsBin.Managers.ComponentManager.CurrentComponentId;
            // Without a current part id, PartProjectHistoryView stays null.
            if (id != null)
            {
                PartProjectHistoryView = MasterRepository._ProjectBomView.GetAllByPartId(id);
            }

            PartProjectHistoryTabToolbarClickCommand = new RelayCommand(p => this.ExecutePartProjectHistoryTabToolbarClickCommand(p), p => true);
        }

        #region Execution
        void ExecutePartProjectHistoryTabToolbarClickCommand(object param)
        {
            // The project is set in ProjectManager before either window opens; without a selection
            // only an information message appears.
            if (SelectedItem == null)
            {
                PartsBin.Helpers.MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }

            ProjectManager.SetProject(SelectedItem.Row["ProjectId"].ToString());
            // Only "edit" opens the management window; any other parameter opens the preview.
            if (param.ToString() == "edit")
            {
                PartsBin.Views.ProjectManagementWindow wnd = new PartsBin.Views.ProjectManagementWindow();
                wnd.ShowDialog();
            }
            else
            {
                PartsBin.Views.ProjectPreviewWindow wnd = new PartsBin.Views.ProjectPreviewWindow();
                wnd.ShowDialog();
            }
        }

        #endregion
    }
}
