using System;
using System.Xml;
using UtilitiesLibrary.Configuration.CustomEventArgs;

namespace UtilitiesLibrary.Configuration.Providers
{
    /// <summary>
    /// Reads and writes one section of an XML configuration document; a change raises ValueChanged
    /// with the provider's name, so its manager knows the document must be saved.
    /// </summary>
    public abstract class ProviderBase
    {
        public event Action<OnValueChangedEventArgs> ValueChanged;

        protected XmlElement Section { get; private set; }

        public string Name { get; private set; }

        public void Initialize(string name, XmlDocument doc, string sectionName)
        {
            Name = name;
            Section = doc.DocumentElement[sectionName];
            if (Section == null)
            {
                Section = (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement(sectionName));
            }
        }

        protected void OnValueChanged()
        {
            ValueChanged?.Invoke(new OnValueChangedEventArgs(Name));
        }
    }
}
