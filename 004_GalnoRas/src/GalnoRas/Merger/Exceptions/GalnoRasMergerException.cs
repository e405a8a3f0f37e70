using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Merger.Exceptions
{
    /// <summary>
    /// Represents GalnoRas.Merger general exception.
    /// </summary>
    [ComVisible(false)]
    public partial class GalnoRasMergerException : Exception
    {
        /// <summary>
        /// Gets an Exception type
        /// </summary>
        public static Exception GetException(Exception exception)
        {
            // Library exceptions come back unchanged, so they are not wrapped twice. Any other
            // exception is wrapped with its message kept and itself as the inner exception.
            return exception is GalnoRasMergerException ? exception : new GalnoRasMergerException(exception.Message, exception);
        }
    }
}
