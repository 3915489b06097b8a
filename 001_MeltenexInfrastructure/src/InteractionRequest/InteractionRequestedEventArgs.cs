namespace Meltenex.Infrastructure.InteractionRequest
{
    using System;

    /// <summary>
    /// Used by the framework to communicate the request and allow for interaction
    /// between the view model and the user interface.
    /// </summary>
    public class InteractionRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// The notification describing the requested interaction
        /// </summary>
        public Notification Context { get; private set; }

        /// <summary>
        /// Action to be executed when the user has supplied data to pass back
        /// to the view model
        /// </summary>
        public Action Callback { get; private set; }

        /// <summary>
        /// Initializes a new instance of the event arguments
        /// </summary>
        /// <param name="context"></param>
        /// <param name="callback"></param>
        public InteractionRequestedEventArgs(Notification context, Action callback)
        {
            // Both are set once here; the private setters keep them fixed afterwards.
            Context = context;
            Callback = callback;
        }
    }
}
