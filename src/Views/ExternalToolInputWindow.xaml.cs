/*
 * Input window for one external tool entry, chosen by string id. All form logic lives in the view
 * model, which receives this window and the id and is exposed both as a property and as the
 * DataContext.
 */
using PartsBin.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for ExternalToolInputWindow.xaml
    /// </summary>
    public partial class ExternalToolInputWindow : MetroWindowBase
    {
        public ExternalToolInputWindowViewModel ExternalToolInputWindowViewModel { get; set; }

        public ExternalToolInputWindow(String id)
        {
            InitializeComponent();
            this.ExternalToolInputWindowViewModel = new ExternalToolInputWindowViewModel(this, id);
            this.DataContext = this.ExternalToolInputWindowViewModel;
        }
    }
}
