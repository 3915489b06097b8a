/*
 * Builds every file and folder path the application uses. Each property recomputes its path on
 * every read, and nothing here creates folders. Per-user files sit below AppDataDirectory, which
 * the log4net TELocalAppData pattern also writes into log file paths. The default therapy log
 * folder lies under the user's Documents folder, while the example and help files sit beside the
 * executable. TherapyLogDirectory returns whatever SettingsReader yields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using log4net;
using ThopEasyPlus.Settings;

namespace ThopEasyPlus
{
    public class ApplicationPaths
    {
        public static string LayoutConfigFile { get { return Path.Combine(AppDataDirectory, @"LayoutConfig\ThopEasyPlus.Layout.xml"); } }
        public static string SupportZipDirectory { get { return Path.Combine(AppDataDirectory, "SupportFile"); } }
        public static string TempSupportFilesDirectory { get { return Path.Combine(AppDataDirectory, "TempSupportFilesDirectory");}}
        public static string RecentlyUsedFiles { get { return Path.Combine(AppDataDirectory, @"RecentlyUsedFiles\RecentlyUsedFiles.txt"); } }
        public static string AppLogFilesDirectory { get { return Path.Combine(AppDataDirectory, "LogFiles"); } }
        /// <summary>
        /// Built from AppLogFilesDirectory, so it ends as ...\LogFiles\ComLib.log below the
        /// per-user folder.
        /// </summary>
        public static string ComLibLogPath { get { return Path.Combine(AppLogFilesDirectory, @"ComLib.log"); } }
        public static string UserConfigFile { get { return Path.Combine(AppDataDirectory, @"UserConfig\user.config"); } }
        public static string PumpFilePath { get { return Path.Combine(AppDataDirectory,@"UserData\ThopEasyPlus.pmp"); } }
        public static string DefaultTherapyLogDirectory
        {
            get
            {
                var personalFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // The three segments give Documents\ThopEasy+\TherapyLog.
                return Path.Combine(personalFolderPath, "ThopEasy+", "TherapyLog");
            }
        }

        public static IList<string> ExampleFiles
        {
            get
            {
                // A new list is built on each read, so a caller changing it does not affect later
                // reads.
                IList<string> exampleFiles = new List<string>();
                var applicationBaseDirectory = AppDomain.CurrentDomain.BaseDirectory;

                exampleFiles.Add(Path.Combine(applicationBaseDirectory, "ThopazPlusExample.log"));
                return exampleFiles;
            } 
        }

        public static String TherapyLogDirectory
        {
            get
            {
                // Either the folder saved in settings or a default, as SettingsReader decides.
                return SettingsReader.GetSavedTherapyLogDirectoryOrDefault();
            }
        }

        public static string HelpDocumentFile
        {
            get
            {
                // This is the Windows Forms Application.StartupPath, the folder of the executable,
                // not the WPF Application class.
                string destinationDirectory = Application.StartupPath;
                string helpFile = ThopEasyPlusRes.HelpRes.LanguageHelpFile;
                return Path.Combine(destinationDirectory, helpFile);
            }
        }

        /// <summary>
        /// LocalApplicationData is per user and not roaming. All per-user files above sit below this
        /// folder.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return Path.Combine(localAppDataPath, @"Meltenex\ThopEasyPlus");
            }
        }
    }
}
