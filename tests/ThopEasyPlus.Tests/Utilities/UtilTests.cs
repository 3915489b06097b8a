/*
 * Checks Util's embedded-resource reader, the log4net setup from the embedded config that writes
 * into the application log folder, and the conversion of pump times counted in seconds from the
 * start of 2000.
 */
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
    public class UtilTests
    {
        [Fact]
        public void TheDefaultLayoutIsEmbedded_AMissingFileThrows()
        {
            using (Stream stream = Util.GetEmbeddedFile(typeof(Util).Assembly, "ThopEasy.Default.Layout.xml"))
            {
                Assert.Equal("Layout", XDocument.Load(stream).Root.Name.LocalName);
            }
            // A missing resource name raises exactly System.Exception rather than returning null.
            Assert.Throws<Exception>(() => Util.GetEmbeddedFile(typeof(Util).Assembly, "Missing.xml"));
        }

        [Fact]
        public void EmbeddedLog4NetConfigWritesTheLogFilesUnderTheApplicationFolder()
        {
            new AppLogger().Configure(Util.GetEmbeddedFile(typeof(Util).Assembly, "ThopEasy.Log4NetConfig.xml"));
            // A fresh GUID stops the assertions from matching text left in the same log files by
            // earlier runs.
            string message = Guid.NewGuid().ToString();
            LogManager.GetLogger(typeof(UtilTests)).Info(message);
            LogManager.GetLogger("TraceLogger").Debug(message);
            LogManager.Shutdown();

            Assert.Contains(message, File.ReadAllText(Path.Combine(ApplicationPaths.AppLogFilesDirectory, "ThopEasyPlus.log")));
            Assert.Contains(message, File.ReadAllText(Path.Combine(ApplicationPaths.AppLogFilesDirectory, "Trace.log")));
        }

        [Fact]
        public void PumpTimesCountSecondsFromTheYear2000()
        {
            // 86401 seconds is one day and one second past the start of the count.
            Assert.Equal(new DateTime(2000, 1, 2, 0, 0, 1), 86401u.EpochToDateTime());
        }
    }
}
