/*
 * Asks for a .pdf path in PrePerform and keeps it in CommandData. If the user confirmed, Perform
 * renders the UIElement passed as parameter to that file at high quality.
 */
using System.Windows;
using Meltenex.Infrastructure.Commanding;
using Microsoft.Win32;

namespace ThopEasyPlus.Export
{
    /// <summary>
    /// Exports the element passed as the command parameter, the main window's docking area, to a
    /// PDF file.
    /// </summary>
    public class ExportViewsToPdfCommand : CommandBase<ExportViewsToPdfCommandData>, IExportViewsToPdfCommand
    {
        public ExportViewsToPdfCommand(ICommandHandler commandHandler)
            : base(commandHandler)
        {
        }

        public override bool PrePerform(object parameter)
        {
            var proceed = false;
            var saveFileDialog = new SaveFileDialog
            {
                DefaultExt = ".pdf",
                Filter = "PDF files (*.pdf)|*.pdf"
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
                new PdfExporter(ImageQuality.High).Export((UIElement)parameter, CommandData.FilePath);
                result = true;
            }
            return result;
        }
    }
}
