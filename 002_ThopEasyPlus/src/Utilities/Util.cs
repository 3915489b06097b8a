using System.Windows;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Media;
using log4net;
using System.IO;
using System.Management;
using System.Text.RegularExpressions;
using System.Linq;

namespace ThopEasyPlus.Utilities
{
    /// <summary>
    /// Static helpers for logging, embedded resources, pump epoch times, log file naming, directory
    /// creation and colour unpacking.
    /// </summary>
    public static class Util
    {
        /// <summary>
        ///   Reflection makes finding the declaring type redundant and inefficient.
        ///   The following static can be used to avoid this reflection:
        /// </summary>
        public static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static ApplicationRunningMode GetApplicationRunningMode()
        {
            const ApplicationRunningMode runningMode = ApplicationRunningMode.ReleaseMode;
            return runningMode;
        }

        /// <summary>
        /// Loads the assembly again by its short name and looks up the resource as
        /// "&lt;AssemblyName&gt;.&lt;fileName&gt;". A file in a subfolder therefore needs its
        /// dotted folder path in fileName.
        /// </summary>
        public static Stream GetEmbeddedFile(Assembly assembly, string fileName)
        {
            string assemblyName = assembly.GetName().Name;
            Assembly executingAssembly = Assembly.Load(assemblyName);
            Stream fileStream = executingAssembly.GetManifestResourceStream(assemblyName + "." + fileName);

            // A missing resource yields null rather than an exception, so the null is turned into
            // a descriptive exception here.
            if (fileStream == null)
            {
                throw new Exception("Could not locate embedded resource '" + fileName + "' in assembly '" + assemblyName +
                                    "'");
            }

            return fileStream;
        }

        /// <summary>
        /// Pump timestamps count seconds from 1 January 2000, not from 1970. For example, 86400
        /// gives 2 January 2000 00:00.
        /// </summary>
        public static DateTime EpochToDateTime(this uint epoch)
        {
            // The DateTime has Unspecified kind, so no time zone shift is applied to the result.
            var epochStart = new DateTime(2000, 1, 1);
            DateTime date = epochStart.AddSeconds(epoch);

            return date;
        }

        /// <summary>
        ///   Gets the unique log file name.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns></returns>
        public static string GetNextUniqueLogFileName(string filePath)
        {
            if (File.Exists(filePath))
            {
                string directory = Path.GetDirectoryName(filePath);
                string fileName = Path.GetFileName(filePath);
                Log.DebugFormat("The file {0} was already present in {1}.", fileName, directory);
                const string pumpSerialNumberAndTherapyNumberPattern = @"(?<serial>\d*)_(?<therapy>\d*)\.log";
                var regex = new Regex(pumpSerialNumberAndTherapyNumberPattern);
                MatchCollection matches = regex.Matches(fileName);
                // Throws if an existing file name does not contain the "<digits>_<digits>.log"
                // shape.
                Match singleMatch = matches[0];
                string extractedSerial = singleMatch.Groups["serial"].Value;
                string extractedTherapy = singleMatch.Groups["therapy"].Value;
                // The optional "(n)" suffix is captured, so the next number is one above the
                // highest copy and a gap left by a deleted copy is not reused.
                const string numberPattern = @"(\((?<number>\d*)\))*";
                string optionalEnumerationOnDuplication = string.Format("{0}_{1}{2}.log", extractedSerial, extractedTherapy,
                                                                        numberPattern);
                var duplicateNameRegex = new Regex(optionalEnumerationOnDuplication);
                // The pattern is unanchored and is tested against full paths, so any path
                // containing the base name matches. The existing file itself always matches, which
                // keeps the list from being empty, so Max() and Last() do not throw.
                List<string> matchingFiles = Directory.GetFiles(directory).Where(path => duplicateNameRegex.IsMatch(path)).ToList();
                matchingFiles.ForEach(path => Log.DebugFormat("Matched: {0}", path));
                int nextNumber = matchingFiles.Select(path => duplicateNameRegex.Match(path).Groups["number"].Value)
                                              .Max(number => number.Length == 0 ? 0 : int.Parse(number)) + 1;
                string newNameEnumerated = string.Format("{0}_{1}({2}).log", extractedSerial, extractedTherapy,
                                                         nextNumber);
                string lastMatchingFile = matchingFiles.Last();
                Log.DebugFormat("The last matching file was: {0}", lastMatchingFile);
                Log.DebugFormat("The new name: {0}", newNameEnumerated);
                return newNameEnumerated; // result of conflict resolution.
            }

            return Path.GetFileName(filePath); // not in list, return normal name.
        }

        public static string GetSerialFromFileWithRegex(string fileName, string regex)
        {
            string result = string.Empty;
            var rgx = new Regex(regex);
            Match match = rgx.Match(fileName);
            // Group 1 must be the capture group holding the serial. With no match, this returns an
            // empty string.
            result = match.Groups[1].Value;

            return result;
        }

        public static void TryCreateTargetDirectory(string directoryPath)
        {
            try
            {
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
            }
            catch (Exception e)
            {
                string message = string.Format("{0}: {1}", ThopEasyPlusRes.ReadInfoViewRes.CouldNotCreateDirectoryMessage,
                                               e.Message);
                // Every failure, including an invalid path or denied access, is reported as
                // AccessViolationException with a localized message. Callers must catch that type.
                throw new AccessViolationException(message);
            }
        }

        /// <summary>
        /// Unpacks 0xAARRGGBB. For example, 0xFF102030 gives A=255, R=16, G=32, B=48.
        /// </summary>
        public static Color Uint32ToColor(uint argbHexValue)
        {
            var a = (byte) (argbHexValue >> 24);
            var r = (byte) (argbHexValue >> 16);
            var g = (byte) (argbHexValue >> 8);
            var b = (byte) argbHexValue;

            return Color.FromArgb(a, r, g, b);
        }
    }
}
