/*
 * Shows a help text for a query type in a window that binds to its own two string properties and
 * closes when its button is clicked.
 */
using PartsBin.Helpers;
using PartsBin.Views;
using System.Windows;

namespace PartsBin.Views
{
    /// <summary>
    /// 统计助手
    /// </summary>
    public partial class QueryHelpWindow : MetroWindowBase
    {
        private string _queryTypeFull;
        private string _queryHelpText;

        #region properties

        public string QueryTypeFull
        {
            get
            {
                return _queryTypeFull;
            }

            set
            {
                _queryTypeFull = value;
            }
        }
        public string QueryHelpText
        {
            get
            {
                return _queryHelpText;
            }

            set
            {
                _queryHelpText = value;
            }
        }
        #endregion

        /// <summary>
        /// Both strings are assigned before the window becomes its own DataContext; the properties
        /// raise no change notification, so values set after that point would not reach the
        /// bindings.
        /// </summary>
        public QueryHelpWindow(string type,string queryText)
        {
            InitializeComponent();
            QueryTypeFull = type;
            QueryHelpText = queryText;
            this.DataContext = this;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
