using System.Data;
using PartsBin.Helpers;
using PartsBin.ViewModel.Commands;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Base of the list view models with a new/edit/delete toolbar: the list, its selection, the
    /// toolbar and double-click commands, the no-selection message and the delete confirmation.
    /// Subclasses supply the list, the input window and the delete itself.
    /// </summary>
    public abstract class ListManagementViewModel : ViewModelBase
    {
        #region Fields

        private DataView _itemView;
        private DataRowView _selectedItem;

        #endregion Fields

        #region Constructor

        protected ListManagementViewModel(DataView itemView)
        {
            this.ItemView = itemView;

            this.ToolbarClickCommand = new RelayCommand(p => this.ExecuteToolbarClickCommand(p), p => true);
            this.ListDoubleClickCommand = new RelayCommand(p => this.Edit(), p => true);
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// The toolbar passes "new", "edit" or "delete"; other values do nothing.
        /// </summary>
        private void ExecuteToolbarClickCommand(object param)
        {
            switch (param.ToString())
            {
                case "new":
                    ShowInput(null);
                    break;

                case "edit":
                    Edit();
                    break;

                case "delete":
                    if (this.SelectedItem == null)
                    {
                        MessageHelper.Information("NoSelectionErrorMsg");
                        return;
                    }
                    if (!CanDelete(this.SelectedItem))
                        return;
                    if (MessageHelper.ValidateDelete(this.DeleteObjectName))
                        Delete(this.SelectedItem);
                    break;
            }
        }

        private void Edit()
        {
            if (this.SelectedItem == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }
            ShowInput(this.SelectedItem);
        }

        /// <summary>
        /// Opens the input window for the row, or for a new item when it is null.
        /// </summary>
        protected abstract void ShowInput(DataRowView row);

        /// <summary>
        /// Checked before the delete confirmation; false stops the delete (the subclass shows any
        /// message).
        /// </summary>
        protected virtual bool CanDelete(DataRowView row)
        {
            return true;
        }

        /// <summary>
        /// Deletes the row once the user has confirmed.
        /// </summary>
        protected abstract void Delete(DataRowView row);

        #endregion Methods

        #region Properties

        /// <summary>
        /// The object name shown in the delete confirmation.
        /// </summary>
        protected abstract string DeleteObjectName { get; }

        public DataView ItemView { get => _itemView; set => SetProperty(ref _itemView, value); }

        public DataRowView SelectedItem { get => _selectedItem; set => SetProperty(ref _selectedItem, value); }

        public RelayCommand ToolbarClickCommand { get; set; }

        public RelayCommand ListDoubleClickCommand { get; set; }

        #endregion Properties
    }
}
