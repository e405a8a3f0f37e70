using System;
using System.Runtime.Serialization;

namespace GalnoRas.Viewer.Exceptions
{
    /// <summary>
    /// Represents errors that occur during rendering
    /// </summary>
    [Serializable]
    public class GalnoRasViewerException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GalnoRasViewerException" /> class
        /// </summary>
        /// <param name="message">Exception message</param>
        public GalnoRasViewerException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GalnoRasViewerException"/> class./
        /// </summary>
        /// <exception cref="ArgumentNullException"><para><paramref name="info"/>ist <see langword="null"/> (<see langword="Nothing"/> in Visual Basic).</para></exception>
        /// <exception cref="SerializationException"><para>The class name is <see langword="null"/> or <see cref="P:Exception.HResult"/> is zero (0).</para></exception>
        protected GalnoRasViewerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
