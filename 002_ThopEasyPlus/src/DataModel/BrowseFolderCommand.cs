/*
 * Lets the user pick a folder through a Windows Forms folder browser. PrePerform creates the
 * dialog and preselects the therapy log directory, or the default directory when the log path's
 * parent directory is missing. Perform then shows the dialog and, on OK, stores the chosen path in
 * the command data and marks it successful. The dialog is kept in a field between the two calls,
 * so PrePerform must run before Perform.
 */
using Meltenex.Infrastructure.Commanding;
using System.Windows;
using System.IO;
using log4net;

namespace ThopEasyPlus.DataModel
{
    /// <summary>
    /// Class to execute Open File Dialog Box to choose External Hard Drive.
    /// </summary>
    public class BrowseFolderCommand : CommandBase<BrowseFolderCommandData>, IBrowseFolderCommand
    {
        private System.Windows.Forms.FolderBrowserDialog fbd;

        public BrowseFolderCommand(ICommandHandler commandHandler)
            : base(commandHandler)
        {
        }

        public override bool PrePerform(object parameter)
        {
            Log.Info("BrowseFolderCommand triggered.");
            bool returnValue = false;
            // Disposes the dialog left from any earlier run before a new one replaces it.
            fbd?.Dispose();
            fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.Description = ThopEasyPlusRes.SettingsViewRes.BrowseFolderDesc;
            if (!Directory.Exists(Path.GetDirectoryName(ApplicationPaths.TherapyLogDirectory)))
            {
                fbd.SelectedPath = ApplicationPaths.DefaultTherapyLogDirectory;
                returnValue = true;
            }
            else
            {
                fbd.SelectedPath = ApplicationPaths.TherapyLogDirectory;
                returnValue = true;
            }
            return returnValue;
        }

        public override bool Perform(object parameter, bool prePerformSuccess)
        {
            bool returnValue = false;

            // Cancelling or closing the dialog leaves the command data untouched and returns
            // false.
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                CommandData.LogPath = fbd.SelectedPath;
                CommandData.ExecuteSuccess = true;
                returnValue = true;
            }
            return returnValue;
        }
    }
}
