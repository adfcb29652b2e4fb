namespace PartsBin.UserControls.ViewModel
{
    using PartsBin.Events;
    using PartsBin.Helpers;
    using PartsBin.Managers;
    using PartsBin.Repository;
    using PartsBin.ViewModel;
    using PartsBin.ViewModel.Commands;
    using PartsBin.Views;
    using System.Data;
    using System.Reflection;

    /// <summary>
    /// ProjectInfoTabControlViewModel class
    /// </summary>
    public class ProjectInfoTabControlViewModel : ViewModelBase
    {
	    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

	    private DataRowView _currentProject;
        private bool _isEditVisible;
        private DataView _statusView;
        private DataRowView _originalStatus;
        private DataRowView _selectedStatus;

        /// <summary>
        /// Gets or sets the Property CurrentProject
        /// </summary>
        public DataRowView CurrentProject
        {
            get { return this._currentProject; }
            set { this.SetProperty(ref this._currentProject, value, "CurrentProject"); }
        }

        /// <summary>
        /// Gets or sets the Property IsEditVisible
        /// </summary>
        public bool IsEditVisible
        {
            get { return this._isEditVisible; }
            set { this.SetProperty(ref this._isEditVisible, value, "IsEditVisible"); }
        }

        /// <summary>
        /// Gets or sets the Property StatusView
        /// </summary>
        public DataView StatusView
        {
            get { return this._statusView; }
            set { this.SetProperty(ref this._statusView, value, "StatusView"); }
        }

        /// <summary>
        /// Gets or sets the Property SelectedStatus
        /// </summary>
        public DataRowView SelectedStatus
        {
            get { return this._selectedStatus; }
            set { this.SetProperty(ref this._selectedStatus, value, "SelectedStatus"); }
        }

        /// <summary>
        /// Gets or sets the ProjectInfoTabToolbarClickCommand
        /// </summary>
        public RelayCommand ProjectInfoTabToolbarClickCommand { get; set; }

        /// <summary>
        /// Gets or sets the ComboListSelectionChangedCommand
        /// </summary>
        public RelayCommand ComboListSelectionChangedCommand { get; set; }

        /// <summary>
        /// ProjectInfoTabControlViewModel constructor
        /// </summary>
        public ProjectInfoTabControlViewModel()
        {
            this.CurrentProject = MasterRepository._ProjectRepository.GetByIdAsDataRowView(ProjectManager.CurrentProjectId);

            this.StatusView = MasterRepository._ProjectStatusRepository.GetAllAsView();
            // Looked up from the project's ProjectStatusId, so it depends on CurrentProject
            // loading first; a missing project row fails here.
            this.SelectedStatus = MasterRepository._ProjectStatusRepository.GetByIdAsDataRowView(this.CurrentProject["ProjectStatusId"].ToString());
            // Keeps the last stored status so a declined completion can snap the combo back to it.
            this._originalStatus = this.SelectedStatus;

            ProjectInfoTabToolbarClickCommand = new RelayCommand(p => ExecuteProjectInfoTabToolbarClickCommand(p), p => { return true; });
            ComboListSelectionChangedCommand = new RelayCommand(p => ExecuteComboListSelectionChangedCommand(p), p => { return true; });
        }

        /// <summary>
        /// ExecuteProjectInfoTabToolbarClickCommand
        /// </summary>
        private void ExecuteProjectInfoTabToolbarClickCommand(object param)
        {
            string commandType = param as string;

            // Command parameters are the lowercase strings from the toolbar buttons; any other
            // value does nothing.
            switch(commandType) {
                case "edit":
                    IsEditVisible = true;
                    break;

                case "ok":
                    this.SaveProject();
                    break;

                case "cancel":
                    // Discards pending edits in the repository before hiding the editor, so the
                    // bound fields fall back to the stored values.
                    MasterRepository._ProjectRepository.CancelUpdate();
                    IsEditVisible = false;
                    break;
			}
        }

        /// <summary>
        /// ExecuteComboListSelectionChangedCommand
        /// </summary>
        private void ExecuteComboListSelectionChangedCommand(object param)
        {
            // Bindings can fire with null or a non-row value while the list is repopulated; both
            // are ignored.
            if (param == null) return;
            DataRowView dr = param as DataRowView;
            if (dr == null) return;

            if (dr != null) {
                var statusName = dr["Name"].ToString();
                if (statusName == "Completed") {
                    bool? dlgResult = ShowProcessProjectParts();
                    if (dlgResult == true) {
                        // Parts are processed only after the user confirms; the status row itself
                        // is not updated on this path, only the parts list and the change event.
                        ProjectManager.ProcessBomItems();
                        // ... trigger a projectchanged event
                        App.g_eventAggregator.GetEvent<ProjectUpdateEvent>().Publish(new ProjectUpdateMessage());
                    } else {
                        // Declining the completion dialog reverts the displayed selection to the last
                        // stored status; the control hands that back here, which stores it unchanged.
                        this.SelectedStatus = this._originalStatus;
                    }
                } else {
                    // Every status other than "Completed" is written straight away, with no
                    // confirmation and no way to undo from this view.
                    // The combo row is mapped back to a status by its Name column, so status names
                    // must be unique for the right id to be stored.
                    var newStatus = MasterRepository._ProjectStatusRepository.GetStatusByName(dr["Name"].ToString());
                    MasterRepository._ProjectRepository.UpdateStatus(this.CurrentProject.Row["ProjectId"].ToString(), newStatus.Row["ProjectStatusId"].ToString());
                    this._originalStatus = dr;
                }
            }
        }

        /// <summary>
        /// Shows the unprocessed parts for checking; a test answers in place of the window.
        /// </summary>
        protected virtual bool? ShowProcessProjectParts()
        {
            ProcessProjectPartsWindow ppBomItemsWindow = new ProcessProjectPartsWindow();
            return ppBomItemsWindow.ShowDialog();
        }

        /// <summary>
        /// Save Project
        /// </summary>
        private void SaveProject()
        {
            bool res = CheckValidity();
            if(res) {
				// The editor is hidden before the update is written, so a failing update still
				// leaves the view out of edit mode.
				IsEditVisible = false;

				// Reads the project again from the repository, so the title and description saved
				// are whatever the edit bindings left in that row.
				var project = MasterRepository._ProjectRepository.GetById(ProjectManager.CurrentProjectId);
				string projectId = project["ProjectId"].ToString();
				string title = project["Title"].ToString();
				string description = project["Description"].ToString();

				MasterRepository._ProjectRepository.Update(projectId, title, description);
			} else {
                // Error
                MessageHelper.Error("ValueError", "20 characters or less");
            }
        }

        private bool CheckValidity()
        {
            return true;
        }
    }
}
