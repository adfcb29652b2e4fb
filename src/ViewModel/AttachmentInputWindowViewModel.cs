/*
 * Backs the attachment dialog of the current part. For an existing id, the constructor copies the
 * filename, description and type from the part's attachment list. Browse fills in the filename,
 * and save needs a filename, writes through Save and closes with a true result. Any other button
 * parameter closes with false.
 */
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for a new (null id) or edited attachment of the current part.
    /// </summary>
    public class AttachmentInputWindowViewModel : ViewModelBase
    {
        private string _filename;
        private string _description;
        /// <summary>
        /// A new attachment starts as FILE until the user picks another type.
        /// </summary>
        private string _attachmentType = "FILE";

        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Attachment"; } }

        public AttachmentInputWindow ParentWindow { get; set; }

        public string AttachmentId { get; set; }

        public string Filename
        {
            get { return _filename; }
            set { SetProperty(ref _filename, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        /// <summary>
        /// FILE, LINK or NOTE, as ExternalTools.RunExternalApp opens them.
        /// </summary>
        public string AttachmentType
        {
            get { return _attachmentType; }
            set { SetProperty(ref _attachmentType, value); }
        }

        public RelayCommand AttachmentInputButtonClickCommand { get; set; }

        public AttachmentInputWindowViewModel(AttachmentInputWindow win, string attId)
        {
            ParentWindow = win;
            // Kept for Save, which adds when this is null and updates otherwise.
            AttachmentId = attId;

            // An edited attachment is read from the part's attachment list the tab shows.
            if (attId != null)
            {
                DataRow row = MasterRepository._PartAttachmentView.GetByAttachmentId(attId);
                // If no row matches, the fields keep their defaults, but a later save still takes
                // the update path for this id.
                if (row != null)
                {
                    Filename = row["Filename"].ToString();
                    Description = row["Description"].ToString();
                    AttachmentType = row["AttachmentType"].ToString();
                }
            }

            AttachmentInputButtonClickCommand = new RelayCommand(p => this.ExecuteClickCommand(p), p => true);
        }

        private void ExecuteClickCommand(object param)
        {
            switch (param.ToString())
            {
                case "browse":
                    // The starting folder is the value attribute of the DefaultDocumentLocation
                    // setting, or null when that setting is missing.
                    OpenFileInfo info = FileHelper.OpenFileHelper("Attach File", defdir: ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultDocumentLocation", "value"));
                    // An empty filename from the helper leaves the current Filename as it was.
                    if (info.filename != string.Empty)
                    {
                        Filename = info.filename;
                    }
                    break;

                case "save":
                    // Only the filename is checked, so the description may be left empty.
                    if (string.IsNullOrEmpty(Filename))
                    {
                        MessageHelper.Information("AdditionalData", "Filename");
                        return;
                    }
                    Save();
                    // DialogResult is set before Close so that the caller's ShowDialog returns
                    // true.
                    ParentWindow.DialogResult = true;
                    ParentWindow.Close();
                    break;

                default:
                    // Any parameter other than browse or save, such as cancel, closes the dialog
                    // with a false result.
                    ParentWindow.DialogResult = false;
                    ParentWindow.Close();
                    break;
            }
        }

        /// <summary>
        /// A new attachment is stored, linked to the current part and the part's list reloaded, so
        /// its rows carry the new link id; an edit changes the stored and the listed row.
        /// </summary>
        private void Save()
        {
            if (AttachmentId == null)
            {
                // An id of 0 is taken as a failed add, so no link is made and the list is not
                // reloaded.
                long id = MasterRepository._Attachment.Add(ComponentManager.CurrentComponentId, Filename, Description, AttachmentType);
                if (id != 0)
                {
                    MasterRepository._PartAttachment.Add(ComponentManager.CurrentComponentId, id);
                    MasterRepository._PartAttachmentView.GetAllAttachmentForPartById(ComponentManager.CurrentComponentId);
                }
            }
            else
            {
                // Update takes the type before the description, which is the reverse of the
                // argument order used by Add above.
                MasterRepository._Attachment.Update(AttachmentId, Filename, AttachmentType, Description);
                MasterRepository._PartAttachmentView.Update(AttachmentId, Filename, AttachmentType, Description);
            }
        }
    }
}
