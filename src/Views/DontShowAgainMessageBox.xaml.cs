/*
 * Message dialog with three buttons and a "don't show again" check box. Each button stores its
 * choice in MessageReturnResult before closing, and the check box state is kept in DontShowAgain.
 * Both can be read once the window has closed.
 */
using MahApps.Metro.Controls;
using PartsBin.Configuration;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for DontShowAgainMessageBox.xaml
    /// </summary>
    public partial class DontShowAgainMessageBox : MetroWindowBase
    {
        // Member Declarations
        private string _message;

        // Property Declarations
        public string Version => "PartsBin " + ConfigMgr.Instance.Version + " - Message";

        public enum MessageResult
        { 
            MB_OK = 0,
            MB_ONCE = 1,
            MB_CANCEL = 2
        }

        /// <summary>
        /// Defaults to MB_OK, which is 0, when the window is closed without pressing any button,
        /// for example from the title bar.
        /// </summary>
        public MessageResult MessageReturnResult { get; set; }
        /// <summary>
        /// Starts as false and is nullable because it copies CheckBox.IsChecked, which is bool?.
        /// </summary>
        public Boolean? DontShowAgain { get; set; } = false;

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
            }
        }
        public DontShowAgainMessageBox()
        {
            InitializeComponent();

            this.DataContext = this;
        }

        private void Ok_Button_Click(object sender, RoutedEventArgs e)
        {
            MessageReturnResult = MessageResult.MB_OK;
            this.Close();
        }

        private void Once_Button_Click(object sender, RoutedEventArgs e)
        {
            MessageReturnResult = MessageResult.MB_ONCE;
            this.Close();
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            MessageReturnResult = MessageResult.MB_CANCEL;
            this.Close();
        }

        /// <summary>
        /// Copies the box's actual IsChecked value rather than assuming true.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            DontShowAgain = (sender as CheckBox).IsChecked;
        }
    }
}
