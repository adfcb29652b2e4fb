using MahApps.Metro.Controls;
using System.Data;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for ToolSelectionWindow.xaml
    /// </summary>
    public partial class ToolSelectionWindow : MetroWindowBase
    {
        public ViewModel.ToolSelectionWindowViewModel VM { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolSelectionWindow"/> class.
        /// </summary>
        public ToolSelectionWindow(DataRowCollection rows)
        {
            InitializeComponent();

            // The rows and this window go to the view model. VM stays public so callers can read
            // the result afterwards.
            this.VM = new ViewModel.ToolSelectionWindowViewModel(this, rows);
            this.DataContext = VM;
        }
    }
}
