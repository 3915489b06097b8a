/*
 * Asks the user for a pump file and generates therapy log files from it. Perform does nothing
 * unless the pre-perform stage succeeded. It then shows an open-file dialog and stores the chosen
 * path, plus a file type derived from its extension, in CommandData. Both are handed to the
 * ITherapyLogFileHandler from the service locator, which writes its output beside the source file.
 * Perform returns true only when that handler call completes without throwing.
 */
using Meltenex.Infrastructure.Commanding;
using Microsoft.Win32;
using CommonServiceLocator;
using System.Reflection;
using System.IO;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    public class CreateTherapyLogFilesCommand : CommandBase<CreateTherapyLogFilesCommandData>,
                                                ICreateTherapyLogFilesCommand
    {
        public CreateTherapyLogFilesCommand(ICommandHandler commandHandler) : base(commandHandler)
        {
        }

        #region Overrides of CommandBase<CreateTherapyLogFilesCommandData>

        public override bool Perform(object parameter, bool prePerformSuccess)
        {
            bool result = false;
            Log.DebugFormat("{0}: Creating Therapy Log Files from Pump file.",
                            MethodBase.GetCurrentMethod().DeclaringType);
            if (prePerformSuccess)
            {
                var openFileDialog = new OpenFileDialog();
                openFileDialog.DefaultExt = "*.pmp";
                openFileDialog.Filter = "All files (*.*)|*.*|ThopEasy Pump files (*.pmp)|*.pmp";
                // FilterIndex is 1-based, so 2 preselects the second filter pair, the pump file
                // filter, while All files stays selectable.
                openFileDialog.FilterIndex = 2;
                openFileDialog.RestoreDirectory = true;
                // If the dialog is cancelled, no log files are created and the command fails.
                if (openFileDialog.ShowDialog().GetValueOrDefault())
                {
                    CommandData.FilePath = openFileDialog.FileName;
                    Log.DebugFormat("{0}: selected file {1}.", MethodBase.GetCurrentMethod().DeclaringType,
                        CommandData.FilePath);
                    string fileExtension = Path.GetExtension(openFileDialog.FileName);
                    // Path.GetExtension keeps the leading dot, so for a file named x.pmp the
                    // mapper receives ".pmp". A file picked through the All files filter passes
                    // its own extension instead.
                    CommandData.FileType = DataModel.FileTypeMapper.ExtensionToType(fileExtension);
                }
                else
                {
                    return result;
                }
                // Failures are logged and reported only as a false result.
                try
                {
                    var therapyLogFileHandler = ServiceLocator.Current.GetInstance<ITherapyLogFileHandler>();
                    therapyLogFileHandler.CreateLogFilesFromPumpFile(CommandData.FileType,
                        CommandData.FilePath, Path.GetDirectoryName(CommandData.FilePath));
                    result = true;
                }
                catch (System.Exception e)
                {
                    Log.ErrorFormat("CreateTherapyLogFilesCommand Perform failed. Exception: \n{0}", e);
                }
            }
            return result;
        }

        #endregion
    }
}
