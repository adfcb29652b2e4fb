/*
 * Holds one configuration provider's details: its path, name, section name and type, the provider
 * object, the XML document passed in, and a Dirty flag that the constructor leaves false.
 */
using System;
using System.Xml;

namespace UtilitiesLibrary.Configuration.Providers
{
    public class ProviderInfo
    {
        public string Path
        { get; set; }

        public string Name
        { get; set; }

        public string SectionName
        { get; set; }

        public Type ProviderType
        { get; set; }

        /// <summary>
        /// Only the constructor sets this, so the provider object stays fixed for this record while
        /// the other fields can be reassigned.
        /// </summary>
        public ProviderBase Provider
        { get; private set; }

        public XmlDocument ProviderXmlDoc
        { get; set; }

        public bool Dirty
        { get; set; }
       

        public ProviderInfo(XmlDocument doc, string path, string name, string sectionName, Type type, ProviderBase provider)
        {
            Path = path;
            Name = name;
            SectionName = sectionName;
            ProviderType = type;
            Provider = provider;
            ProviderXmlDoc = doc;
        }
    }
}
