using System;
using System.Linq;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// This interface provides a module that can extract document content from the database.
    /// </summary>
    [System.Obsolete("This interface is obsolete and will be available till January 2020 (v20.1)")]
    public interface IDocumentContentExtractor
    {
        /// <summary>
        /// Gets extracted document content from the database.
        /// </summary>
        /// <returns><see cref="DocumentContent"/> instance. Null if the content was not loaded.</returns>
        DocumentContent DocumentContent { get; }
    }
}
