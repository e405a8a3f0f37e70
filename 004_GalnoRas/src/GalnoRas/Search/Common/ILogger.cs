using System.Runtime.InteropServices;

namespace GalnoRas.Search.Common
{
    /// <summary>
    /// Represents logger interface.
    /// </summary>
    [ComVisible(false)]
    public interface ILogger
    {
        /// <summary>
        /// Saves error messages which could be used for improvement of the product features. No private data is transferred during this.
        /// </summary>
        void Error(string message);

        /// <summary>
        /// Saves trace information which could be used for improvement of the product features. No private data is transferred during this.
        /// </summary>
        void Trace(string message);
    }
}
