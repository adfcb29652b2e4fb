/*
 * Each Open call resets the recorded messages and the default answer, does the one-time setup on
 * its first call, then builds a new pool and asserts that the part repository is set.
 */
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Repository;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PartsBin.Tests
{
    /// <summary>
    /// Points the shipped settings at a fresh copy of the shipped PartsBin.db, once per run, and
    /// answers message boxes in place of a user.
    /// </summary>
    public static class TestDatabase
    {
        /// <summary>
        /// Tests may change this to steer the hooked message box; the next Open restores Yes.
        /// </summary>
        public static DialogResult Answer = DialogResult.Yes;
        public static readonly List<string> Messages = new List<string>();
        private static bool _opened;

        public static void Open()
        {
            Messages.Clear();
            Answer = DialogResult.Yes;
            // The static flag keeps one database copy and hook for the whole run, which relies on
            // parallel tests being disabled above.
            if (!_opened)
            {
                MessageHelper.ShowMessageBox = (text, caption, buttons) => { Messages.Add(text); return Answer; };
                // A GUID-named folder keeps separate runs from sharing one file.
                string dir = Path.Combine(Path.GetTempPath(), "partsbin-tests-" + System.Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                string db = Path.Combine(dir, "PartsBin.db");
                File.Copy(Path.Combine(System.AppContext.BaseDirectory, "PartsBin.db"), db);
                ConfigMgr.Instance.settingProvider.SetValue("DatabaseLocation", "value", db);
                _opened = true;
            }
            App.CreateNewPool();
            Assert.NotNull(MasterRepository._Part);
        }
    }
}
