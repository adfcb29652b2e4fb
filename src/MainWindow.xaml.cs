/*
 * Builds the main window, makes sure its working folders exist and fills in missing folder
 * settings before the view model is bound. CreateDirectoriesIfTheyDontExist creates images,
 * app-images, docs and backups under the executable's folder. PopulateConfigFile then writes the
 * backups, images or docs path into each of the three settings that is null or empty. It saves the
 * configuration once if anything changed. The click handlers open a web page in the default
 * browser and reset the part filter.
 */
using System;
using System.IO;
using System.Windows;
using log4net.Config;
using Prism.Events;
using System.Reflection;
using MahApps.Metro.Controls;
using System.Windows.Threading;
using System.Windows.Controls;
using PartsBin.Views;
using PartsBin.Events;
using PartsBin.ViewModel;
using PartsBin.Configuration;
using System.Diagnostics;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.UserControls;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
namespace PartsBin
{
    public partial class MainWindow : MetroWindowBase
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public MainWindowViewModel VM { get; set; }

        public MainWindow()
        {
            InitializeComponent();
            TryToBeFlickerFree = true;
            VM = new MainWindowViewModel();

            CreateDirectoriesIfTheyDontExist();

            // This runs before DataContext is set, so the view model is bound only after any
            // missing folder settings have been written.
            PopulateConfigFile();
            DataContext = VM;
        }

        private void PopulateConfigFile()
        {
            // Records whether any setting was written, so the configuration is saved at most once
            // and not at all when every setting is already present.
            bool dirty = false;
            // Falls back to the executing assembly when there is no entry assembly; the folder of
            // that file is the base for every default path.
            string exePath = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location;
            string path = System.IO.Path.GetDirectoryName(exePath);

            try
            {
                string backup = ConfigMgr.Instance.settingProvider.GetSingleValue("BackupLocation", "value");

                if (backup == null || backup == string.Empty)
                {
                    // Here path is still the bare executable folder, and later blocks rebuild it
                    // from exePath because this one may have appended to it; with the program in
                    // C:\App the setting becomes C:\App\backups.
                    path += "\\backups";
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    ConfigMgr.Instance.settingProvider.SetValue("BackupLocation", "value", path);
                    dirty = true;
                }

                string defaultImage = ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultImagesLocation", "value");

                if (defaultImage == null || defaultImage == string.Empty)
                {
                    path = System.IO.Path.GetDirectoryName(exePath);
                    path += "\\images";
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    ConfigMgr.Instance.settingProvider.SetValue("DefaultImagesLocation", "value", path);
                    dirty = true;
                }

                string defaultDocs = ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultDocumentLocation", "value");

                if (defaultDocs == null || defaultDocs == string.Empty)
                {
                    path = System.IO.Path.GetDirectoryName(exePath);
                    path += "\\docs";
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    ConfigMgr.Instance.settingProvider.SetValue("DefaultDocumentLocation", "value", path);
                    dirty = true;
                }
            }
            catch (Exception pE)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, pE.Message);
            }
            if (dirty)
            {
                ConfigMgr.Instance.configMgr.SaveConfigChanges();
            }
        }

        private void CreateDirectoriesIfTheyDontExist()
        {
            string exePath = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location;
            string path = System.IO.Path.GetDirectoryName(exePath);
            
            // Path.Combine adds the separator, giving C:\App\images when the program runs from
            // C:\App.
            string images = Path.Combine(path, "images");
            if (!Directory.Exists(images))
            {
                Directory.CreateDirectory(images);
            }

            string appImages = Path.Combine(path, "app-images");
            if (!Directory.Exists(appImages))
            {
                Directory.CreateDirectory(appImages);
            }

            string docs = Path.Combine(path, "docs");
            if (!Directory.Exists(docs))
            {
                Directory.CreateDirectory(docs);
            }

            string backups = Path.Combine(path, "backups");
            if (!Directory.Exists(backups))
            {
                Directory.CreateDirectory(backups);
            }
        }

        private void LogoButtonClick(object sender, RoutedEventArgs e)
        {
            // UseShellExecute lets the system open the web address in the default browser rather
            // than treat it as an executable file.
            Process.Start(new ProcessStartInfo { FileName = "https://partsvendor.example", UseShellExecute = true });
        }

        private void ButtonFilterClearClick(object sender, RoutedEventArgs e)
        {
            PartFilterManager.ResetFilter();
        }

    }
}
