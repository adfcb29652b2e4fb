using System.Xml;

namespace UtilitiesLibrary.Configuration.Providers
{
    /// <summary>
    /// Settings stored as elements of the section, each value in an attribute, e.g.
    /// &lt;DefaultLocation id="1" name="Unassigned"/&gt;.
    /// </summary>
    public class SettingProvider : ProviderBase
    {
        /// <summary>
        /// Returns null when the element or the attribute is missing.
        /// </summary>
        public string GetSingleValue(string key, string attr)
        {
            XmlElement element = Section[key];
            if (element == null || !element.HasAttribute(attr))
                return null;
            return element.GetAttribute(attr);
        }

        /// <summary>
        /// Creates the element or the attribute when it is missing.
        /// </summary>
        public void SetValue(string key, string attr, string value)
        {
            XmlElement element = Section[key];
            if (element == null)
            {
                element = (XmlElement)Section.AppendChild(Section.OwnerDocument.CreateElement(key));
            }
            if (element.GetAttribute(attr) != value || !element.HasAttribute(attr))
            {
                element.SetAttribute(attr, value);
                OnValueChanged();
            }
        }
    }
}
