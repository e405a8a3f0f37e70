using System;
using System.Runtime.Serialization;

namespace GalnoRas.Viewer.Exceptions
{
    /// <summary>
    /// Represents the exception, thrown if password is required to open the document
    /// </summary>
    [Serializable]
    public class PasswordRequiredException : GalnoRasViewerException
    {
        /// <summary>
        /// The internal parameterless form takes its message from the library's string table.
        /// </summary>
        internal PasswordRequiredException() : base( StringTable.Lookup( 678696352 ) )
        {
        }

        /// <summary>
        /// Internal overload for library code that needs a specific message instead of the table
        /// text.
        /// </summary>
        internal PasswordRequiredException( string message ) : base( message )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordRequiredException"/> class./
        /// </summary>
        /// <exception cref="ArgumentNullException"><para><paramref name="info"/>ist <see langword="null"/> (<see langword="Nothing"/> in Visual Basic).</para></exception>
        /// <exception cref="SerializationException"><para>The class name is <see langword="null"/> or <see cref="P:Exception.HResult"/> is zero (0).</para></exception>
        protected PasswordRequiredException( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
        }
    }
}
