using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction
{
	/// <summary>
	/// Represents document information.
	/// </summary>
	[ComVisible(false)]
    public interface IDocumentInfo
    {
        /// <summary>
        /// Gets the file format of the document.
        /// </summary>
        /// <returns>The file format. Returns null if file format is unknown.</returns>
        FileType FileType { get; }

        /// <summary>
        /// Gets the number of pages in the document.
        /// </summary>
        /// <returns>The page count.</returns>
        int PageCount { get; }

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
