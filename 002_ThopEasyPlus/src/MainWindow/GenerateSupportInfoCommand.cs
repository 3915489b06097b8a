/*
 * Builds a support archive. SelectFilesForCompression gathers the top-level files of the
 * application log directory and any listed Windows-folder files that exist into
 * CommandData.FilesToCompress. Perform then copies them into a fresh temp directory, zips that
 * into the support zip directory and deletes the temp directory. Unless prePerformSuccess is true,
 * Perform only toggles the cursor and returns false. Any failure while copying or zipping is shown
 * through IUserNotification and makes Perform return false; on success the zip directory is opened
 * in the shell.
 */
using System;
using System.IO;
using System.Windows;
using ThopEasyPlus.Utilities;
using Meltenex.Infrastructure.UserNotification;
using Meltenex.Infrastructure.WindowsApiRecommendations;
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.MainWindow
{
    public class GenerateSupportInfoCommand : CommandBase<GenerateSupportInfoCommandData>, IGenerateSupportInfoCommand
    {
        #region Fields
        private readonly IUserNotification userNotification;
        /// <summary>
        /// Set anew on each Perform from the current UTC time and used as the archive's file name.
        /// </summary>
        private string zipFileName;

        #endregion

        #region Constructor

        public GenerateSupportInfoCommand(ICommandHandler commandHandler,
                                          IUserNotification userNotification)
            : base(commandHandler)
        {
            this.userNotification = userNotification;
        }

        #endregion

        #region Methods
        public override bool Perform(object parameter, bool prePerformSuccess)
        {
            bool performSuccess = false;
            // The wait cursor stays on through file selection, copying and zipping, and is reset
            // below on every path out of the if, including the failure path.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            if (prePerformSuccess)
            {
                // The date is in UTC with "HH", a 24-hour clock, so 01:00 and 13:00 give different
                // names.
                string currentDate = DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd-HH-mm-ss");
                // Gives names of the form "SupportFiles yyyy-MM-dd-HH-mm-ss.zip", with a space
                // after the prefix.
                zipFileName = string.Format("{0} {1}.zip", "SupportFiles", currentDate);
                // Files are gathered before the directories are cleared. Selection errors are
                // reported inside the method and do not stop the archive from being built with
                // whatever was collected.
                SelectFilesForCompression();

                try
                {
                    if (Directory.Exists(ApplicationPaths.TempSupportFilesDirectory))
                    {
                        Directory.Delete(ApplicationPaths.TempSupportFilesDirectory, recursive: true);

                    }

                    // Removing the whole zip directory deletes archives from earlier runs, so only
                    // the new one is there when the directory is opened.
                    if (Directory.Exists(ApplicationPaths.SupportZipDirectory))
                    {
                        Directory.Delete(ApplicationPaths.SupportZipDirectory, recursive: true);
                    }
                    Directory.CreateDirectory(ApplicationPaths.TempSupportFilesDirectory);

                    foreach (string file in CommandData.FilesToCompress)
                    {
                        var fileName = Path.GetFileName(file);
                        if (fileName != null)
                        {
                            var destinationFilePath = Path.Combine(ApplicationPaths.TempSupportFilesDirectory, fileName);
                            // Copy does not overwrite, so two sources sharing a file name throw
                            // here and the whole run ends in the catch with false.
                            System.IO.File.Copy(file, destinationFilePath);
                        }
                    }

                    var zipHandler = new ZipHandler(userNotification);
                    zipHandler.CompressDirectory(ApplicationPaths.TempSupportFilesDirectory, zipFileName, ApplicationPaths.SupportZipDirectory);
                    // The temp copies are removed only after a successful zip; after an exception
                    // they stay until the next run deletes them above.
                    Directory.Delete(ApplicationPaths.TempSupportFilesDirectory, recursive: true);
                    performSuccess = true;
                }
                catch (Exception ex)
                {
                    var message = string.Format("{0} {1}",
                        ThopEasyPlusRes.MainWindowRes.GenerateSupportInfoFailedMessage, ex.Message);
                    userNotification.NotifyUser(message, ThopEasyPlusRes.MainWindowRes.GenerateSupportInfoFailedCaption,MessageBoxButton.OK, MessageBoxImage.Error);
                    performSuccess = false;
                }
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            if (performSuccess)
            {
                System.Diagnostics.Process.Start(ApplicationPaths.SupportZipDirectory);
            }

            return performSuccess;
        }

        /// <summary>
        /// Fills FilesToCompress from two sources in separate try blocks, so a failure in the log
        /// directory does not skip the Windows files. Each path is added only if it is not already
        /// in the list.
        /// </summary>
        private void SelectFilesForCompression()
        {
            try
            {
                
                var dirInfo = new DirectoryInfo(ApplicationPaths.AppLogFilesDirectory);

                // GetFiles takes only the directory's top level, not its subdirectories; a missing
                // directory throws and lands in the catch below.
                foreach (var file in dirInfo.GetFiles())
                {
                    var fileAdded = CommandData.FilesToCompress.Contains(file.FullName);

                    if (fileAdded == false)
                    {
                        CommandData.FilesToCompress.Add(file.FullName);
                    }
                }
            }
            catch (Exception exception)
            {
                var message = string.Format("{0} {1}",
                  ThopEasyPlusRes.MainWindowRes.GenerateSupportInfoFailedMessage, exception.Message);
                userNotification.NotifyUser(message,ThopEasyPlusRes.MainWindowRes.GenerateSupportInfoFailedCaption,MessageBoxButton.OK, MessageBoxImage.Error);
            }

            try
            {
                var windowDirPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                foreach (var relevantFile in Constants.SupportRelevantWindowsFiles)
                {
                    var relevantFilePath = Path.Combine(windowDirPath, relevantFile);
                    // Windows-folder files are added only when they exist; missing ones are
                    // skipped without a message.
                    if (File.Exists(relevantFilePath))
                    {
                        var fileAdded = CommandData.FilesToCompress.Contains(relevantFilePath);

                        if (fileAdded == false)
                        {
                            CommandData.FilesToCompress.Add(relevantFilePath);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                var message = string.Format("{0} {1}",
                                            ThopEasyPlusRes.MainWindowRes.FileSelectionForSupportFailedMessage,
                                            exception.Message);
                userNotification.NotifyUser(message, ThopEasyPlusRes.MainWindowRes.FileSelectionForSupportFailedCaption,
                                            MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion
    }
}
