/*
 * Lets a view model ask the view for an interaction by raising the Raised event with a context and
 * a callback.
 */
namespace Meltenex.Infrastructure.InteractionRequest
{
    using System;

    public class InteractionRequest<T> : IInteractionRequest
        where T : Notification
    {
        /// <summary>
        /// Occurs when an interaction is requested from the VM.
        /// </summary>
        public event EventHandler<InteractionRequestedEventArgs> Raised;

        public void Raise(T context)
        {
            this.Raise(context, c => { });
        }

        public void Raise(T context, Action<T> callback)
        {
            // Copying the delegate first keeps a concurrent unsubscribe from nulling it between
            // the check and the call. If there are no subscribers, the callback never runs.
            EventHandler<InteractionRequestedEventArgs> handler = this.Raised;
            if (handler != null)
            {
                handler(this, new InteractionRequestedEventArgs(context, () => callback(context)));
            }
        }
    }
}
