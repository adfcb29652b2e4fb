using System.Windows;
using System.Windows.Controls;
using PartsBin.UserControls.ViewModel;
using PartsBin.ViewModel;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for PartInfoTabControl.xaml
    /// </summary>
    public partial class PartInfoTabControl : UserControl

    //  ****************** Note ********************
    //      This user control needs to be host in 
    //      component window.  The container window
    //      view model needs to passed in so that
    //      it can be controlled from within the
    //      user control.  
    //  *********************************************

    {
        #region VM

        private PartInfoTabControlViewModel _viewModel;
        public PartInfoTabControlViewModel ViewModel { get => _viewModel; set => _viewModel = value; }
        public ComponentWindowViewModel ContainerViewModel { get; set; }

        #endregion VM

        /// <summary>
        /// cvm is kept as ContainerViewModel so the tab can act on its host window. The tab's own
        /// bindings go to a new PartInfoTabControlViewModel.
        /// </summary>
        public PartInfoTabControl(ComponentWindowViewModel cvm)
        {
            InitializeComponent();

            ContainerViewModel = cvm;

            _viewModel = new PartInfoTabControlViewModel();
            this.DataContext = _viewModel;
        }

        /// <summary>
        /// The view model's DropCommand needs the drag data, so the Drop event is handed on with
        /// its arguments.
        /// </summary>
        private void UserControl_Drop(object sender, DragEventArgs e)
        {
            _viewModel.DropCommand.Execute(e);
        }
    }
}
