/*
 * Loads log4net settings from an XML configuration stream supplied by the caller, applying them to
 * loggers obtained through LogManager.
 */
using System.Reflection;
using log4net;
using log4net.Config;
using System.Windows;
using System.IO;

namespace Meltenex.Infrastructure.WpfHelpers
{
    public class AppLogger
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void Configure(Stream configStream)
        {
            XmlConfigurator.Configure(configStream);
        }
    }
}
