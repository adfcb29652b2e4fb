/*
 * Opens an image viewer for a file and sizes the window to the image's pixel dimensions.
 */
using System.Windows;
using PartsBin.ViewModel;
using System.Drawing;
using PartsBin.Helpers;
using MahApps.Metro.Controls;
using log4net;
using System.Reflection;

namespace PartsBin.Views
{
	public partial class ImageViewWindow : MetroWindowBase
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public ImageViewWindow(string filename)
		{
			InitializeComponent();
			ImageViewWindowViewModel vm = new ImageViewWindowViewModel(filename);
			DataContext = vm;

			// The image is disposed right after its size is read. Any load failure is logged, and
			// the window keeps its default size.
			try
            {
				using (Image image = Image.FromFile(filename))
				{
					this.Width = image.Width;
					this.Height = image.Height;
				}
			}
			catch
            {
				MessageHelper.LogError(MessageHelper.LogLevel.Error, "Problem getting file size");
            }
		}
	}
}
