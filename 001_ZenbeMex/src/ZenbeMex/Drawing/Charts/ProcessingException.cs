namespace ZenbeMex.Drawing.Charts {
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Serializable, with the private serialization constructor below, so instances can be rebuilt
    /// from SerializationInfo.
    /// </summary>
    [Serializable]
    internal sealed class ProcessingException : XFu {
        #region Constructors

        /// <summary>
        /// Initializes an instance of the <see cref="ProcessingException"/> class.
        /// </summary>
        public ProcessingException() {
        }

        /// <summary>
        /// Initializes an instance of the <see cref="ProcessingException"/> class
        /// with the specified message.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public ProcessingException(string message) : base(message) {
        }

        /// <summary>
        /// Initializes an instance of the <see cref="ProcessingException"/> class
        /// with a specified error message and a reference to the inner
        /// exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public ProcessingException(string message, System.Exception innerException) : base(message, innerException) {
        }

        /// <summary>
        /// Initializes an instance of the <see cref="ProcessingException"/> class
        /// with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        private ProcessingException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }

        #endregion
    }
}
