/*
 * A WPF control that filters a bound DataView by one column at a time. On the first Loaded event
 * after QueryDataView is set, Initialize builds the list of columns to offer, picks the column
 * named by InitialElementName, and sets the type code and help text. Picking another column clears
 * the input and the view's filter. The play button or keyboard entry turns the input into a
 * RowFilter expression that depends on the column's data type, and the clear button removes it.
 * The control is its own DataContext, so its XAML binds directly to the commands and to the
 * notifying properties declared here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using PartsBin.Helpers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for ListFilterControl.xaml
    /// </summary>
    public partial class ListFilterControl : UserControl, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Set only once a DataView is present, so Initialize builds the column list a single time
        /// even if Loaded fires again when the control re-enters the visual tree.
        /// </summary>
        private bool _initializeDone;
        private DataColumn _selectedFilterColumn;
        private string _queryTypeFull;
        private string _queryType;
        private string _queryHelpText;
        private bool _toggleState;

        /// <summary>
        /// Columns offered for filtering, in table order; Initialize appends to this list, so
        /// running it twice would list each column twice.
        /// </summary>
        private List<DataColumn> _filterColumns = new List<DataColumn>();
        /// <summary>
        /// The column currently filtered on; ExecuteQuery and SetQueryType read its ColumnName and
        /// DataType, so it must be set before either runs.
        /// </summary>
        private DataColumn FilterInfo;

        #endregion Fields

        #region Constructor

        public ListFilterControl()
        {
            InitializeComponent();

            // At design time no commands or Loaded handler are attached, so the designer never
            // touches data.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Every can-execute delegate returns true, so controls bound to these commands are
            // never disabled by them.
            this.FilterComboSelectionChangedCommand = new RelayCommand(p => this.ExecuteFilterComboSelectionChangedCommand(p), p => true);

            this.ToolbarClickCommand = new RelayCommand(p => this.ExecuteToolbarClickCommand(p), p => true);

            this.FilterHelpClickCommand = new RelayCommand(p => this.ExecuteFilterHelpClickCommand(p), p => true);

            this.KeyboardEntryCommand = new RelayCommand(p => this.ExecuteKeyboardEntryCommand(p), p => true);

            // Setup waits for Loaded because QueryDataView and InitialElementName are dependency
            // properties that are assigned only after the constructor has run.
            Loaded += (o, e) => Initialize();

            // Bindings in the control's own XAML resolve against the commands and properties of
            // this class.
            DataContext = this;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Builds the filter column list and selects the starting column, or returns at once when
        /// it already ran or no view is bound yet.
        /// </summary>
        private void Initialize()
        {
            if (this._initializeDone)
                return;

            // The flag is not set on this path, so a later Loaded event tries again once a view is
            // bound.
            if (this.QueryDataView == null)
                return;

            this._initializeDone = true;

            // Only the Id part is anchored, so any column whose name contains CanDelete or
            // IsChecked, or ends in Id, is hidden; for example ManufacturerId and IsChecked are
            // dropped, while Name and Identifier stay.
            Regex rxDoNotShowFilterCol = new Regex($@"CanDelete|IsChecked|Id$");
            int index = 0;
            int selectedIndex = 0;
            foreach (DataColumn col in this.QueryDataView.Table.Columns)
            {
                if (rxDoNotShowFilterCol.Match(col.ColumnName).Success)
                    continue;

                FilterColumns.Add(col);
            }

            // Finds the position of InitialElementName in the shown list; if no column matches, or
            // the named column was hidden by the pattern, selectedIndex stays 0 and the first
            // shown column is used.
            foreach (DataColumn filterCol in this.FilterColumns)
            {
                if (filterCol.ColumnName == this.InitialElementName)
                    selectedIndex = index;

                index++;
            }

            // set initial values
            this.FilterCombo.SelectedIndex = selectedIndex;
            // FilterInfo is taken from the same index the combo box was given, and SetQueryType
            // then derives the type code and help text from that column's data type.
            this.FilterInfo = this.FilterColumns[selectedIndex];
            SetQueryType();
        }

        /// <summary>
        /// Pressing the bound key runs the same query as the play button.
        /// </summary>
        private void ExecuteKeyboardEntryCommand(object param)
        {
            this.ExecuteQuery(param);
        }

        private void ExecuteFilterHelpClickCommand(object param)
        {
            // The dialog gets the full type name and the help text of the column selected at that
            // moment.
            Window helpWindow = new QueryHelpWindow(QueryTypeFull, QueryHelpText);
            // The dialog's top-left corner is placed 10 units right of and below the top-left
            // corner of tbQueryType, converted to screen coordinates; ShowDialog blocks until it
            // closes.
            Point screenPoint = this.tbQueryType.PointToScreen(new Point(10, 10));
            helpWindow.Left = screenPoint.X;
            helpWindow.Top = screenPoint.Y;
            helpWindow.ShowDialog();
        }

        /// <summary>
        /// Looks up the column by name in the full table rather than in FilterColumns; if no name
        /// matches, FilterInfo keeps the previous column.
        /// </summary>
        private void ExecuteFilterComboSelectionChangedCommand(object param)
        {
            for (int index = 0; index < this.QueryDataView.Table.Columns.Count; index++)
            {
                if (this.QueryDataView.Table.Columns[index].ColumnName == param.ToString())
                {
                    this.FilterInfo = this.QueryDataView.Table.Columns[index];
                    break;
                }
            }

            SetQueryType();
            // Both the input and the active filter are cleared, because an expression typed for
            // the old column's type may not parse for the new one.
            this.QueryInputTextBox.Text = string.Empty;
            this.QueryDataView.RowFilter = string.Empty;
        }

        /// <summary>
        /// A combo box has no command for its selection, so the chosen column's name is handed
        /// to FilterComboSelectionChangedCommand from here.
        /// </summary>
        private void FilterCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The pattern match skips the command when the selection is cleared and SelectedItem
            // is null.
            if (this.FilterCombo.SelectedItem is DataColumn col)
                this.FilterComboSelectionChangedCommand.Execute(col.ColumnName);
        }

        private void ExecuteToolbarClickCommand(object parameter)
        {
            // The toolbar passes "play" or "clear" as its parameter; any other value does nothing.
            switch (parameter.ToString())
            {
                case "play":
                    ExecuteQuery(parameter);
                    return;

                case "clear":
                    this.QueryInputTextBox.Text = string.Empty;
                    // An empty RowFilter shows all rows of the view again.
                    this.QueryDataView.RowFilter = string.Empty;
                    return;
            }
        }

        /// <summary>
        /// Writes a RowFilter expression built from FilterInfo and the input text into the shared
        /// view, so any control showing that view updates at once.
        /// </summary>
        private void ExecuteQuery(object parameter)
        {
            try
            {
                // For a column type other than the six listed, the current RowFilter is left as it
                // is.
                switch (FilterInfo.DataType.Name)
                {
                    case "String":
                        {
                            // Input fun on column Name gives Name like '%fun%'; single quotes are
                            // doubled so that O'Brien stays one literal ('%O''Brien%'), and null
                            // text becomes '%%', which matches every non-null value.
                            this.QueryDataView.RowFilter = this.FilterInfo.ColumnName + @" like '%" + (this.QueryInputTextBox.Text ?? string.Empty).Replace("'", "''") + "%'";
                            break;
                        }

                    case "Int64":
                        {
                            // The input must bring its own operator: column Qty with input > 20
                            // gives Qty > 20, while a bare 20 gives Qty 20, which does not parse.
                            this.QueryDataView.RowFilter = this.FilterInfo.ColumnName + " " + this.QueryInputTextBox.Text;
                            break;
                        }

                    case "Int32":
                        {
                            this.QueryDataView.RowFilter = this.FilterInfo.ColumnName + " " + this.QueryInputTextBox.Text;
                            break;
                        }

                    case "Boolean":
                        {
                            // Input true on column IsActive gives IsActive = true.
                            this.QueryDataView.RowFilter = this.FilterInfo.ColumnName + " = " + this.QueryInputTextBox.Text;
                            break;
                        }

                    case "DateTime":
                        {
                            // Dates are always compared with greater-than: input 1-20-2023 gives
                            // Col > #1-20-2023#, which keeps only rows whose value is later than
                            // that date.
                            this.QueryDataView.RowFilter = this.FilterInfo.ColumnName + " > #" + this.QueryInputTextBox.Text + @"#";
                            break;
                        }

                    case "Decimal":
                        {
                            // Works like the integer cases, so input > 20.0 gives Col > 20.0.
                            this.QueryDataView.RowFilter = FilterInfo.ColumnName + " " + this.QueryInputTextBox.Text;
                            break;
                        }
                }

            }
            catch (Exception)
            {
                // Setting RowFilter throws when the expression cannot be parsed or evaluated; the
                // error message shows the column's type name and help text so the user can see the
                // expected form.
                MessageHelper.Error("InvalidSearchInput", this.QueryTypeFull, this.QueryHelpText);
            }
        }

        /// <summary>
        /// Maps the column's .NET type name to a short code (S, I, B, D or $) and to matching help
        /// text, with Int32 and Int64 sharing the same text; for any other type, QueryTypeFull is
        /// updated but QueryType and QueryHelpText keep their previous values.
        /// </summary>
        private void SetQueryType()
        {
            this.QueryTypeFull = FilterInfo.DataType.Name;
            switch (this.QueryTypeFull)
            {
                case "String":
                    this.QueryType = "S";
                    this.QueryHelpText = $@"Enter: any text, Returns: values that contain text.{Environment.NewLine}Example) Enter: fun <play>{Environment.NewLine}               Return: Dis-fun-ctional";
                    break;

                case "Int64":
                    this.QueryType = "I";
                    this.QueryHelpText = $@"Operators: >,>=,<,<=,=,<>{Environment.NewLine}Enter: operator followed by digit(s).{Environment.NewLine}Example-1) > 20 <play>{Environment.NewLine}              Return: values > 20{Environment.NewLine}Example-2) <> 5 <play>{Environment.NewLine}              Return: values not equal to 5";
                    break;

                case "Int32":
                    this.QueryType = "I";
                    this.QueryHelpText = $@"Operators: >,>=,<,<=,=,<>{Environment.NewLine}Enter: operator followed by digit(s).{Environment.NewLine}Example-1) > 20 <play>{Environment.NewLine}              Return: values > 20{Environment.NewLine}Example-2) <> 5 <play>{Environment.NewLine}              Return: values not equal to 5";
                    break;

                case "Boolean":
                    this.QueryType = "B";
                    this.QueryHelpText = $@"Enter: true or false{Environment.NewLine}Example) true <play>{Environment.NewLine}              Return: all values that are true.";
                    break;

                case "DateTime":
                    this.QueryType = "D";
                    this.QueryHelpText = $@"Enter: date as mm-dd-yyyy or mm/dd/yyyy{Environment.NewLine}Example: 1-20-2023 <play>{Environment.NewLine}             Return values with date since 1/20/2023.";
                    break;

                case "Decimal":
                    this.QueryType = "$";
                    this.QueryHelpText = $@"Operators: >,>=,<,<=,=,<>{Environment.NewLine}Enter: operator followed by digit(s).{Environment.NewLine}Example-1) > 20.0 <play>{Environment.NewLine}              Return: values > 20{Environment.NewLine}Example-2) <> 5 <play>{Environment.NewLine}              Return: values not equal to 5";
                    break;
            }
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// These commands are public so the control's XAML can bind to them through its
        /// DataContext.
        /// </summary>
        public RelayCommand FilterComboSelectionChangedCommand { get; set; }
        public RelayCommand ToolbarClickCommand { get; set; }
        public RelayCommand FilterHelpClickCommand { get; set; }

        public RelayCommand KeyboardEntryCommand { get; set; }

        /// <summary>
        /// The view being filtered; the control writes its RowFilter directly, so the filter
        /// applies to every consumer of the same DataView instance.
        /// </summary>
        public DataView QueryDataView
        {
            get { return (DataView)GetValue(QueryDataViewProperty); }
            set { SetValue(QueryDataViewProperty, value); }
        }

        // Using a DependencyProperty as the backing store for QueryDataView.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty QueryDataViewProperty =
            DependencyProperty.Register("QueryDataView", typeof(DataView), typeof(ListFilterControl));

        /// <summary>
        /// Name of the column to preselect; Initialize reads it only once, on the first successful
        /// load.
        /// </summary>
        public string InitialElementName
        {
            get { return (string)GetValue(InitialElementNameProperty); }
            set { SetValue(InitialElementNameProperty, value); }
        }

        // Using a DependencyProperty as the backing store for InitialElementName.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty InitialElementNameProperty =
            DependencyProperty.Register("InitialElementName", typeof(string), typeof(ListFilterControl));

        /// <summary>
        /// Filled by Initialize; the combo box index set there corresponds to positions in this
        /// list.
        /// </summary>
        public List<DataColumn> FilterColumns
        {
            get { return _filterColumns; }
            set { _filterColumns = value; }
        }

        public DataColumn SelectedFilterColumn
        {
            get { return _selectedFilterColumn; }
            set { _selectedFilterColumn = value; }
        }

        /// <summary>
        /// This setter and the two that follow go through SetProperty, so bound text refreshes
        /// whenever a different column is chosen.
        /// </summary>
        public string QueryTypeFull
        {
            get { return _queryTypeFull; }
            set { SetProperty<string>(ref _queryTypeFull, value); }
        }

        public string QueryType
        {
            get { return _queryType; }
            set { SetProperty<string>(ref _queryType, value); }
        }

        public string QueryHelpText
        {
            get { return _queryHelpText; }
            set { SetProperty<string>(ref _queryHelpText, value); }
        }

        public bool ToggleState
        {
            get { return _toggleState; }
            set { SetProperty<bool>(ref _toggleState, value); }
        }

        #endregion Properties

        #region INotifyPropertyChanged implementation

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and raises nothing when the value is unchanged; CallerMemberName supplies
        /// the name of the calling setter, so the QueryType setter raises a change for QueryType.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            this.RaisePropertyChanged(propertyName);
            return true;
        }

        #endregion INotifyPropertyChanged implementation
    }
}
