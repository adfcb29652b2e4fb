using System.Windows.Forms;

namespace PartsBin.Helpers
{
    /// <summary>
    /// The outcome of an open-file dialog; the names stay empty unless the user chose a file.
    /// </summary>
    public class OpenFileInfo
    {
        public DialogResult operationResult;
        public string filename = string.Empty;
        public string safeFileName = string.Empty;
    }
}
