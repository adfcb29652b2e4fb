/*
 * Lists the current project's history rows and lets the user tick rows by writing an IsSelected
 * value into each one. The toolbar command collects the ticked rows, asks once for confirmation
 * and then deletes them one by one by id. The header check box writes the same value into every
 * row. Any exception thrown during the delete is logged and shown, and it is not raised again.
 */
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using System;
using System.Collections.Generic;
using System.Data;

namespace PartsBin.UserControls.ViewModel
{
    /// <summary>
    /// Backs the history tab of the current project, with check-box selection and bulk delete of
    /// history rows.
    /// </summary>
    public class ProjectHistoryTabControlViewModel : ViewModelBase
    {
        private DataView _projectHistoryView;

        public DataView ProjectHistoryView
        {
            get { return _projectHistoryView; }
            set { SetProperty(ref _projectHistoryView, value); }
        }

        public RelayCommand ProjectHistoryToolbarClickCommand { get; set; }
        public RelayCommand CheckBoxClickCommand { get; set; }

        public ProjectHistoryTabControlViewModel()
        {
            ProjectHistoryView = MasterRepository._ProjectHistoryRepository.GetAllProjectHistoryForProjectById(ProjectManager.CurrentProjectId);

            ProjectHistoryToolbarClickCommand = new RelayCommand(p => this.ExecuteProjectHistoryToolbarClickCommand(p), p => true);
            CheckBoxClickCommand = new RelayCommand(p => this.ExecuteCheckBoxClickCommand(p), p => true);
        }

        #region projectHistory command
        /// <summary>
        /// The parameter is not read, so every toolbar button bound here deletes.
        /// </summary>
        void ExecuteProjectHistoryToolbarClickCommand(object param)
        {
            try
            {
                // The rows are gathered before any delete, so the view is not changed while it is
                // being walked.
                List<DataRowView> history = new List<DataRowView>();

                foreach (DataRowView drv in ProjectHistoryView)
                {
                    // A check such as "True" or "true" matches after ToUpper, and a DBNull value
                    // reads as empty, so that row counts as unticked.
                    if (drv.Row["IsSelected"].ToString().ToUpper() == "TRUE")
                        history.Add(drv);
                }

                if (history.Count > 0)
                {
                    if (!MessageHelper.ValidateDelete("ProjectHistory"))
                        return;

                    // If one delete throws, the rows deleted before it stay deleted and the catch
                    // below reports the error.
                    foreach (DataRowView drv in history)
                    {
                        MasterRepository._ProjectHistoryRepository.Delete(drv.Row["ProjectHistoryId"].ToString());
                    }
                }
                else
                {
                    MessageHelper.Information("NoSelectionErrorMsg");
                }
            }
            catch (Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Problem with Delete: " + ex.Message, "ExecuteProjectHistoryToolbarClickCommand");
                MessageHelper.Error("OperationFailed", ex.Message);
            }
        }

        void ExecuteCheckBoxClickCommand(object param)
        {
            foreach (DataRowView drv in ProjectHistoryView)
            {
                // Every row gets the same string, so a parameter reading "True" in any case ticks
                // all rows for the delete above.
                drv["IsSelected"] = param.ToString();
            }
        }
        #endregion
    }
}
