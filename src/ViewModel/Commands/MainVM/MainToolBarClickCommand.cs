/*
 * Dispatches the main window toolbar buttons by the command parameter string. Actions done in
 * place clear showChild: trimming logs, adding, editing and deleting parts, toggling the flyout,
 * filter or alert view, and opening help. The cases that only create a window leave it set, and
 * that window is then shown modally. Hiding the flyout or filter, or turning the alert view off,
 * resets the part filter. Any exception is logged at Fatal level and thrown again as a new
 * exception.
 */
using MahApps.Metro.Controls;

using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.Views;

using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace PartsBin.ViewModel.Commands.MainVM
{
    public class MainToolBarClickCommand : ICommand
    {
        /// <summary>
        /// Alert view state lives only in this command instance, apart from the view model, and
        /// each "alert" press flips it.
        /// </summary>
        private bool ToggleState;

        public MainWindowViewModel VM { get; set; }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public MainToolBarClickCommand(MainWindowViewModel vm)
        {
            VM = vm;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// The logger is keyed on the declaring type, which reflection finds when the class loads.
        /// </summary>
        private static readonly log4net.ILog log =
        log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public void Execute(object parameter)
        {
            MetroWindow child = null;
            // This defaults to true, so the cases that only assign child do not set it.
            bool showChild = true;
            try
            {
                switch (parameter)
                {
                    case "trim":
                        TrimLogFiles();
                        showChild = false;
                        break;
                    case "view":
                        child = new LogViewWindow();
                        showChild = true;
                        break;
                    case "add":
                        AddPart();
                        showChild = false;
                        break;
                    case "edit":
                        EditPart();
                        showChild = false;
                        break;
                    case "delete":
                        DeletePart();
                        showChild = false;
                        break;
                    case "toggle":
                        VM.FlyOutVisible = !VM.FlyOutVisible;
                        if (!VM.FlyOutVisible)
                        {
                            PartFilterManager.ResetFilter();
                        }
                        showChild = false;
                        break;
                    case "alert":
                        // The first press replaces PartView with only the alerted parts, and the
                        // next press resets the filter.
                        ToggleState = !ToggleState;
                        if (ToggleState)
                        {
                            VM.PartView = PartFilterManager.GetAllAlerted();
                        }
                        else
                        {
                            PartFilterManager.ResetFilter();
                        }
                        showChild = false;
                        break;
                    case "about":
                        child = new AboutWindow();
                        break;
                    case "settings":
                        child = new OptionsWindow();
                        break;
                    case "supply":
                        child = new SupplierViewWindow();
                        break;
                    case "location":
                        child = new StorageManagementWindow();
                        break;
                    case "order":
                        child = new OrderManagementWindow();
                        break;
                    case "project":
                        child = new ProjectWindow();
                        break;
                    case "tools":
                        child = new ExternalToolsLaunchWindow();
                        break;
                    case "filter":
                        VM.FilterVisible = !VM.FilterVisible;
                        if (!VM.FilterVisible)
                        {
                            PartFilterManager.ResetFilter();
                        }
                        showChild = false;
                        break;
                    case "help":
                        ExternalTools.RunExternalApp("https://help.example/Help/HelpIndex", "LINK");
                        showChild = false;
                        break;
                    default:
                        break;
                }

                if (showChild == true)
                    child.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Fatal, ex.Message);
                // The new exception carries the class and method name followed by the caught
                // message.
                throw new Exception("MainToolbarClickCommand::Execute - " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes every file in the "log" folder next to the entry assembly except the file
        /// written by the first appender of the first logger's repository, then reports success.
        /// </summary>
        private void TrimLogFiles()
        {
            var logger = log4net.LogManager.GetCurrentLoggers()[0].Logger;
            var repository = logger.Repository;
            var appenders = repository.GetAppenders();
            var fileAppender = appenders[0] as log4net.Appender.FileAppender;
            string file = fileAppender.File;
            file = System.IO.Path.GetFileName(file);

            // The entry assembly can be null when the code is hosted from unmanaged code, so the
            // executing assembly is used as a fallback.
            string path = System.IO.Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);

            var files = Directory.GetFiles(path + "\\log");
            foreach (var p in files)
            {
                FileInfo fi = new FileInfo(p);
                // Only file names are compared, case-sensitively: with app.log active, app.log is
                // kept and app.log.1 is deleted.
                if (fi.Name != file)
                {
                    File.Delete(p);
                }
            }

            MessageHelper.Information("SuccessMsg");
        }

        private void DeletePart()
        {
            // A delete needs both a selected row and the user's confirmation, and the PartId
            // column goes to the repository as a string.
            if (VM.CurrentSelection != null)
            {
                if (MessageHelper.ValidateDelete("Part"))
                {
                    var partId = VM.CurrentSelection.Row["PartId"].ToString();
                    MasterRepository._Part.Delete(partId);
                }
            }
            else
            {
                MessageHelper.Information("NoSelectionErrorMsg");
            }
        }

        private void EditPart()
        {
            if (VM.CurrentSelection != null)
            {
                // The editor gets the PartId as a string and opens modally, so this command waits
                // until the editor closes.
                var pWind = new ComponentWindow(VM.CurrentSelection.Row["PartId"].ToString());
                pWind.ShowDialog();
            }
            else
            {
                MessageHelper.Information("NoSelectionErrorMsg");
            }
        }

        /// <summary>
        /// Quick entry comes first, and the full editor opens for the component id from the quick
        /// dialog's view model only when that dialog returns true.
        /// </summary>
        private void AddPart()
        {
            var qWind = new QuickComponentWindow();
            var result = qWind.ShowDialog();
            if (result == true)
            {
                var cWind = new ComponentWindow(qWind.QCViewModel.ComponentId.ToString());
                cWind.ShowDialog();
            }
        }
    }
}
