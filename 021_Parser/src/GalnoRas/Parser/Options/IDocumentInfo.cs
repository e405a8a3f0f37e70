using System.Collections.Generic;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents information about a document and provides an access to the document properties.
    /// </summary>
    public interface IDocumentInfo
    {
        /// <summary>
        /// Gets specific file type information.
        /// </summary>
        FileType FileType { get; }

        /// <summary>
        /// Gets the number of pages contained in the document.
        /// </summary>
        int PageCount { get; }

        /// <summary>
        /// Gets the number of physical pages contained in the document.
        /// </summary>
        /// <remarks>
        /// Note: this property returns valid value only for Archive file types, it may be
        /// useful when you need to find out how many physical pages are contained in the document
        /// and how many pages are extracted from this document.
        /// </remarks>
        int RawPageCount { get; }

        /// <summary>
        /// Gets the  size of the document in bytes.
        /// </summary>
        long Size { get; }

        /// <summary>
        /// Gets the list of <see cref="PageInfo" /> objects that contain pages information.
        /// </summary>
        IList<PageInfo> Pages { get; }
    }
}
