/*
 * Window for one component, chosen by the string id passed in. Its view model receives this window
 * and the id, and is kept in a public property as well as set as the DataContext.
 */
using log4net;
using MahApps.Metro.Controls;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Repository;
using PartsBin.ViewModel;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for ComponentWindow.xaml
    /// </summary>
    public partial class ComponentWindow : MetroWindowBase
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ComponentWindowViewModel ComponentWindowViewModel { get; set; }

        public ComponentWindow(String id)
        {
            InitializeComponent();
            // The view model is built after InitializeComponent, so the XAML elements already
            // exist if it reaches into the window it is given.
            this.ComponentWindowViewModel = new ComponentWindowViewModel(this, id);
            this.DataContext = this.ComponentWindowViewModel;
        }
    }
}
