using System.Data;
using PartsBin.Configuration;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for the supplier dialog. A null id gives a new, Detached row that Add stores;
    /// otherwise the cached row is edited in place and Update stores it.
    /// </summary>
    public class SupplierInputWindowViewModel : ViewModelBase
    {
        public override string Version => "PartsBin " + ConfigMgr.Instance.Version + " - Supplier Input";

        public SupplierInputWindow ParentWindow { get; set; }

        public DataRowView CurrentSupplier { get; set; }

        public RelayCommand SupplierInputButtonClickCommand { get; set; }

        public SupplierInputWindowViewModel(SupplierInputWindow win, string id)
        {
            ParentWindow = win;
            // The new row comes from a view of this window's pool, which is disposed with it.
            CurrentSupplier = (id == null) ? App.GetView(MasterRepository._Supplier.EntityDataTable).AddNew()
                                           : MasterRepository._Supplier.GetByIdAsDataRowView(id);

            SupplierInputButtonClickCommand = new RelayCommand(p => ExecuteClickCommand(p), p => true);
        }

        /// <summary>
        /// "accept" stores the supplier and closes with true; any other value closes with false.
        /// </summary>
        private void ExecuteClickCommand(object p)
        {
            if (p.ToString() == "accept")
            {
                if (CurrentSupplier.Row.RowState == DataRowState.Detached)
                    MasterRepository._Supplier.Add(CurrentSupplier);
                else
                    MasterRepository._Supplier.Update();
                ParentWindow.DialogResult = true;
            }
            else
                ParentWindow.DialogResult = false;
            ParentWindow.Close();
        }
    }
}
