/*
 * Shows the current log file in a list view. The constructor finds the file appender, adds each
 * non-empty line to LogList as a LogEntry, and binds the window to itself. A resize handler keeps
 * the first column filling the width the other columns leave.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using log4net;
using log4net.Appender;

namespace PartsBin.Views
{
	/// <summary>
	/// Interaction logic for LogViewWindow.xaml
	/// </summary>
	public partial class LogViewWindow : MetroWindowBase
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private ObservableCollection<LogEntry> _logList = new ObservableCollection<LogEntry>();
		public ObservableCollection < LogEntry > LogList
        {
			get
			{
				return _logList;
			}
        }
		

		public LogViewWindow()
		{
			InitializeComponent();
			// Takes the first appender of the first logger's repository. The "as" cast gives null
			// when that appender is not a FileAppender.
			FileAppender appender = LogManager.GetCurrentLoggers()[0].Logger.Repository.GetAppenders()[0] as FileAppender;
			string logFileLocation = appender.File;
			// FileShare.ReadWrite allows the file to be opened while log4net still holds it open
			// for writing.
			using (StreamReader reader = new StreamReader(new FileStream(logFileLocation, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), System.Text.Encoding.UTF8))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line != string.Empty)
					{
						LogList.Add(new LogEntry(line));
					}
				}
			}

			DataContext = this;
		}

		void InnerListView_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (e.WidthChanged)
			{
				GridView view = LogFileListView.View as GridView;
				Decorator decorator = VisualTreeHelper.GetChild(LogFileListView, 0) as Decorator;
				if (decorator != null)
				{
					ScrollViewer scroller = decorator.Child as ScrollViewer;
					if (scroller != null)
					{
						ItemsPresenter presenter = scroller.Content as ItemsPresenter;
						if (presenter != null)
						{
							// For example, a presenter 800 wide with other columns of 100 and 150
							// gives the first column 800 - 100 - 150 = 550.
							view.Columns[0].Width = presenter.ActualWidth;

							for (int i = 1; i < view.Columns.Count; i++)
							{
								view.Columns[0].Width -= view.Columns[i].ActualWidth;
							}
						}
					}
				}
			}
		}
	}

	public class LogEntry
	{
		public string content { get; set; }

		public LogEntry()
		{

		}

		public LogEntry(string cont)
		{
			this.content = cont;
		}
	}
}
