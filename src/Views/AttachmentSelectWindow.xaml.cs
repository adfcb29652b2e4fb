/*
 * Dialog that lists every attachment from the attachment repository so the user can pick one. The
 * choice is passed back through the shared ComponentManager.SelectedAttachment field, and the
 * window closes with DialogResult true. The window is its own DataContext. The button command
 * branches on its parameter, while double-click goes straight to the hand-over. Setting
 * DialogResult is only allowed when the window was opened with ShowDialog.
 */
using log4net;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using System;
using System.Data;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for AttachmentSelectWindow.xaml
    /// </summary>
    public partial class AttachmentSelectWindow : MetroWindowBase
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public string Version => "PartsBin " + ConfigMgr.Instance.Version + " - Attachment Select";
        DataView _attachmentView;
        public DataView AttachmentView
        {
            get { return _attachmentView; }
            set
            {
                _attachmentView = value;
            }
        }

        DataRowView _selectedAttachment;
        public DataRowView SelectedAttachment
        {
            get { return _selectedAttachment; }
            set
            {
                _selectedAttachment = value;
            }
        }

        public RelayCommand SelectAttachmentButtonClickCommand { get; set; }
        public RelayCommand AttachmentDoubleClickCommand { get; set; }
        public AttachmentSelectWindow()
        {
            InitializeComponent();
            this.SelectAttachmentButtonClickCommand = new RelayCommand(p => this.Execute(p), p => true);
            this.AttachmentDoubleClickCommand = new RelayCommand(p => this.ExecuteAttachmentDoubleClickCommand(p), p => true);
            // The view is filled into the backing field before DataContext is set. AttachmentView
            // raises no change notification, so a later assignment would not refresh the list.
            _attachmentView = MasterRepository._Attachment.GetAllAsView();
            this.DataContext = this;
        }

        private void Execute(object param)
        {
            // The parameter "cancel" closes with false and leaves
            // ComponentManager.SelectedAttachment as it was. Any other parameter value is treated
            // as a select.
            if (param.ToString() == "cancel")
            {
                this.DialogResult = false;
                this.Close();
            }
            else
            {
                if (SelectedAttachment == null)
                {
                    MessageHelper.Information("NoSelectionErrorMsg");
                    return;
                }

                // No duplicate check is made here, unlike the alert dialog. The selected row is
                // handed over as it is.
                ComponentManager.SelectedAttachment = SelectedAttachment;
                this.DialogResult = true;
                this.Close();
            }
        }
        /// <summary>
        /// Double-click hands over SelectedAttachment and closes with DialogResult true; with
        /// nothing selected (an empty area or the header) the dialog stays open.
        /// </summary>
        private void ExecuteAttachmentDoubleClickCommand(object param)
        {
            if (SelectedAttachment == null)
                return;
            ComponentManager.SelectedAttachment = SelectedAttachment;
            this.DialogResult = true;
            this.Close();
        }
    }
}
