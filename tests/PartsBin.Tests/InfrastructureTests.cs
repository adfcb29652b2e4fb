using PartsBin.Helpers;
using System.IO;
using UtilitiesLibrary.Configuration;
using UtilitiesLibrary.Configuration.Providers;
using Xunit;

namespace PartsBin.Tests
{
    /// <summary>
    /// The messages and settings every job goes through.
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
            Assert.Null(settings.GetSingleValue("DefaultLocation", "id"));

            Assert.True(files.SaveConfigChanges());
            Assert.False(File.Exists(path));

            settings.SetValue("DefaultLocation", "id", "7");
            settings.SetValue("DefaultLocation", "name", "Shelf");
            Assert.True(files.SaveConfigChanges());

            var reread = new ConfigFileManager();
            var saved = reread.AddProvider<SettingProvider>(reread.Load(path), path, "settings", "PartsBinSettings");
            Assert.Equal("7", saved.GetSingleValue("DefaultLocation", "id"));
            Assert.Equal("Shelf", saved.GetSingleValue("DefaultLocation", "name"));
        }
    }
}
