/*
 * Handles the accept, browse and cancel buttons of the external tool input dialog, chosen by the
 * command parameter string. Each run first records whether the tool row is already Modified, then
 * copies the typed command into the row's Command column and validates the row. Accepting a valid
 * row inserts it through the repository if it is not yet in a table and keeps the returned id, or
 * otherwise updates it, then closes the dialog with a true result. Cancel can also save, but only
 * after the user confirms.
 */
using PartsBin.Helpers;
using PartsBin.Repository;

using System;
using System.Data;
using System.Windows;
using System.Windows.Input;

namespace PartsBin.ViewModel.Commands.ExternalToolVM
{
    public class ExternalAppsButtonClickCommand : ICommand
    {
        /// <summary>
        /// CanExecute is always true, so the empty accessors drop subscribers and the event is
        /// never raised.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public ExternalToolInputWindowViewModel VM { get; set; }

        public ExternalAppsButtonClickCommand(ExternalToolInputWindowViewModel vm)
        {
            VM = vm;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // This is read before the Command column is written, so that write cannot change the
            // value of dirty.
            bool dirty = CheckIsDirty();
            VM.CurrentTool["Command"] = VM.Command;
            bool valid = Validate();
            switch(parameter)
            {
                case "accept":
                    if (valid)
                    {
                        // A Detached row was never added to a table, so it is inserted, and the
                        // new id is stored in the view model.
                        if (VM.CurrentTool.Row.RowState == DataRowState.Detached)
                        {
                            VM.ExternalToolId = MasterRepository._ExternalTool.Add(VM.CurrentTool);
                        }
                        else
                        {
                            MasterRepository._ExternalTool.Update(VM.CurrentTool);
                        }
                        VM.ParentWindow.DialogResult = true;
                        VM.ParentWindow.Close();
                    }
                    else
                    {
                        MessageHelper.Error("AdditionalData", "Extension and Command");
                    }
                    break;
                case "browse":
                    Browse();
                    break;
                case "cancel":
                    // For a modified row the user is asked whether to save. Yes saves and closes
                    // only when the row is valid; otherwise the dialog stays open and shows an
                    // error. No, or an unmodified row, closes the dialog with a false result.
                    if (dirty)
                    {
                        if(MessageHelper.GetFeedback("SaveBeforeExit") == System.Windows.Forms.DialogResult.Yes)
                        {
                            if (valid)
                            {
                                VM.ParentWindow.DialogResult = true;
                                MasterRepository._ExternalTool.Update(VM.CurrentTool);
                                VM.ParentWindow.Close();
                            }
                            else
                            {
                                MessageHelper.Error("AdditionalData", "Extension and Command");

                            }
                        }
                        else
                        {
                            VM.ParentWindow.DialogResult = false;
                            VM.ParentWindow.Close();
                        }
                    }
                    else
                    {
                        VM.ParentWindow.DialogResult = false;
                        VM.ParentWindow.Close();
                    }
                    break;
            }
        }

        private void Browse()
        {
            OpenFileInfo opnInfo = FileHelper.OpenFileHelper("Attachment selection", "All files(*.*)|*.*");
            // An empty file name leaves the current command unchanged.
            if (opnInfo.filename != string.Empty)
            {
                VM.Command = opnInfo.filename;
            }                
        }

        /// <summary>
        /// The row needs a file extension of at least three characters and a non-empty command:
        /// ".txt" passes and "ab" fails. DBNull converts to an empty string, so an unset column
        /// also fails.
        /// </summary>
        private bool Validate()
        {
            if (VM.CurrentTool["FileExtension"] == null || VM.CurrentTool["FileExtension"].ToString().Length < 3)
            {
                return false;
            }
            if(VM.CurrentTool["Command"] == null || VM.CurrentTool["Command"].ToString() == string.Empty)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the Modified state counts as dirty, so cancelling a Detached or Added tool closes
        /// the dialog without asking to save.
        /// </summary>
        private bool CheckIsDirty()
        {
            if (VM.CurrentTool.Row.RowState == DataRowState.Modified)
                return true;
            else
                return false;
        }
    }
}
