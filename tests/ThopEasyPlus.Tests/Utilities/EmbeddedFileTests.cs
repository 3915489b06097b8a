using System;
using System.IO;
using System.Xml.Linq;
using log4net;
using Meltenex.Infrastructure.WpfHelpers;
using ThopEasyPlus.Utilities;
using Xunit;

namespace ThopEasyPlus.Tests.Utilities
{
    [Collection(ApplicationStateCollection.Name)]
    public class EmbeddedFileTests
    {
        [Theory]
        [InlineData("ThopEasy.Log4NetConfig.xml", "log4net")]
        [InlineData("ThopEasy.Default.Layout.xml", "Layout")]
        public void EmbeddedFileIsFound(string fileName, string rootElement)
        {
            using (Stream stream = Util.GetEmbeddedFile(typeof(Util).Assembly, fileName))
            {
                Assert.Equal(rootElement, XDocument.Load(stream).Root.Name.LocalName);
            }
        }

        [Fact]
        public void MissingEmbeddedFileThrows()
        {
            Assert.Throws<Exception>(() => Util.GetEmbeddedFile(typeof(Util).Assembly, "Missing.xml"));
        }

        [Fact]
        public void EmbeddedLog4NetConfigWritesTheLogFilesUnderTheApplicationFolder()
        {
            new AppLogger().Configure(Util.GetEmbeddedFile(typeof(Util).Assembly, "ThopEasy.Log4NetConfig.xml"));
            string message = Guid.NewGuid().ToString();
            LogManager.GetLogger(typeof(EmbeddedFileTests)).Info(message);
            LogManager.GetLogger("TraceLogger").Debug(message);
            LogManager.Shutdown();

            Assert.Contains(message, File.ReadAllText(Path.Combine(ApplicationPaths.AppLogFilesDirectory, "ThopEasyPlus.log")));
            Assert.Contains(message, File.ReadAllText(Path.Combine(ApplicationPaths.AppLogFilesDirectory, "Trace.log")));
        }
    }
}
