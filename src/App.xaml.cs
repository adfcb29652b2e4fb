/*
 * Sets up logging, capture of binding errors and culture-aware formatting at startup. It also
 * keeps a stack of DataView pools so views made for one scope can be reused and then disposed
 * together. CreateNewPool saves the active pool and starts an empty one. GetView draws from the
 * active pool, so CreateNewPool must have run first. ClearViewPool disposes every view in the
 * active pool and restores the saved one, so the two calls pair up like nested scopes.
 */
using Prism.Events;
using System.Data;
using System.Windows;
using PartsBin.Helpers;
using log4net.Config;
using System.Reflection;
using System.Collections.Generic;
using PartsBin.Configuration;
using System.Globalization;
using System.Windows.Markup;
using System;

namespace PartsBin
{
    public partial class App : Application
    {
        public static EventAggregator g_eventAggregator = new EventAggregator();

        private static Stack<List<DataView>> g_viewPool { get; set; } = new Stack<List<DataView>>();

        private static List<DataView> g_currentPool = null;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected override void OnStartup(StartupEventArgs e)
        {
            // Loads the log4net settings from the application configuration; it runs first so that
            // the startup message below is written.
            XmlConfigurator.Configure();

            string version = ConfigMgr.Instance.Version;
            MessageHelper.LogError(MessageHelper.LogLevel.Information, "     =============  Started Logging Version " + version + "  =============     ");
            // WPF binding errors go to the log too.
            new BindingErrorListener(msg => MessageHelper.LogError(MessageHelper.LogLevel.Error, msg));

            // Makes WPF format bound numbers and dates with the current culture instead of its
            // en-US default.
            FrameworkElement.LanguageProperty.OverrideMetadata(
                   typeof(FrameworkElement),
                   new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));

            base.OnStartup(e);
        }

        public static void CreateNewPool()
        {
            //push out old pool
            g_viewPool.Push(g_currentPool);
            //create new pool
            g_currentPool = new List<DataView>();
        }

        public static void ClearViewPool()
        {
            //dispose
            while (g_currentPool.Count > 0)
            {
                var view = g_currentPool[0];
                g_currentPool.RemoveAt(0);
                view.Dispose();
            }
            //get current pool
            g_currentPool = g_viewPool.Pop();
        }

        public static DataView GetView(DataTable table)
        {
            // Views are matched by table name only, so a second table with the same name gets the
            // view built over the first one.
            var view = g_currentPool.Find((i) => { return i.Table.TableName == table.TableName; });
            //none found
            if( view == null)
            {
                view = new DataView(table);
                g_currentPool.Add(view);
            }

            return view;
        }
    }
}
