using System;

namespace GalnoRas.Parser
{
    /// <summary>
    /// Represents notification message in mutual notification class
    /// </summary>
    public sealed class NotificationMessage
    {
        private readonly NotificationLevel _notificationLevel;
        private readonly string _description;
        private readonly Exception _exception;

        /// <summary>
        /// The constructor is private, so messages are made only through the factory methods, which
        /// fix the level.
        /// </summary>
        private NotificationMessage(NotificationLevel notificationLevel, string description, Exception exception)
        {
            _notificationLevel = notificationLevel;
            _description = description;
            _exception = exception;
        }

        /// <summary>
        /// Gets <see cref="GalnoRas.Parser.NotificationLevel"/> of service notification
        /// </summary>
        public NotificationLevel NotificationLevel
        {
            get { return _notificationLevel; }
        }

        /// <summary>
        /// Gets service notification description
        /// </summary>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Gets <see cref="Exception"/> that is associated with service notification if any
        /// </summary>
        public Exception Exception
        {
            get { return _exception; }
        }

        /// <summary>
        /// Creates error service message
        /// </summary>
        /// <param name="description">Message text</param>
        public static NotificationMessage CreateErrorMessage(string description)
        {
            return CreateErrorMessage(description, null);
        }

        /// <summary>
        /// Creates error service message
        /// </summary>
        /// <param name="description">Message text</param>
        /// <param name="exception">Exception that is associated with this error.
        /// Can be null.</param>
        public static NotificationMessage CreateErrorMessage(string description, Exception exception)
        {
            return new NotificationMessage(NotificationLevel.Error, description, exception);
        }

        /// <summary>
        /// Creates warning service message
        /// </summary>
        /// <param name="description">Message text</param>
        public static NotificationMessage CreateWarningMessage(string description)
        {
            // Warning and information messages never carry an exception; only error messages can.
            return new NotificationMessage(NotificationLevel.Warning, description, null);
        }
        /// <summary>
        /// Creates informational service message
        /// </summary>
        /// <param name="description">Message text</param>
        public static NotificationMessage CreateInformationMessage(string description)
        {
            return new NotificationMessage(NotificationLevel.Information, description, null);
        }
    }
}
