using Meltenex.Infrastructure.UserNotification;

namespace ThopEasyPlus.Development
{
    /// <summary>
    /// Content of the demo data dialog; OK puts the generated data into the document.
    /// </summary>
    public interface ICreateDemoDataViewModel : IDialogContentViewModelBase
    {
    }
}
