/*
 * Modal picker that lists every supplier from the repository and, on confirmation, publishes the
 * chosen row through the static ComponentManager.SelectedSupplier. The window is its own
 * DataContext. The supplier view is loaded once in the constructor, and the two commands share the
 * SelectedSupplier property. Both commands set DialogResult, so the window has to be opened with
 * ShowDialog.
 */
using log4net;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using System;
using System.Data;
using System.Reflection;
using System.Windows;

namespace PartsBin.Views
{
    /// <summary>
    /// SupplierSelectWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SupplierSelectWindow : MetroWindowBase
    {
        private static readonly ILog log =
LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private DataView _supplierView;
        private DataRowView _selectedSupplier;

        #region properties

        public string Version
        {
            get { return "PartsBin " + ConfigMgr.Instance.Version + " - Supplier Select"; }
        }

        /// <summary>
        /// Has no change notification, so the grid only sees the view assigned before DataContext
        /// is set.
        /// </summary>
        public DataView SupplierView
        {
            get { return _supplierView; }
            set
            {
                _supplierView = value;
            }
        }

        /// <summary>
        /// Gets or sets selected supplier.
        /// </summary>
        public DataRowView SelectedSupplier
        {
            get { return _selectedSupplier; }
            set
            {
                _selectedSupplier = value;
            }
        }
        #endregion

        #region Command

        /// <summary>
        /// Gets or sets select supplier button click command.
        /// </summary>
        public RelayCommand SelectSupplierButtonClickCommand { get; set; }

        /// <summary>
        /// Commits whatever SelectedSupplier holds at the time of the double-click.
        /// </summary>
        public RelayCommand SupplierDoubleClickCommand { get; set; }
        #endregion

        public SupplierSelectWindow()
        {
            InitializeComponent();

            this.SelectSupplierButtonClickCommand = new RelayCommand(param => this.Execute(param),
                       param => true);

            this.SupplierDoubleClickCommand = new RelayCommand(param => this.ExecuteSupplierDoubleClickCommand(param), param => true);


            // Loaded before DataContext is assigned so the first binding pass picks it up.
            this._supplierView = MasterRepository._Supplier.GetAllAsView();
            this.DataContext = this;
        }

        private void Execute(object param)
        {
            // A "cancel" parameter ends the dialog with false and leaves
            // ComponentManager.SelectedSupplier as it was.
            if (param.ToString() == "cancel")
            {
                this.DialogResult = false;
                this.Close();
                return;
            }

            // With nothing selected, the window stays open and only shows the message stored under
            // the NoSelectionErrorMsg key.
            if (this.SelectedSupplier == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }


            // The selection is stored statically so code that opened the dialog can read it after
            // ShowDialog returns true.
            ComponentManager.SelectedSupplier = this.SelectedSupplier;
            this.DialogResult = true;
            this.Close();
        }

        private void ExecuteSupplierDoubleClickCommand(object param)
        {
            // Same hand-off and true result as the confirm path of Execute.
            ComponentManager.SelectedSupplier = this.SelectedSupplier;
            this.DialogResult = true;
            this.Close();
        }
    }
}
