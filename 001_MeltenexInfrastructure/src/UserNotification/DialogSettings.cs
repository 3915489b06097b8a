/*
 * Holds how a dialog is shown; a new instance is modal and not resizable, and both hide flags
 * start false, so OK and Cancel are visible.
 */
namespace Meltenex.Infrastructure.UserNotification
{
    using System.Windows;

    public class DialogSettings
    {
        public DialogSettings()
        {
            this.ShowAsModal = true;
            this.ResizeMode = ResizeMode.NoResize;
        }

        public bool ShowAsModal { get; set; }

        public bool HideCancelButton { get; set; }

        public bool HideOkButton { get; set; }

        public ResizeMode ResizeMode { get; set; }
    }
}
