/*
 * View model for an order's history entries. The constructor loads the history of
 * OrderManager.CurrentOrderId into OrderHistoryView. A check-box command writes one IsSelected
 * value into every row. The toolbar command deletes each row marked selected after a single
 * confirmation and then reloads the view. Failures during the delete are logged and shown to the
 * user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;

namespace PartsBin.UserControls.ViewModel
{
    class OrderHistoryTabControlViewModel : ViewModelBase
    {
        #region Fields

        private DataView _orderHistoryView;

        #endregion Fields

        #region Constructor

        public OrderHistoryTabControlViewModel()
        {
            var id = OrderManager.CurrentOrderId;
            this.OrderHistoryView = MasterRepository._OrderHistory.GetAllOrderHistoryForOrderById(id.ToString());

            OrderHistoryToolbarClickCommand = new RelayCommand(p => this.ExecuteOrderHistoryToolbarClickCommand(p), p => true);
            CheckBoxClickCommand = new RelayCommand(p => this.ExecuteCheckBoxClickCommand(p), p => true);
        }
        #endregion Constructor

        #region Methods

        private void ExecuteOrderHistoryToolbarClickCommand(object param)
        {
            try
            {
                var selectedRows = new List<DataRowView>();
                // Marked rows are collected first, before any delete runs; IsSelected is compared
                // as upper-cased text, so a boolean true and the string "True" both count.
                foreach (DataRowView orderHistoryRow in this.OrderHistoryView)
                {
                    if (orderHistoryRow.Row["IsSelected"].ToString().ToUpper() == "TRUE")
                        selectedRows.Add(orderHistoryRow);
                }
                // With nothing marked, the user gets an information message and no confirmation is
                // shown.
                if (selectedRows.Count > 0)
                {
                    if (!MessageHelper.ValidateDelete("OrderHistory"))
                        return;

                    foreach (var history in selectedRows)
                    {
                        if (history.Row["IsSelected"].ToString().ToUpper() == "TRUE")
                            MasterRepository._OrderHistory.Delete(history.Row["OrderHistoryId"].ToString());
                    }
                    // The delete finds the row through this same shared view, which clears its
                    // filter, so the order's filter is set again.
                    this.OrderHistoryView = MasterRepository._OrderHistory.GetAllOrderHistoryForOrderById(OrderManager.CurrentOrderId.ToString());
                }
                else
                    MessageHelper.Information("NoSelectionErrorMsg");
            }
            catch (Exception e)
            {
                // Rows deleted before the failure stay deleted, and the view is not reloaded on
                // this path.
                MessageHelper.LogError(MessageHelper.LogLevel.Error, $"Problem with Delete: {e.Message}");
                MessageHelper.Error("OperationFailed", e.Message);
            }
        }

        /// <summary>
        /// Writes the text of the parameter (for example "True" or "False") into IsSelected on
        /// every row of the view, which the toolbar command then compares without regard to case.
        /// </summary>
        private void ExecuteCheckBoxClickCommand(object param)
        {
            foreach (DataRowView dataRowView in this.OrderHistoryView)
            {
                dataRowView["IsSelected"] = param.ToString();
            }
        }
        #endregion Methods

        #region Properties

        /// <summary>
        /// Goes through SetProperty, so assigning the reloaded view after a delete raises
        /// PropertyChanged and refreshes the bound list.
        /// </summary>
        public DataView OrderHistoryView { get => _orderHistoryView; set => SetProperty<DataView>(ref _orderHistoryView, value); }

        public RelayCommand OrderHistoryToolbarClickCommand { get; set; }
        public RelayCommand CheckBoxClickCommand { get; set; }

        #endregion Properties
    }
}
