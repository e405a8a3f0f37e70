namespace GalnoRas.Parser
{
    /// <summary>
    /// Represents service message level
    /// </summary>
    public enum NotificationLevel
    {
        /// <summary>
        /// Error level message
        /// </summary>
        Error = 0,
        /// <summary>
        /// Warning level message
        /// </summary>
        Warning = 1,
        /// <summary>
        /// Information level message
        /// </summary>
        Information = 2
    }
}
