/*
 * Shows the parts table and turns a button click or a double-click into a selection result.
 * "cancel" closes with DialogResult false. Any other value needs a selected row, stores that row's
 * PartId through OrderManager.SetCurrentPart and closes with true. Callers such as the BOM input
 * read OrderManager.CurrentPart after ShowDialog returns true.
 */
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Picks a part. On success the part is left in OrderManager.CurrentPart (through
    /// OrderManager.SetCurrentPart) and DialogResult is true.
    /// </summary>
    public class PartSelectionWindowViewModel : ViewModelBase
    {
        private DataView _partView;
        private DataRowView _selectedPart;

        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Part Select"; } }

        public PartSelectionWindow ParentWindow { get; set; }

        public DataView PartView
        {
            get { return _partView; }
            set { SetProperty(ref _partView, value); }
        }

        public DataRowView SelectedPart
        {
            get { return _selectedPart; }
            set { SetProperty(ref _selectedPart, value); }
        }

        public RelayCommand SelectPartButtonClickCommand { get; set; }
        public RelayCommand PartDoubleClickCommand { get; set; }

        public PartSelectionWindowViewModel(PartSelectionWindow win)
        {
            ParentWindow = win;
            // The parts already held, as AlertSelectWindow lists them; reloading the table would drop
            // the row of a part open in the part editor.
            PartView = App.GetView(MasterRepository._Part.EntityDataTable);
            SelectPartButtonClickCommand = new RelayCommand(p => ExecuteSelectPartButtonClickCommand(p), p => true);
            // Double-click goes through the "select" path, so it is subject to the same
            // no-selection check.
            PartDoubleClickCommand = new RelayCommand(p => ExecuteSelectPartButtonClickCommand("select"), p => true);
        }

        private void ExecuteSelectPartButtonClickCommand(object param)
        {
            if (param.ToString() == "cancel")
            {
                ParentWindow.DialogResult = false;
                ParentWindow.Close();
                return;
            }

            // With nothing selected, the window stays open and DialogResult is not set, so the
            // user can pick a part and try again.
            if (SelectedPart == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }

            // The part is made current before DialogResult is set, so it is already in place when
            // the caller's ShowDialog returns.
            OrderManager.SetCurrentPart(SelectedPart["PartId"].ToString());
            ParentWindow.DialogResult = true;
            ParentWindow.Close();
        }
    }
}
