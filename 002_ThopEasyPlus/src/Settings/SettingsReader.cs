/*
 * Reads user settings and repairs missing or unusable ones. Each getter takes its value from
 * Properties.Settings.Default; where the value is empty or cannot be parsed, the getter writes a
 * default back and calls Save, so later calls return the stored value. The purging flag is
 * returned as stored.
 */
using System;
using System.IO;
using log4net;
using ThopEasyPlusRes;
using ThopEasyPlus.Utilities;

namespace ThopEasyPlus.Settings
{
    public class SettingsReader
    {
        public static PressureUnit GetSavedPressureUnitOrDefault()
        {
            string pressureUnit = Properties.Settings.Default.PressureUnit;
            try
            {
                // Enum.Parse throws on a null, empty or unknown name, which leads to the default
                // branch. A numeric string such as "7" still parses even when no member has that
                // value.
                var returnUnit = (PressureUnit) Enum.Parse(typeof (PressureUnit), pressureUnit);
                return returnUnit;
            }
            catch (Exception)
            {
                var returnUnit = Constants.DefaultPressureUnit;
                Properties.Settings.Default.PressureUnit = returnUnit.ToString();
                Properties.Settings.Default.Save();
                return returnUnit;
            }

        }

        public static String GetSavedTherapyLogDirectoryOrDefault()
        {
            String dir = Properties.Settings.Default.TherapyLogDirectory;
            // if User has not saved save his own directory bevore, initiate
            if (String.IsNullOrEmpty(dir))
            {
                // On first use the default directory is created and filled with the example logs.
                dir = ApplicationPaths.DefaultTherapyLogDirectory;
                Util.TryCreateTargetDirectory(dir);
                // copy dummy therapyJson logs into new and empty TherapyLogFileDirectory
                foreach (string exampleFile in ApplicationPaths.ExampleFiles)
                {
                    // A failed copy, for example because the file already exists there, is
                    // swallowed, so the remaining examples are still copied.
                    try
                    {
                        File.Copy(exampleFile, Path.Combine(dir, Path.GetFileName(exampleFile)));
                    }
                    catch (Exception)
                    {
                    }
                }
                Properties.Settings.Default.TherapyLogDirectory = dir;
                Properties.Settings.Default.Save();
            }
            return dir;
        }

        public static Boolean GetSavedPurgingEnabledValueOrDefault()
        {
            return Properties.Settings.Default.IsPurgingEnabled;
        }

        public static String GetSavedSnRegexPatternOrDefault()
        {
            var snPattern = Properties.Settings.Default.SnRegexPattern;
            if (String.IsNullOrEmpty(snPattern))
            {
                // The pattern captures the digits before an underscore in the group named serial,
                // so a name such as 12345_7 yields 12345. This fits the serial_therapyId.log names
                // written from pump files.
                snPattern = @"(?<serial>\d+)_";
                Properties.Settings.Default.SnRegexPattern = snPattern;
                Properties.Settings.Default.Save();
            }
            return snPattern;
        }
    }
}
