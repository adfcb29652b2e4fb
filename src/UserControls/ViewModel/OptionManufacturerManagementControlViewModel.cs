/*
 * View model for a manufacturer list. It loads all manufacturers from
 * MasterRepository._Manufacturer as a DataView and handles a toolbar command for new, edit and
 * delete, plus a double-click that edits. New and edit open ManufacturerInputWindow and write the
 * name through the repository only when the dialog returns true. Delete asks for confirmation
 * first. SelectedManufacturer, the row selected in the list, supplies the row that edit and delete
 * act on.
 */
using System.Data;
using PartsBin.Helpers;
using PartsBin.Repository;
using PartsBin.UserControls;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;

namespace PartsBin.UserControls.ViewModel
{
    public class OptionManufacturerManagementControlViewModel : ViewModelBase
    {
        #region Fields

        private DataView _manufacturerView;
        private DataRowView _selectedManufacturer;

        #endregion Fields

        #region Constructor

        public OptionManufacturerManagementControlViewModel()
        {
            this.ManufacturerView = MasterRepository._Manufacturer.GetAllAsView();

            this.ManufacturerToolbarClickCommand = new RelayCommand(p => this.ExecuteManufacturerToolbarClickCommand(p), p => true);
            this.ManufacturerListDoubleClickCommand = new RelayCommand(p => this.ExecuteManufacturerListDoubleClickCommand(p), p => true);
        }

        #endregion Constructor

        #region Methods

        private void ExecuteManufacturerListDoubleClickCommand(object param)
        {
            Edit();
        }

        private void ExecuteManufacturerToolbarClickCommand(object param)
        {
            // The parameter is the button's text key; unmatched values do nothing.
            switch (param.ToString())
            {
                case "new":
                    ManufacturerInputWindow wnd = new ManufacturerInputWindow();
                    // ShowDialog returns a nullable bool, so both cancel (false) and closing
                    // without a result (null) skip the add.
                    if (wnd.ShowDialog() == true)
                        MasterRepository._Manufacturer.Add(wnd.ManufacturerName);
                    break;

                case "edit":
                    Edit();
                    break;

                case "delete":
                    {
                        // With no row selected, the user gets an information message and is never
                        // asked to confirm a delete.
                        if (this.SelectedManufacturer == null)
                        {
                            MessageHelper.Information("NoSelectionErrorMsg");
                            return;
                        }

                        // The delete runs only when the confirmation returns true, and uses the
                        // row's ManufacturerId as text.
                        if (MessageHelper.ValidateDelete("Manufacturer"))
                            MasterRepository._Manufacturer.Delete(this.SelectedManufacturer["ManufacturerId"].ToString());
                    }

                    break;
            }
        }

        /// <summary>
        /// Shared by the edit button and the double-click, so both behave the same way, including
        /// the message when nothing is selected.
        /// </summary>
        private void Edit()
        {
            if (this.SelectedManufacturer == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }

            ManufacturerInputWindow wnd = new ManufacturerInputWindow();
            // The dialog starts with the row's current Name, so the user edits the existing value
            // instead of retyping it.
            wnd.ManufacturerName = SelectedManufacturer.Row["Name"].ToString();
            if (wnd.ShowDialog() == true)
                MasterRepository._Manufacturer.Update(this.SelectedManufacturer["ManufacturerId"].ToString(), wnd.ManufacturerName);
        }
        #endregion Methods

        #region Properties

        public DataView ManufacturerView { get => _manufacturerView; set => SetProperty<DataView>(ref _manufacturerView, value); }

        /// <summary>
        /// Raises PropertyChanged through SetProperty, and stays null until the user selects a row.
        /// </summary>
        public DataRowView SelectedManufacturer { get => _selectedManufacturer; set => SetProperty<DataRowView>(ref _selectedManufacturer, value); }

        public RelayCommand ManufacturerToolbarClickCommand { get; set; }

        public RelayCommand ManufacturerListDoubleClickCommand { get; set; }

        #endregion Properties
    }
}
