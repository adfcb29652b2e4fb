/*
 * Shows the attachments for one part: setting PartEventId to a non-empty id asks MasterRepository
 * for that part's attachment view and stores it in the view model, which the constructor creates
 * and makes the data context so the XAML binds to it.
 */
using PartsBin.Repository;
using PartsBin.UserControls.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.UserControls
{
	public partial class AttachmentTabControl : UserControl
	{
		public AttachmentTabControlViewModel VM { get; set; }

		#region Properties
		public static readonly DependencyProperty PartEventIdProperty = DependencyProperty.Register("PartEventId", typeof(String), typeof(AttachmentTabControl), new PropertyMetadata(String.Empty, OnEventIdChanged));
		public string PartEventId
		{
			get
			{
				return (string)GetValue(AttachmentTabControl.PartEventIdProperty);
			}
			set
			{
				SetValue(AttachmentTabControl.PartEventIdProperty, value);
			}
		}

		static private void OnEventIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((AttachmentTabControl)d).OnEventIdChanged(e);
		}

		virtual protected void OnEventIdChanged(DependencyPropertyChangedEventArgs e)
		{
			String partId = e.NewValue as String;
			// Null or empty ids are ignored, so clearing the property leaves the previously loaded
			// attachments in the view model.
			if (String.IsNullOrEmpty(partId))
				return;

			VM.AttachmentView = MasterRepository._PartAttachmentView.GetAllAttachmentForPartById(partId);
		}
		#endregion Properties

		public AttachmentTabControl()
		{
			InitializeComponent();
			// VM must exist before any PartEventId change arrives, because the change handler
			// writes into it without a null check.
			VM = new AttachmentTabControlViewModel();
			this.DataContext = VM;
		}
	}
}
