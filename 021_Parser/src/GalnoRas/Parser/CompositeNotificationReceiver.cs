using System;

namespace GalnoRas.Parser
{
    /// <summary>
    /// Provides ability to handle notifications by multiple receivers.
    /// </summary>
    public class CompositeNotificationReceiver : INotificationReceiver
    {
        /// <summary>
        /// Holds a private copy of the caller's array, so later changes to that array do not add or
        /// remove receivers.
        /// </summary>
        private readonly INotificationReceiver[] receivers;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeNotificationReceiver"/> class.        
        /// </summary>
        /// <param name="receivers">Notification receivers to be used simultaneously.</param>
        public CompositeNotificationReceiver(params INotificationReceiver[] receivers) {
            if (receivers == null) {
                throw new ArgumentNullException("receivers");
            }
            // The array is copied rather than kept, because a params array can still be reached
            // and changed by the caller.
            this.receivers = new INotificationReceiver[receivers.Length];

            for (int i = 0; i < receivers.Length; i++) {
                if (receivers[i] == null) {
                    // A null entry is rejected here so that ProcessMessage never has to check; the
                    // message gives its index, e.g. position 2 of three receivers.
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Notification receiver at position {0} is a null reference.", i));
                }
                this.receivers[i] = receivers[i];
            }
        }

        /// <summary>
        /// Processes notification messages.
        /// </summary>
        /// <param name="message">Notification message.</param>
        public void ProcessMessage(NotificationMessage message) {
            // Receivers run in the order given; if one throws, the ones after it do not get the
            // message.
            foreach (INotificationReceiver receiver in receivers) {
                receiver.ProcessMessage(message);
            }
        }
    }
}
