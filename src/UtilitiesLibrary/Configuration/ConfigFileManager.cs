using System.Collections.Generic;
using System.IO;
using System.Xml;
using UtilitiesLibrary.Configuration.CustomEventArgs;
using UtilitiesLibrary.Configuration.Providers;

namespace UtilitiesLibrary.Configuration
{
    /// <summary>
    /// Keeps the providers of configuration files and writes back each file a provider changed.
    /// </summary>
    public class ConfigFileManager
    {
        private readonly List<ProviderInfo> _providers = new List<ProviderInfo>();

        /// <summary>
        /// Loads the file, or starts an empty configuration when it is missing or unreadable.
        /// </summary>
        public XmlDocument Load(string path)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(path);
            }
            catch (IOException)
            {
                doc.LoadXml("<configuration/>");
            }
            catch (XmlException)
            {
                doc.LoadXml("<configuration/>");
            }
            return doc;
        }

        public T AddProvider<T>(XmlDocument doc, string path, string name, string sectionName) where T : ProviderBase, new()
        {
            T provider = new T();
            provider.Initialize(name, doc, sectionName);
            ProviderInfo info = new ProviderInfo(doc, path, name, sectionName, typeof(T), provider);
            provider.ValueChanged += OnValueChanged;
            _providers.Add(info);
            return provider;
        }

        private void OnValueChanged(OnValueChangedEventArgs e)
        {
            _providers.FindAll(p => p.Name == e.Package).ForEach(p => p.Dirty = true);
        }

        /// <summary>
        /// Saves every changed document; returns false when one could not be written.
        /// </summary>
        public bool SaveConfigChanges()
        {
            bool retval = true;
            foreach (ProviderInfo info in _providers.FindAll(p => p.Dirty))
            {
                try
                {
                    info.ProviderXmlDoc.Save(info.Path);
                    _providers.FindAll(p => p.ProviderXmlDoc == info.ProviderXmlDoc).ForEach(p => p.Dirty = false);
                }
                catch (System.Exception)
                {
                    retval = false;
                }
            }
            return retval;
        }
    }
}
