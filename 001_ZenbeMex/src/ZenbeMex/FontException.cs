using System;
using System.Runtime.Serialization;

namespace ZenbeMex
{
    /// <summary>
    /// Represents general font exception.
    /// </summary>
    [Serializable]
    sealed class FontException : Exception
    {
        /// <summary>
        /// Exception constructor. Creates and initializes a new instance of the <see cref="FontException"/> class.
        /// </summary>
		public FontException() { }

        /// <summary>
        /// Exception constructor. Creates and initializes a new instance of the <see cref="FontException"/> class
        /// using the specified message.
        /// </summary>
        /// <param name="message">Exception message.</param>
		public FontException(string message) : base(message) { }

		/// <summary>
		/// Exception constructor. Creates and initializes a new instance of the <see cref="FontException"/> class
		/// using the specified message and inner exception.
		/// </summary>
		/// <param name="message">Exception message.</param>
		/// <param name="innerException">Inner exception.</param>
		public FontException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// Exception constructor.
        /// </summary>
		protected FontException(SerializationInfo serInfo, StreamingContext ctx)
            : base(serInfo, ctx)
        {
        }
    }
}
