using System;

namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// Notification receiver
    /// </summary>
    [Obsolete("This interface is obsolete and will be available till January 2020 (v20.1)")]
    public interface INotificationReceiver
    {
        /// <summary>
        /// Receives notification message.
        /// </summary>
        void ProcessMessage(NotificationMessage message);
    }
}
