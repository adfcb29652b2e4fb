using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using System;
using System.Data;

namespace PartsBin.UserControls.ViewModel
{
    /// <summary>
    /// Backs the attachment tab of the current project: linking an existing attachment, removing a
    /// link and opening an attachment with its external app.
    /// </summary>
    public class ProjectAttachmentTabControlViewModel : ViewModelBase
    {
        private DataView _attachmentView;
        private DataRowView _selectedAttachment;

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

        public RelayCommand ProjectAttachmentTabToolbarClickCommand { get; set; }

        public ProjectAttachmentTabControlViewModel()
        {
            AttachmentView = MasterRepository._ProjectAttachmentView.GetAllAttachmentForProjectById(ProjectManager.CurrentProjectId);
            ProjectAttachmentTabToolbarClickCommand = new RelayCommand(p => this.ExecuteProjectAttachmentTabToolbarClickCommand(p), p => true);
        }

        #region attachment tab toolbar clicking
        void ExecuteProjectAttachmentTabToolbarClickCommand(object param)
        {
            // A double-clicked row arrives as the DataRowView itself and is opened.
            if (param is DataRowView)
            {
                DataRowView source = param as DataRowView;
                ExternalTools.RunExternalApp(source.Row["Filename"].ToString(), source.Row["AttachmentType"].ToString());
                return;
            }

            switch (param as string)
            {
                case "import":
                    ImportAttachment();
                    break;

                case "delete":
                    DeleteAttachment();
                    break;

                case "goto":
                    if (SelectedAttachment != null)
                        ExternalTools.RunExternalApp(SelectedAttachment.Row["Filename"].ToString(), SelectedAttachment.Row["AttachmentType"].ToString());
                    else
                        MessageHelper.Information("NoSelectionErrorMsg");
                    break;
            }
        }

        private void ImportAttachment()
        {
            PartsBin.Views.AttachmentSelectWindow wnd = new PartsBin.Views.AttachmentSelectWindow();
            if (wnd.ShowDialog() == true)
            {
                MasterRepository._ProjectAttachmentRepository.Add(ProjectManager.CurrentProjectId, long.Parse(ComponentManager.SelectedAttachment["AttachmentId"].ToString()));
                // Read again, so the new link shows with the attachment's name and type.
                AttachmentView = MasterRepository._ProjectAttachmentView.GetAllAttachmentForProjectById(ProjectManager.CurrentProjectId);
            }
        }

        /// <summary>
        /// Only the link to the project is removed; the attachment and its file stay, as other
        /// parts and projects may use them.
        /// </summary>
        private void DeleteAttachment()
        {
            if (SelectedAttachment == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }

            if (!MessageHelper.ValidateDelete("Attachment"))
                return;

            MasterRepository._ProjectAttachmentRepository.Delete(SelectedAttachment["ProjectAttachmentId"].ToString());
            AttachmentView = MasterRepository._ProjectAttachmentView.GetAllAttachmentForProjectById(ProjectManager.CurrentProjectId);
        }
        #endregion
    }
}
