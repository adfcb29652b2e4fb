using log4net;
using PartsBin.Properties;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PartsBin.Helpers
{
    /// <summary>
    /// Logs to log4net and shows the resource text of a key in a message box. None of these
    /// methods throws: they run inside catch blocks and static constructors.
    /// </summary>
    public static class MessageHelper
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MessageHelper));

        public enum LogLevel { Fatal, Error, Information }

        /// <summary>
        /// The one point every message box goes through.
        /// </summary>
        public static Func<string, string, MessageBoxButtons, DialogResult> ShowMessageBox =
            (text, caption, buttons) => MessageBox.Show(text, caption, buttons);

        public static void LogError(LogLevel level, string msg, [CallerMemberName] string member = "",
            [CallerFilePath] string file = "", [CallerLineNumber] int line = 0)
        {
            string text = msg + " [" + Path.GetFileName(file) + " " + member + ":" + line + "]";
            switch (level)
            {
                case LogLevel.Fatal: log.Fatal(text); break;
                case LogLevel.Error: log.Error(text); break;
                default: log.Info(text); break;
            }
        }

        public static void Error(string key, params string[] args)
        {
            Show(key, args, MessageBoxButtons.OK);
        }

        public static void Information(string key, params string[] args)
        {
            Show(key, args, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Asks before deleting the named object; true means go ahead.
        /// </summary>
        public static bool ValidateDelete(string what)
        {
            return Show("DeleteWarning", new string[] { what }, MessageBoxButtons.YesNo) == DialogResult.Yes;
        }

        public static DialogResult GetFeedback(string key, bool showCancel = true)
        {
            return Show(key, null, showCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo);
        }

        private static DialogResult Show(string key, string[] args, MessageBoxButtons buttons)
        {
            try
            {
                return ShowMessageBox(GetText(key, args ?? new string[0]), "PartsBin", buttons);
            }
            catch (Exception ex)
            {
                log.Error("Message " + key + " could not be shown: " + ex.Message);
                return DialogResult.None;
            }
        }

        /// <summary>
        /// Fills the placeholders of the key's text; missing arguments stay empty and extra ones
        /// are appended. A key with no text shows the key itself with the arguments.
        /// </summary>
        private static string GetText(string key, string[] args)
        {
            string text = Resources.ResourceManager.GetString(key ?? string.Empty, Resources.Culture);
            if (text == null)
                return (key + " " + string.Join(" ", args)).Trim();

            int count = 0;
            foreach (Match m in Regex.Matches(text, @"\{(\d+)\}"))
                count = Math.Max(count, int.Parse(m.Groups[1].Value) + 1);
            object[] values = new object[Math.Max(count, args.Length)];
            for (int i = 0; i < values.Length; i++)
                values[i] = i < args.Length ? args[i] : string.Empty;
            text = string.Format(text, values);
            for (int i = count; i < args.Length; i++)
                text += " " + args[i];
            return text;
        }
    }
}
