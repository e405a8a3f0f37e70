using System;
using System.Runtime.Serialization;

namespace GalnoRas.Viewer.Exceptions
{
    /// <summary>
    /// Represents the exception, thrown if password is incorrect
    /// </summary>
    [Serializable]
    public class IncorrectPasswordException : GalnoRasViewerException
    {
        /// <summary>
        /// Internal, so only the library raises it. The message comes from the library's string
        /// table, not from a caller.
        /// </summary>
        internal IncorrectPasswordException() : base( StringTable.Lookup( 678696527 ) )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IncorrectPasswordException"/> class./
        /// </summary>
        /// <exception cref="ArgumentNullException"><para><paramref name="info"/>ist <see langword="null"/> (<see langword="Nothing"/> in Visual Basic).</para></exception>
        /// <exception cref="SerializationException"><para>The class name is <see langword="null"/> or <see cref="P:Exception.HResult"/> is zero (0).</para></exception>
        protected IncorrectPasswordException( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
        }
    }
}
