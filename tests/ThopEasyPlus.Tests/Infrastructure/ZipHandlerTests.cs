/*
 * Checks ZipHandler.CompressDirectory on a folder under the temp path that is unique to each run.
 * Two files, one of them in a subfolder, are packed into a zip written to a target folder two
 * levels deep that does not exist beforehand. The test reads the archive back to check entry names
 * and content. The finally block removes the whole root even when an assertion fails.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Meltenex.Infrastructure.WindowsApiRecommendations;
using Xunit;

namespace ThopEasyPlus.Tests.Infrastructure
{
    public class ZipHandlerTests
    {
        [Fact]
        public void CompressDirectory_WritesZipOfSourceIntoNewTargetFolder()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string source = Path.Combine(root, "source");
            string target = Path.Combine(root, "target", "zip");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "a.log"), "first");
            File.WriteAllText(Path.Combine(source, "sub", "b.log"), "second");
            try
            {
                // The failure path needs an IUserNotification, whose signatures name WPF types.
                bool success = new ZipHandler(null).CompressDirectory(source, "support.zip", target);

                Assert.True(success);
                // The source still holds both files, so compressing neither moved nor deleted
                // them.
                Assert.Equal(2, Directory.GetFiles(source, "*", SearchOption.AllDirectories).Length);
                using (var archive = ZipFile.OpenRead(Path.Combine(target, "support.zip")))
                {
                    // Separators are normalised because entry names may use a backslash; the names
                    // are relative to the source folder.
                    var names = archive.Entries.Select(e => e.FullName.Replace('\\', '/')).OrderBy(n => n).ToArray();
                    Assert.Equal(new[] { "a.log", "sub/b.log" }, names);
                    using (var reader = new StreamReader(archive.GetEntry("a.log").Open()))
                    {
                        Assert.Equal("first", reader.ReadToEnd());
                    }
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
