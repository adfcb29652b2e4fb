using System.Xml;

namespace UtilitiesLibrary.Configuration.Providers
{
    /// <summary>
    /// Reads the key/value pairs of an appSettings section: &lt;add key="..." value="..."/&gt;.
    /// </summary>
    public class AppSettingsProvider : ProviderBase
    {
        /// <summary>
        /// Returns null when the key is missing.
        /// </summary>
        public string GetKeyValue(string key)
        {
            foreach (XmlNode node in Section.ChildNodes)
            {
                if (node is XmlElement element && element.Name == "add" && element.GetAttribute("key") == key)
                    return element.GetAttribute("value");
            }
            return null;
        }
    }
}
