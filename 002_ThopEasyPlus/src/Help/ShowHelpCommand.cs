/*
 * Opens the help document with its associated application. It first checks that the file exists,
 * and shows an error message when the file is missing or fails to open. It returns true only when
 * the document was started.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows;
using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.UserNotification;

namespace ThopEasyPlus.Help
{
  public class ShowHelpCommand : CommandBase<ShowHelpCommandData>, IShowHelpCommand
  {
    private IUserNotification userNotification;

    public ShowHelpCommand(ICommandHandler commandHandler, IUserNotification userNotification) : base(commandHandler)
    {
      this.userNotification = userNotification;
    }

    public override bool Perform(object parameter, bool prePerformSuccess)
    {
      bool success = false;
      if(prePerformSuccess)
      {
        string filePath = ApplicationPaths.HelpDocumentFile;
        // Checking first lets a missing file report its full path instead of a generic start
        // failure.
        bool fileExists = File.Exists(filePath);
        if (fileExists)
        {
          try
          {
            // Starts the file through the shell, so the program registered for its extension opens
            // it.
            Process.Start(filePath);
            success = true;
          }
          catch (Exception exception)
          {
            string error = string.Format("{0} {1}", ThopEasyPlusRes.HelpRes.OpeningHelpDocumentFailedMessage, exception.Message);
            userNotification.NotifyUser(error, ThopEasyPlusRes.HelpRes.OpeningHelpDocumentFailedCaption, MessageBoxButton.OK, MessageBoxImage.Error);
          }
        }
        else
        {
          string error = string.Format("{0} {1}", ThopEasyPlusRes.HelpRes.HelpDocumentNotFoundMessage, filePath);
          userNotification.NotifyUser(error, ThopEasyPlusRes.HelpRes.HelpDocumentNotFoundCaption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
      return success;
    }
  }
}
