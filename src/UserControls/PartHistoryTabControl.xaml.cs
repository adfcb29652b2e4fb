/*
 * Shows the history of one part. The constructor builds a PartHistoryTabControlViewModel for
 * ComponentManager.CurrentComponentId and makes it the DataContext. After that, whenever the
 * PartHistoryEventId dependency property gets a new non-null value, the control loads that part's
 * history from MasterRepository._PartHistory and hands it to the view model's PartHistoryView.
 */
using System.Windows;
using System.Windows.Controls;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.UserControls.ViewModel;
using PartsBin.ViewModel;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for PartHistoryTabControl.xaml
    /// </summary>
    public partial class PartHistoryTabControl : UserControl
    {
        #region VM

        private PartHistoryTabControlViewModel _viewModel;
        public PartHistoryTabControlViewModel ViewModel { get => _viewModel; set => _viewModel = value; }

        #endregion VM

        #region DP

        // Using a DependencyProperty as the backing store for PartHistoryEventId.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PartHistoryEventIdProperty =
            DependencyProperty.Register("PartHistoryEventId", typeof(string), typeof(PartHistoryTabControl),
                new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnPartHistoryEventIdChanged)));

        public string PartHistoryEventId
        {
            get { return (string)GetValue(PartHistoryEventIdProperty); }
            set { SetValue(PartHistoryEventIdProperty, value); }
        }

        /// <summary>
        /// WPF calls this static callback on every value change; null values are ignored, and the
        /// cast holds because the property is registered for PartHistoryTabControl.
        /// </summary>
        private static void OnPartHistoryEventIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
                return;

            PartHistoryTabControl ucPartHistoryTabControl = (PartHistoryTabControl)d;
            ucPartHistoryTabControl.OnPartHistoryEventIdChanged(e);
        }

        /// <summary>
        /// Replaces the view model's history view with the rows for the new id, passed as text.
        /// </summary>
        protected virtual void OnPartHistoryEventIdChanged(DependencyPropertyChangedEventArgs e)
        {
            _viewModel.PartHistoryView = MasterRepository._PartHistory.GetAllPartHistoryForPartById(e.NewValue.ToString());
        }

        #endregion DP


        public PartHistoryTabControl()
        {
            InitializeComponent();
            // The starting id is read once, when the control is built; later changes arrive only
            // through PartHistoryEventId.
            var id = ComponentManager.CurrentComponentId;
            this._viewModel = new PartHistoryTabControlViewModel(id);

            this.DataContext = this._viewModel;
        }
    }
}
