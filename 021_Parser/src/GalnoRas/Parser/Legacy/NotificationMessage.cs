using System;

namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// Represents a notification message.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class NotificationMessage
    {
        /// <summary>
        /// All fields are readonly and the constructor is private, so messages can only come from
        /// the Create factory methods and never change afterwards.
        /// </summary>
        private readonly NotificationLevel level;
        private readonly string description;
        private readonly Exception exception;

        /// <summary>
        /// Gets the level of the message.
        /// </summary>
        public NotificationLevel NotificationLevel { get { return level; } }

        /// <summary>
        /// Gets the description of the message.
        /// </summary>
        public string Description { get { return description; } }

        /// <summary>
        /// Gets the exception object associated to the message. 
        /// </summary>
        public Exception Exception { get { return exception; } }

        /// <summary>
        /// Creates notification message with <see cref="NotificationLevel">Error</see> level.
        /// </summary>
        /// <param name="description">Error description.</param>
        public static NotificationMessage CreateErrorMessage(string description)
        {
            // Error messages made without an exception have a null Exception property.
            return CreateErrorMessage(description, null);
        }

        /// <summary>
        /// Creates notification message with <see cref="NotificationLevel">Error</see> level.
        /// </summary>
        /// <param name="description">Error message.</param>
        /// <param name="exception">Exception object.</param>
        public static NotificationMessage CreateErrorMessage(string description, Exception exception)
        {
            return new NotificationMessage(NotificationLevel.Error, description, exception);
        }

        /// <summary>
        /// Creates notification message with <see cref="NotificationLevel">Warning</see> level.
        /// </summary>
        /// <param name="description">Message description.</param>
        public static NotificationMessage CreateWarningMessage(string description)
        {
            // Only error messages can carry an exception; warning and information messages always
            // have a null Exception.
            return new NotificationMessage(NotificationLevel.Warning, description, null);
        }

        /// <summary>
        /// Creates notification message with <see cref="NotificationLevel">Information</see> level.
        /// </summary>
        /// <param name="description">Message description.</param>
        public static NotificationMessage CreateInformationMessage(string description)
        {
            return new NotificationMessage(NotificationLevel.Information, description, null);
        }

        private NotificationMessage(NotificationLevel level, string description, Exception exception)
        {
            this.level = level;
            this.description = description;
            this.exception = exception;
        }
    }
}
