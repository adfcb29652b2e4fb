using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.Data;

namespace PartsBin.UserControls.ViewModel
{
    /// <summary>
    /// Backs the prices tab: the current part's prices by supplier, with new, edit and delete.
    /// </summary>
    public class PartPricingTabControlViewModel : ViewModelBase
    {
        private DataRowView _selectedPrice;

        public DataView PriceView { get; set; }

        public DataRowView SelectedPrice
        {
            get { return _selectedPrice; }
            set { SetProperty(ref _selectedPrice, value); }
        }

        public RelayCommand PartPricingTabToolbarClickCommand { get; set; }

        public PartPricingTabControlViewModel()
        {
            PriceView = MasterRepository._PartPricing.GetAllByPartId(ComponentManager.CurrentComponentId);
            PartPricingTabToolbarClickCommand = new RelayCommand(p => this.ExecutePartPricingTabToolbarClickCommand(p), p => true);
        }

        #region toolbar command
        void ExecutePartPricingTabToolbarClickCommand(object param)
        {
            // A new price is an unsaved row of the pricing table; the input window adds it on save,
            // and EditPrice drops it when the window is closed any other way.
            if (param.ToString() == "new")
            {
                EditPrice(MasterRepository._PartPricing.Create());
                return;
            }

            if (SelectedPrice == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }

            if (param.ToString() == "edit")
            {
                EditPrice(SelectedPrice);
            }
            else if (param.ToString() == "delete")
            {
                if (MessageHelper.ValidateDelete("Price"))
                {
                    MasterRepository._PartPricing.Delete(SelectedPrice["PriceId"].ToString());
                }
            }
        }

        private void EditPrice(DataRowView price)
        {
            PartPricingInputWindow wnd = new PartPricingInputWindow();
            wnd.VM.Price = price;
            if (wnd.ShowDialog() != true)
                price.Row.RejectChanges();
        }
        #endregion
    }
}
