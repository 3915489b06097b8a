namespace Meltenex.Infrastructure.InteractionRequest
{
    /// <summary>
    /// The base class for all notifications
    /// </summary>
    public class Notification
    {
    }
}
