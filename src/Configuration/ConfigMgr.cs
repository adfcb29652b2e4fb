using System.Reflection;
using System.Xml;
using UtilitiesLibrary.Configuration;
using UtilitiesLibrary.Configuration.Providers;

namespace PartsBin.Configuration
{
    /// <summary>
    /// The program's settings, kept in its application config file (PartsBin.dll.config beside
    /// the program): appSettings for fixed values, the PartsBinSettings section for the ones the
    /// user changes.
    /// </summary>
    public sealed class ConfigMgr
    {
        private static ConfigMgr _instance;

        public static ConfigMgr Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ConfigMgr();
                return _instance;
            }
        }

        public string Version { get; private set; }

        public SettingProvider settingProvider { get; private set; }

        public AppSettingsProvider appProvider { get; private set; }

        public ConfigFileManager configMgr { get; private set; }

        private ConfigMgr()
        {
            Assembly asm = typeof(ConfigMgr).Assembly;
            Version = asm.GetName().Version.ToString(3);
            string path = asm.Location + ".config";

            configMgr = new ConfigFileManager();
            XmlDocument doc = configMgr.Load(path);
            settingProvider = configMgr.AddProvider<SettingProvider>(doc, path, "settings", "PartsBinSettings");
            appProvider = configMgr.AddProvider<AppSettingsProvider>(doc, path, "application", "appSettings");
        }
    }
}
