using PartsBin.Managers;
using PartsBin.ViewModel;
using System.Windows;


namespace PartsBin.Views
{

    /// <summary>
    /// QuickComponent window. 
    /// </summary>
    public partial class QuickComponentWindow :MetroWindowBase
    {
        /// <summary>
        /// Gets or sets QC view model.
        /// </summary>
        public QuickComponentViewModel QCViewModel { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuickComponentWindow"/> class.
        /// </summary>
        public QuickComponentWindow()
        {
            InitializeComponent();
            // The view model is exposed through QCViewModel as well as DataContext, so code
            // holding the window can reach it directly.
            QCViewModel = new QuickComponentViewModel(this);
            DataContext = QCViewModel;
        }
    }
}
