/*
 * Backs the attachment tab of a part. It shows the attachment view taken from ComponentManager and
 * turns toolbar clicks into actions: opening dialogs, linking an existing attachment to the
 * current part, removing a link, or opening a file in an external application. Every toolbar
 * button and a double-click on a row go through one RelayCommand, whose parameter is either a
 * string naming the action or the clicked DataRowView. After a dialog changes data, AttachmentView
 * is reassigned so SetProperty notifies the bound list.
 */
using Microsoft.Win32;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using System;
using System.Data;

namespace PartsBin.UserControls.ViewModel
{
    public class AttachmentTabControlViewModel : ViewModelBase
    {
        private DataView _attachmentView;
        private DataRowView _selectedAttachment;
        private bool _isEnabled;

        public DataRowView SelectedAttachment
        {
            get { return _selectedAttachment; }
            set { SetProperty(ref _selectedAttachment, value); }
        }

        public DataView AttachmentView
        {
            get { return _attachmentView; }
            set { SetProperty(ref _attachmentView, value); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }

        public PartsBin.ViewModel.Commands.RelayCommand AttachmentTabToolbarClickCommand { get; set; }

        public AttachmentTabControlViewModel()
        {
            // The list is read once from ComponentManager here; later changes reach the view only
            // when AttachmentView is reassigned.
            AttachmentView = ComponentManager.CurrentAttachmentView;
            AttachmentTabToolbarClickCommand = new RelayCommand(p => this.ExecuteAttachmentTabToolbarClickCommand(p), p => true);
        }

        #region attachment tab toolbar clicking
        /// <summary>
        /// Dispatches on the parameter: a string picks a toolbar action through the switch, while a
        /// DataRowView opens that row's file. A string is never a DataRowView, so at most one of
        /// the two parts runs for a given call.
        /// </summary>
        void ExecuteAttachmentTabToolbarClickCommand(object param)
        {
            // A double-click with nothing selected hands over null, which matches no case.
            switch (param as string)
            {
                case "new":
                    NewAttachment();
                    break;

                case "edit":
                    EditAttachment();
                    break;

                case "delete":
                    DeleteAttachment();
                    break;

                case "import":
                    ImportAttachment();
                    break;

                // "goto" opens the selected attachment's Filename with the program chosen by its
                // AttachmentType; without a selection only an information message appears.
                case "goto":
                    if (SelectedAttachment != null)
                        Helpers.ExternalTools.RunExternalApp(SelectedAttachment.Row["Filename"].ToString(), SelectedAttachment.Row["AttachmentType"].ToString());
                    else
                        Helpers.MessageHelper.Information("NoSelectionErrorMsg");
                    break;
            }

            if (param is DataRowView)
            {
                DataRowView source = param as DataRowView;
                Helpers.ExternalTools.RunExternalApp(source.Row["Filename"].ToString(), source.Row["AttachmentType"].ToString());
                return;
            }
        }

        /// <summary>
        /// Lets the user pick an attachment in a dialog and links it to the current part. Only a
        /// dialog result of true continues; the pick is read back from
        /// ComponentManager.SelectedAttachment, then looked up again by filename to get its
        /// AttachmentId.
        /// </summary>
        private void ImportAttachment()
        {
            PartsBin.Views.AttachmentSelectWindow wnd = new PartsBin.Views.AttachmentSelectWindow();
            bool? result = wnd.ShowDialog();

            if (result == true)
            {
                string filename = ComponentManager.SelectedAttachment["Filename"].ToString();

                DataRowView row = MasterRepository._Attachment.GetAttachmentByFilename(filename);
                if (row != null)
                {
                    // AttachmentId arrives as an object and is parsed from its string form; a
                    // value that isn't a whole number throws here.
                    long attachmentId = long.Parse(row["AttachmentId"].ToString());
                    MasterRepository._PartAttachment.Add(ComponentManager.CurrentComponentId, attachmentId);

                    // Reloading from the part-attachment view makes the new link appear in the
                    // list.
                    AttachmentView = MasterRepository._PartAttachmentView.GetAllAttachmentForPartById(ComponentManager.CurrentComponentId);
                }
            }
        }

        /// <summary>
        /// Opens the input window with null where the edit path passes an AttachmentId; the list is
        /// not reassigned afterwards.
        /// </summary>
        private void NewAttachment()
        {
            PartsBin.Views.AttachmentInputWindow wnd = new PartsBin.Views.AttachmentInputWindow(null);
            wnd.ShowDialog();
        }

        private void EditAttachment()
        {
            if (SelectedAttachment != null)
            {
                PartsBin.Views.AttachmentInputWindow wnd = new PartsBin.Views.AttachmentInputWindow(SelectedAttachment["AttachmentId"].ToString());
                wnd.ShowDialog();

                // Reassigning after the dialog closes picks up whatever view ComponentManager now
                // exposes.
                AttachmentView = ComponentManager.CurrentAttachmentView;
            }
            else
                Helpers.MessageHelper.Information("NoSelectionErrorMsg", "Attachment");
        }

        private void DeleteAttachment()
        {
            // Declared outside the try so the log message in the catch can name the id; it stays
            // null if reading the column threw.
            string id = null;

            if (SelectedAttachment != null)
            {
                if (!Helpers.MessageHelper.ValidateDelete("Attachment"))
                    return;

                // Only the link to the part is removed; the attachment and its file stay, as other
                // parts and projects may use them.
                try
                {
                    id = SelectedAttachment["PartAttachmentId"].ToString();
                    // The PartAttachmentId is removed through both the link repository and the
                    // view repository. An exception from either is logged and reported instead of
                    // escaping the command.
                    MasterRepository._PartAttachment.Delete(id);
                    MasterRepository._PartAttachmentView.Delete(id);
                }
                catch (Exception ex)
                {
                    Helpers.MessageHelper.LogError(Helpers.MessageHelper.LogLevel.Error, "Could not delete Attachment" + id + " - Message: " + ex.Message, "DeleteAttachment");
                    Helpers.MessageHelper.Error("DeleteFailed", "Attachment");
                }
            }
            else
            {
                Helpers.MessageHelper.Information("NoSelectionErrorMsg");
            }
        }

        #endregion

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
