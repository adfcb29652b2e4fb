/*
 * Code-behind for the options window: once the XAML components are built, it creates an
 * OptionsViewModel and sets it as the DataContext, so every binding in the window resolves against
 * that view model.
 */
using MahApps.Metro.Controls;
using PartsBin.ViewModel;
using System.Windows.Forms;
using log4net;
using System.Reflection;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for OptionsWindow.xaml
    /// </summary>
    public partial class OptionsWindow : MetroWindowBase
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public OptionsWindow()
        {
            InitializeComponent();
            OptionsViewModel ovm = new OptionsViewModel();
            this.DataContext = ovm;
        }


    }
}
