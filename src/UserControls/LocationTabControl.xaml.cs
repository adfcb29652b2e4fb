/*
 * Hosts the location tab: the constructor creates a LocationTabControlViewModel and makes it the
 * DataContext, so the XAML binds to that view model instead of the control.
 */
using System.Windows.Controls;
using PartsBin.UserControls.ViewModel;
using PartsBin.ViewModel;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for LocationTabControl.xaml
    /// </summary>
    public partial class LocationTabControl : UserControl
    {
        #region VM

        private LocationTabControlViewModel _viewModel;
        public LocationTabControlViewModel ViewModel { get => _viewModel; set => _viewModel = value; }

        #endregion VM


        public LocationTabControl()
        {
            InitializeComponent();
            this._viewModel = new LocationTabControlViewModel();
            this.DataContext = this._viewModel;
        }
    }
}
