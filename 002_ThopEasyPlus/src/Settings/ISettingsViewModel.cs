using Meltenex.Infrastructure.UserNotification;

namespace ThopEasyPlus.Settings
{
    /// <summary>
    /// Content of the settings dialog; OK stores the settings and sends the pressure unit on.
    /// </summary>
    public interface ISettingsViewModel : IDialogContentViewModelBase
    {
    }
}
