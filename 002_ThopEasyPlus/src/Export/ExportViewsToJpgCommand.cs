/*
 * Asks for a .jpg path in PrePerform and keeps it in CommandData. If the user confirmed, Perform
 * renders the UIElement passed as parameter to that file at high quality.
 */
using System.Windows;
using Meltenex.Infrastructure.Commanding;
using Microsoft.Win32;

namespace ThopEasyPlus.Export
{
    /// <summary>
    /// Exports the element passed as the command parameter, the main window's docking area, to a
    /// JPG file.
    /// </summary>
    public class ExportViewsToJpgCommand : CommandBase<ExportViewsToJpgCommandData>, IExportViewsToJpgCommand
    {
        public ExportViewsToJpgCommand(ICommandHandler commandHandler)
            : base(commandHandler)
        {
        }

        public override bool PrePerform(object parameter)
        {
            var proceed = false;
            var saveFileDialog = new SaveFileDialog
            {
                DefaultExt = ".jpg",
                Filter = "JPG files (*.jpg)|*.jpg"
            };

            // Cancel returns false and leaves CommandData.FilePath unchanged, so Perform skips the
            // export.
            if (saveFileDialog.ShowDialog(Application.Current.MainWindow) ?? false)
            {
                CommandData.FilePath = saveFileDialog.FileName;
                proceed = true;
            }

            return proceed;
        }

        public override bool Perform(object parameter, bool prePerformSuccess)
        {
            var result = false;
            if (prePerformSuccess)
            {
                // The cast throws InvalidCastException when the parameter is not a UIElement.
                new JpgExporter(ImageQuality.High).Export((UIElement)parameter, CommandData.FilePath);
                result = true;
            }
            return result;
        }
    }
}
