/*
 * Tests the layers the whole program relies on: message text lookup and formatting, saving and
 * re-reading settings files, refusing a database of another version, and MasterRepository
 * statements that fail. Each message shown is read back from TestDatabase.Messages.
 */
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Repository;
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using UtilitiesLibrary.Configuration;
using UtilitiesLibrary.Configuration.Providers;
using Xunit;

namespace PartsBin.Tests
{
    /// <summary>
    /// The messages and settings that the whole program goes through.
    /// </summary>
    public class InfrastructureTests
    {
        public InfrastructureTests()
        {
            TestDatabase.Open();
        }

        [Fact]
        public void MessagesShowTheKeysTextWhateverTheArgumentCount()
        {
            // Three calls with one, two and one arguments. Known keys get their placeholders
            // filled and none are left over. The unknown key is shown as itself, followed by a
            // space and its argument.
            MessageHelper.Error("DeleteFailed", "Part");
            MessageHelper.Information("ObjectDuplicate", "Name", "twice");
            MessageHelper.Error("NoSuchKey", "detail");

            Assert.Equal(3, TestDatabase.Messages.Count);
            Assert.Contains("Part", TestDatabase.Messages[0]);
            Assert.DoesNotContain("{", TestDatabase.Messages[0]);
            Assert.Contains("Name", TestDatabase.Messages[1]);
            Assert.EndsWith("twice", TestDatabase.Messages[1]);
            Assert.Equal("NoSuchKey detail", TestDatabase.Messages[2]);
        }

        [Fact]
        public void SettingsAreNullUntilSetAndAreSavedOnlyWhenChanged()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".config");
            var files = new ConfigFileManager();
            var settings = files.AddProvider<SettingProvider>(files.Load(path), path, "settings", "PartsBinSettings");
            // A provider on a file that does not exist yet returns null for an unset value.
            Assert.Null(settings.GetSingleValue("DefaultLocation", "id"));

            Assert.True(files.SaveConfigChanges());
            // With nothing changed, saving reports success without creating the file.
            Assert.False(File.Exists(path));

            settings.SetValue("DefaultLocation", "id", "7");
            settings.SetValue("DefaultLocation", "name", "Shelf");
            Assert.True(files.SaveConfigChanges());

            var reread = new ConfigFileManager();
            // A fresh manager reads the file from disk, which proves the values were written
            // rather than only held in memory.
            var saved = reread.AddProvider<SettingProvider>(reread.Load(path), path, "settings", "PartsBinSettings");
            Assert.Equal("7", saved.GetSingleValue("DefaultLocation", "id"));
            Assert.Equal("Shelf", saved.GetSingleValue("DefaultLocation", "name"));
        }

        [Fact]
        public void ADatabaseOfAnotherVersionIsWarnedOfAndLeftForTheDefault()
        {
            var settings = ConfigMgr.Instance.settingProvider;
            string first = settings.GetSingleValue("DatabaseLocation", "value");
            string other = Path.Combine(Path.GetDirectoryName(first), Guid.NewGuid().ToString("N") + ".db");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "PartsBin.db"), other);
            using (var conn = new SQLiteConnection("Data Source=" + other))
            {
                conn.Open();
                // Raising the minor version of a copy makes its version differ from the one the
                // program expects.
                new SQLiteCommand("update Version set MinorVersion = MinorVersion + 1", conn).ExecuteNonQuery();
            }
            settings.SetValue("DatabaseLocation", "value", other);
            try
            {
                MasterRepository.ReloadDatabase();
                Assert.DoesNotContain(other, MasterRepository.ConnectionString);
                // Reloading must leave the copy out of the connection string and show a message
                // that names it.
                Assert.Contains(TestDatabase.Messages, m => m.Contains(other));
            }
            finally
            {
                // Substring(12) removes the 12-character "Data Source=" prefix, leaving the path
                // of the file that was opened instead.
                string fallback = MasterRepository.ConnectionString.Substring(12);
                settings.SetValue("DatabaseLocation", "value", first);
                // The original path is saved back to the config file before reloading, so the file
                // on disk names the test database again.
                ConfigMgr.Instance.configMgr.SaveConfigChanges();
                MasterRepository.ReloadDatabase();
                // The default file beside the test host is one the fallback's queries created empty.
                if (File.Exists(fallback) && new FileInfo(fallback).Length == 0)
                {
                    File.Delete(fallback);
                }
            }
        }

        [Fact]
        public void FailedStatementsWithoutATableOrAnEarlierReaderAreLoggedNotThrown()
        {
            // Without a table, a failed scalar query returns null and a failed statement returns
            // 0; neither throws.
            Assert.Null(MasterRepository.ExecuteScalar(null, "select Name from NoSuchTable"));
            Assert.Equal(0, MasterRepository.ExecuteNonQuery(null, "delete from NoSuchTable"));

            // As before the first query of a run.
            typeof(MasterRepository).GetField("reader", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // With the private reader cleared through reflection, a failed query still returns 0
            // instead of throwing.
            Assert.Equal(0, MasterRepository.ExecuteQuery(new DataTable(), "select Name from NoSuchTable"));
        }
    }
}
