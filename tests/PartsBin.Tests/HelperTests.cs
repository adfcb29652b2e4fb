using System;
using System.IO;
using PartsBin.Helpers;
using Xunit;

namespace PartsBin.Tests
{
    /// <summary>
    /// The file helpers that run here; the image helpers need GDI+ and WPF imaging, which do not
    /// load on this machine.
    /// </summary>
    public class HelperTests
    {
        public HelperTests()
        {
            TestDatabase.Open();
        }

        [Fact]
        public void CopyFileIntoAFolderKeepsTheSourceName()
        {
            string dir = Path.Combine(Path.GetTempPath(), "partsbin-copy-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string src = Path.Combine(Path.GetTempPath(), "partsbin-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(src, "datasheet");

            Assert.True(FileHelper.CopyFile(src, dir));

            Assert.Equal("datasheet", File.ReadAllText(Path.Combine(dir, Path.GetFileName(src))));
            Assert.Empty(TestDatabase.Messages);
        }
    }
}
