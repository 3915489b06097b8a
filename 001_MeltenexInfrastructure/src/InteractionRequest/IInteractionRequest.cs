namespace Meltenex.Infrastructure.InteractionRequest
{
    using System;

    /// <summary>
    /// The TInteractionRequest must implement this interface 
    /// </summary>
    public interface IInteractionRequest
    {
        /// <summary>
        /// Raised with the notification to show and the callback to run once the user has answered.
        /// </summary>
        event EventHandler<InteractionRequestedEventArgs> Raised;
    }

}
