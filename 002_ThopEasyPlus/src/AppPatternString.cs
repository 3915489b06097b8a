using System;
using System.IO;
using log4net.Util;

namespace ThopEasyPlus
{
    //
    // This class allows the use of the environment variable TELocalAppData in log4net configuration files
    // 
    // <file type="log4net.Util.PatternString" value="TELocalAppData\\LogFiles\\SupportInfo.txt" />
    //

    public class ThopEasyPatternString : PatternString
    {
        /// <summary>
        /// After registration, TELocalAppData in a log4net pattern expands to AppDataDirectory when
        /// the pattern is resolved.
        /// </summary>
        public ThopEasyPatternString()
        {
            AddConverter("TELocalAppData", typeof(ThopEasyLocalAppDataConverter));
        }
    }

    public class ThopEasyLocalAppDataConverter : PatternConverter
    {
        /// <summary>
        /// The path is read on every conversion, so it always matches the current user's local app
        /// data.
        /// </summary>
        protected override void Convert(TextWriter writer, object state)
        {
            writer.Write(ApplicationPaths.AppDataDirectory);
        }
    }
}
