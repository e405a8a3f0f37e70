namespace GalnoRas.Parser
{
    /// <summary>
    /// Interface for receiving notifications 
    /// </summary>
    public interface INotificationReceiver
    {
        /// <summary>
        /// Process messages from GalnoRas.Parser
        /// </summary>
        /// <param name="message"><see cref="NotificationMessage"/> object</param>
        void ProcessMessage(NotificationMessage message);
    }
}
