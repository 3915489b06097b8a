/*
 * Checks that InteractionRequest.Raise hands its notification to a Raised subscriber. When the
 * subscriber calls the callback in the event arguments, the notification is passed back to the
 * caller of Raise.
 */
using Meltenex.Infrastructure.InteractionRequest;
using Meltenex.Infrastructure.UserNotification;
using Xunit;

namespace ThopEasyPlus.Tests.Infrastructure
{
    public class InteractionRequestTests
    {
        [Fact]
        public void RaiseHandsTheNotificationToTheViewWhoseCallbackGetsItBack()
        {
            var request = new InteractionRequest<NotificationFileDialog>();
            var notification = new NotificationFileDialog();
            NotificationFileDialog answered = null;
            // Nothing listens yet: nothing is shown, nothing answered.
            request.Raise(notification, n => answered = n);
            Assert.Null(answered);

            request.Raised += (sender, args) =>
            {
                ((NotificationFileDialog)args.Context).DialogResult = true;
                // Callback takes no argument; the request calls the delegate given to Raise with
                // the same notification object, including the DialogResult the subscriber set.
                args.Callback();
            };
            request.Raise(notification, n => answered = n);

            Assert.Same(notification, answered);
            Assert.True(notification.DialogResult);
        }
    }
}
