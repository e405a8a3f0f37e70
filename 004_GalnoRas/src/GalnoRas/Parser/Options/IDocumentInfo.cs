using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents document information.
    /// </summary>
    [ComVisible(false)]
    public interface IDocumentInfo
    {
        /// <summary>
        /// Gets the file type of the document.
        /// </summary>
        /// <returns>The file type. Returns null if file type is unknown.</returns>
        FileType FileType { get; }

        /// <summary>
        /// Gets the number of pages in the document.
        /// </summary>
        /// <returns>The page count.</returns>
        int PageCount { get; }

        /// <summary>
        /// Gets the page count of the underlying document implementation.
        /// Some file formats like HTML documents cannot contain pages.
        /// Raw page count can be used to navigate through such documents.
        /// </summary>
        /// <returns>The raw page count.</returns>
        int RawPageCount { get; }

        /// <summary>
        /// Gets the document size in bytes.
        /// </summary>
        /// <returns>Size in bytes.</returns>
        long Size { get; }

        /// <summary>
        /// The list page information objects contains properties for height, width and Page rotation.
        /// </summary>
        IList<PageInfo> Pages { get; }
    }
}
