/*
 * Dialog for one attachment, chosen by the id it is given. Its view model receives this window and
 * the id and drives the form, while the code here only handles the Loaded event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PartsBin.ViewModel;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for AttachmentInputWindow.xaml
    /// </summary>
    public partial class AttachmentInputWindow : MetroWindowBase
    {
        public AttachmentInputWindow(String attId)
        {
            InitializeComponent();
            AttachmentInputWindowViewModel AttachmentInputWindowViewModel = new AttachmentInputWindowViewModel(this, attId);
            this.DataContext = AttachmentInputWindowViewModel;
        }

        /// <summary>
        /// Focus moves to the file name box with its text fully selected, so typing replaces the
        /// current name at once.
        /// </summary>
        private void AttachmentWindow_Loaded(object sender, RoutedEventArgs e)
        {
            FilenameTextbox.Focus();
            FilenameTextbox.SelectAll();
        }
    }
}
