/*
 * Code-behind that builds the part selection window and binds it to a PartSelectionWindowViewModel
 * created with this window.
 */
using PartsBin.Model;
using PartsBin.ViewModel;
using System.Windows;
using log4net;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for PartSelectionWindow.xaml
    /// </summary>
    public partial class PartSelectionWindow : MetroWindowBase
    {
        /// <summary>
        /// Kept in a field so the window holds its own reference to the view model beyond the
        /// DataContext.
        /// </summary>
        PartSelectionWindowViewModel vm;

        public PartSelectionWindow()
        {
            InitializeComponent();

            vm = new PartSelectionWindowViewModel(this);

            this.DataContext = vm;
        }
        
    }
}
