/*
 * Dialog that lists alert rows and lets the user pick one for the current order. The pick is
 * handed back by writing ComponentManager.CurrentAlertPart and closing with DialogResult true. The
 * window is its own DataContext, and its two commands share the same rules. The button command
 * closes with false when its parameter is "cancel". Otherwise it needs a selection, and it refuses
 * a part that GetByOrderAndPartId already finds for the current order id.
 */
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for AlertSelectWindow.xaml
    /// </summary>
    public partial class AlertSelectWindow : MetroWindowBase
    {
        public string Version => "PartsBin " + ConfigMgr.Instance.Version + " - Attachment Select";
        DataView _alertView;
        public DataView AlertView
        {
            get { return _alertView; }
            set
            {
                _alertView = value;
            }
        }

        DataRowView _selectedAlert;
        public DataRowView SelectedAlert
        {
            get { return _selectedAlert; }
            set
            {
                _selectedAlert = value;
            }
        }

        public RelayCommand SelectAlertButtonClickCommand { get; set; }
        public RelayCommand AlertDoubleClickCommand { get; set; }
        public AlertSelectWindow()
        {
            InitializeComponent();
            this.SelectAlertButtonClickCommand = new RelayCommand(p => this.Execute(p), p => true);
            this.AlertDoubleClickCommand = new RelayCommand(p => this.ExecuteAlertDoubleClickCommand(p), p => true);
            // The view is stored in the backing field before DataContext is set. The AlertView
            // property raises no change notification, so a view assigned after binding would not
            // reach the grid.
            _alertView = MasterRepository._Part.GetAlerts();
            this.DataContext = this;
        }

        private void Execute(object param)
        {
            if (param.ToString() == "cancel")
            {
                this.DialogResult = false;
                this.Close();
            }
            else
            {
                if (SelectedAlert == null)
                {
                    MessageHelper.Information("NoSelectionErrorMsg");
                    return;
                }
                // A non-null result means a row already exists for this order id and the selected
                // PartId. In that case the dialog stays open and shows the ObjectDuplicate message
                // instead of returning the part.
                if (MasterRepository._OrderPartView.GetByOrderAndPartId(OrderManager.CurrentOrderId.ToString(), _selectedAlert["PartId"].ToString()) != null)
                {
                    MessageHelper.Information("ObjectDuplicate", "Name");
                    return;
                }

                ComponentManager.CurrentAlertPart = _selectedAlert;
                this.DialogResult = true;
                this.Close();
            }
        }
        /// <summary>
        /// This follows the select branch, except that an empty selection returns silently with no
        /// message. Double-clicking blank space or the header therefore leaves the dialog open and
        /// unchanged.
        /// </summary>
        private void ExecuteAlertDoubleClickCommand(object param)
        {
            if (_selectedAlert == null)
            {
                return;
            }
            if (MasterRepository._OrderPartView.GetByOrderAndPartId(OrderManager.CurrentOrderId.ToString(), _selectedAlert["PartId"].ToString()) != null)
            {
                MessageHelper.Information("ObjectDuplicate", "Name");
                return;
            }

            ComponentManager.CurrentAlertPart = _selectedAlert;
            this.DialogResult = true;
            this.Close();
        }
    }
}
