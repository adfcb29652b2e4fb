/*
 * Code-behind for the window that processes an order's parts; it binds a view model created with
 * this window and resets that view model's checks whenever the window starts closing.
 */
using PartsBin.Model;
using PartsBin.ViewModel;
using System.ComponentModel;
using System.Windows;
using log4net;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for ProcessOrderPartsWindow.xaml
    /// </summary>
    public partial class ProcessOrderPartsWindow : MetroWindowBase
    {
        /// <summary>
        /// Public flag with no logic of its own in this window.
        /// </summary>
        public bool ProcessCompleted { get; set; }

        /// <summary>
        /// MVVM
        /// </summary>
        public ProcessOrderPartsWindowViewModel ViewModel { get; set; }

        public ProcessOrderPartsWindow()
        {
            InitializeComponent();
            ViewModel = new ProcessOrderPartsWindowViewModel(this);
            this.DataContext = ViewModel;
        }

        /// <summary>
        /// ClearChecks runs before base.OnClosing raises the Closing event, so the checks are
        /// cleared even when a Closing handler then cancels the close.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            ViewModel.ClearChecks();
            base.OnClosing(e);
        }
    }
}
