namespace Meltenex.Infrastructure.WindowsApiRecommendations
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Windows;
    using Meltenex.Infrastructure.UserNotification;

    /// <summary>
    /// Writes the files of a folder into a zip archive; a failure is told to the user.
    /// </summary>
    public class ZipHandler
    {
        private readonly IUserNotification userNotification;

        public ZipHandler(IUserNotification userNotification)
        {
            this.userNotification = userNotification;
        }

        /// <summary>
        /// Creates the target folder and writes the zip of the source folder's contents into it
        /// under the given name. The source folder is left as it is.
        /// </summary>
        /// <returns>True when the zip was written, otherwise false.</returns>
        public bool CompressDirectory(string sourceDirectory, string zipFileName, string targetDirectory)
        {
            try
            {
                Directory.CreateDirectory(targetDirectory);
                // Optimal is deflate's default level 6, the one the application's compression
                // level asks for.
                ZipFile.CreateFromDirectory(sourceDirectory, Path.Combine(targetDirectory, zipFileName), CompressionLevel.Optimal, false);
                return true;
            }
            catch (Exception exception)
            {
                this.NotifyFailure(zipFileName, exception);
                return false;
            }
        }

        private void NotifyFailure(string zipFileName, Exception exception)
        {
            string message = string.Format("Creating the zip file {0} failed: {1}", zipFileName, exception.Message);
            this.userNotification.NotifyUser(message, "Zip file", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
