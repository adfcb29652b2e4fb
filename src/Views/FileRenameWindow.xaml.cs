/*
 * Rename dialog. The constructor stores the target filename on the window before it creates the
 * view model, which is given the window.
 */
using System.Windows;
using PartsBin.Configuration;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using MahApps.Metro.Controls;

namespace PartsBin.Views
{
	public partial class FileRenameWindow : MetroWindowBase
	{
		public string Filename { get; set; }
        public string TargetFilename { get; set; }

		public FileRenameWindow(string targetfn)
		{
			InitializeComponent();
            this.TargetFilename = targetfn;
			FileRenameWindowViewModel vm = new FileRenameWindowViewModel(this);
			DataContext = vm;
		}

		/// <summary>
		/// On load, the name box gets focus with all its text selected, so typing replaces the
		/// current name.
		/// </summary>
		void FileRenameWindow_Loaded(object sender, RoutedEventArgs e)
		{
			FilenameTextbox.Focus();
			FilenameTextbox.SelectAll();
		}
	}
}
