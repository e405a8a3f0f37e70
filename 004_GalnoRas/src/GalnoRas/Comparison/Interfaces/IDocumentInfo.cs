using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Result;

namespace GalnoRas.Comparison.Interfaces
{
    /// <summary>
    /// Provides information about loaded document.
    /// </summary>
    public interface IDocumentInfo
    {
        /// <summary>
        /// Gets the type of the file.
        /// </summary>
        /// <value>
        /// The type of the file.
        /// </value>
        FileType FileType { get; set; }

        /// <summary>
        /// Gets the count of pages.
        /// </summary>
        /// <value>
        /// The count of pages.
        /// </value>
        int PageCount { get; set; }

        /// <summary>
        /// Gets the Document size in bytes. 
        /// </summary>
        /// <value>
        /// Document size in bytes.
        /// </value>
        long Size { get; set; }

        /// <summary>
        /// Gets the pages info.
        /// </summary>
        /// <value>
        /// The pages info.
        /// </value>
        List<PageInfo> PagesInfo { get; set; }
    }
}
