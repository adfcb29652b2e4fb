using PartsBin.UserControls.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for ProjectInfoTabControl.xaml
    /// </summary>
    public partial class ProjectInfoTabControl : UserControl
    {
        public ProjectInfoTabControl()
        {
            this.InitializeComponent();
            // A new view model per control instance, reachable afterwards only through
            // DataContext.
            ProjectInfoTabControlViewModel vm = new ProjectInfoTabControlViewModel();
            this.DataContext = vm;
        }

        /// <summary>
        /// Hands the chosen status to the view model. The selection the binding makes while the
        /// control is built is not a user's choice, so it is skipped until the control is loaded.
        /// </summary>
        private void StatusComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded)
                ((ProjectInfoTabControlViewModel)DataContext).ComboListSelectionChangedCommand.Execute(((ComboBox)sender).SelectedItem);
        }
    }
}
