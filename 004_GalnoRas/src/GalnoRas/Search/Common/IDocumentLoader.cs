using System.Runtime.InteropServices;
using GalnoRas.Parser;
using GalnoRas.Search.Exceptions;
using GalnoRas.Search.Options;
using GalnoRas.Search.Results;

namespace GalnoRas.Search.Common
{
    /// <summary>
    /// Provides methods for document loading using <see cref="Parser"/> library.
    /// </summary>
    [ComVisible(false)]
    public interface IDocumentLoader
    {
        /// <summary>
        /// Loads document using <see cref="Parser"/> library.
        /// </summary>
        /// <returns>Returns <see cref="Document"/> object loaded with <see cref="Parser"/> library.</returns>
        Document LoadDocument();

        /// <summary>
        /// Closes document doing all required cleaning operations.
        /// </summary>
        void CloseDocument();
    }
}
