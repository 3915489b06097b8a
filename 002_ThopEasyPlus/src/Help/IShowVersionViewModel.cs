using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.UserNotification;

namespace ThopEasyPlus.Help
{
    /// <summary>
    /// Content of the version dialog; its texts are filled when the show-version command pre-performs.
    /// </summary>
    public interface IShowVersionViewModel : IDialogContentViewModelBase, ICommandPrePerformRegistrar<ShowVersionCommandData>
    {
    }
}
