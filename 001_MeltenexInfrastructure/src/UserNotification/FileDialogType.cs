/*
 * Chooses whether ShowFileDialogAction creates an open-file or save-file dialog.
 */
namespace Meltenex.Infrastructure.UserNotification
{
    public enum FileDialogType
    {
        OpenFileDialog = 0,
        SaveFileDialog = 1
    }
}
