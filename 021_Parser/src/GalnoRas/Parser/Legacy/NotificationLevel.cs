using System;

namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// Notification level.
    /// </summary>
    [Obsolete("This enum is obsolete and will be available till January 2020 (v20.1)")]
    public enum NotificationLevel
    {
        /// <summary>
        /// The operation encountered an error.
        /// </summary>
        Error,

        /// <summary>
        /// The operation encountered a warning.
        /// </summary>
        Warning,

        /// <summary>
        /// The operation encountered a information.
        /// </summary>
        Information,
    }
}
