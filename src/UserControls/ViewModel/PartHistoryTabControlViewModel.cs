/*
 * Backs the part-history tab. It loads the history rows of one part, lets a checkbox set the
 * IsSelected column on every row, and deletes the checked rows after one confirmation. Selection
 * lives only in the IsSelected column of the DataView, which both commands read or write.
 */
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using System;
using System.Collections.Generic;
using System.Data;
using PartsBin.Managers;

namespace PartsBin.UserControls.ViewModel
{
    public class PartHistoryTabControlViewModel : ViewModelBase
    {
        private DataView _partHistoryView;
        private string _partId;

        /// <summary>
        /// Not set by the constructor, which takes the part id as its parameter instead.
        /// </summary>
        public string PartId
        {
            get { return _partId; }
            set { _partId = value; }
        }

        public DataView  PartHistoryView
        {
            get { return _partHistoryView; }
            set { SetProperty(ref _partHistoryView, value); }
        }

        public RelayCommand PartHistoryToolbarClickCommand { get; set; }
        public RelayCommand CheckBoxClickCommand { get; set; }

        public PartHistoryTabControlViewModel(string id)
        {
            PartHistoryView = MasterRepository._PartHistory.GetAllPartHistoryForPartById(id);

            PartHistoryToolbarClickCommand = new RelayCommand(p => this.ExecutePartHistoryToolbarClickCommand(p), p => true);
            CheckBoxClickCommand = new RelayCommand(p => this.ExecuteCheckBoxClickCommand(p), p => true);
        }

        #region partHistory command
        /// <summary>
        /// The toolbar parameter is ignored; the only action is deleting checked rows. Any
        /// exception is logged and shown as a failure message.
        /// </summary>
        void ExecutePartHistoryToolbarClickCommand(object param)
        {
            try
            {
                List<DataRowView> history = new List<DataRowView>();

                foreach (DataRowView drv in PartHistoryView)
                {
                    // IsSelected is compared as text after upper-casing, so a boolean true
                    // ("True") and the strings "true" or "TRUE" all count as checked.
                    if (drv.Row["IsSelected"].ToString().ToUpper() == "TRUE")
                        history.Add(drv);
                }

                // Rows are collected first so the user is asked once, and only when at least one
                // row is checked.
                if (history.Count > 0)
                {
                    if (!PartsBin.Helpers.MessageHelper.ValidateDelete("PartHistory"))
                        return;

                    foreach (DataRowView drv in history)
                    {
                        if (drv.Row["IsSelected"].ToString().ToUpper() == "TRUE")
                            MasterRepository._PartHistory.Delete(drv.Row["PartHistoryId"].ToString());
                    }
                }
                else
                {
                    PartsBin.Helpers.MessageHelper.Information("NoSelectionErrorMsg");
                }
            }
            catch (Exception ex)
            {
                PartsBin.Helpers.MessageHelper.LogError(Helpers.MessageHelper.LogLevel.Error, "Problem with Delete: " + ex.Message, "ExecutePartHistoryToolbarClickCommand");
                PartsBin.Helpers.MessageHelper.Error("OperationFailed", ex.Message);
            }
        }

        /// <summary>
        /// Writes the parameter's text into every row: "True" checks all rows and "False" clears
        /// them. The toolbar command compares this string form.
        /// </summary>
        void ExecuteCheckBoxClickCommand(object param)
        {
            foreach (DataRowView drv in PartHistoryView)
            {
                drv["IsSelected"] = param.ToString();
            }
        }

        #endregion
    }
}
