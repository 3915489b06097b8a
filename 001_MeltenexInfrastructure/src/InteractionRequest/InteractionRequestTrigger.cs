namespace Meltenex.Infrastructure.InteractionRequest
{
    using System.Windows.Interactivity;

    /// <summary>
    /// An event trigger that listens for an interaction request to be raised.
    /// </summary>
    public class InteractionRequestTrigger : EventTrigger
    {
        /// <summary>
        /// Gets the name of the default event for this trigger instance.
        /// </summary>
        /// <returns>A string that is always "Raised".</returns>
        protected override string GetEventName()
        {
            // Must match the name of the event on InteractionRequest; renaming that event breaks
            // this trigger.
            return "Raised";
        }
    }
}
