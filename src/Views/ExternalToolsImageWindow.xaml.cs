/*
 * Shows an image taken from a data row. The Command column holds the image path, and the
 * Parameters column holds an optional "width,height" pair that sizes both the image and the
 * window. If the file is missing, an error message is shown and no DataContext is set.
 */
using System;
using System.Data;
using System.IO;
using System.Windows;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using log4net;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for ExternalToolsImageWindow.xaml
    /// </summary>
    public partial class ExternalToolsImageWindow : MetroWindowBase
	{
        DataRow row = null;
		public string Version => "PartsBin " + ConfigMgr.Instance.Version + " - Tool Viewer";

        public string ImageSource { get; set; }

		public int ImageWidth { get; set; }

		public int ImageHeight { get; set; }

		public int WinWidth { get; set; }

		public int WinHeight { get; set; }

        public ExternalToolsImageWindow(DataRowView drv)
		{
			InitializeComponent();
           row = drv.Row;
			if (!File.Exists(row["Command"].ToString()))
			{
				MessageHelper.Error("InvalidFile", row["Command"].ToString());
			}
			else
			{
				ImageSource = row["Command"].ToString();
				int width = 0;
				int height = 0;
				// For example, "300,200" gives a 300x200 image in a 320x250 window. A token that
				// fails to parse leaves 0, and an empty Parameters value leaves all four sizes at
				// 0.
				if (row["Parameters"].ToString().Length > 0)
				{
					string[] tokens = row["Parameters"].ToString().Split(',');
					int.TryParse(tokens[0], out width);
					if (tokens.Length > 1)
						int.TryParse(tokens[1], out height);
					ImageWidth = width;
					ImageHeight = height;
					WinWidth = width + 20;
					WinHeight = height + 50;
				}
				base.DataContext = this;
			}
		}
	}

}
