using System.Collections.Generic;
using GalnoRas.Annotation.Models;

namespace GalnoRas.Annotation
{
    /// <summary>
    /// Every member here is settable, so any holder of this interface can change the reported type,
    /// page count, size and page list.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IDocumentInfo
    {
        /// <summary>
        /// Gets or sets document <see cref="FileType"/>
        /// </summary>
        FileType FileType { get; set; }

        /// <summary>
        /// Gets or sets document page count
        /// </summary>
        int PageCount { get; set; }

        /// <summary>
        /// Gets or sets document size in bytes
        /// </summary>
        long Size { get; set; }

        /// <summary>
        /// Gets or sets pages info list
        /// </summary>
        List<Models.PageInfo> PagesInfo { get; set; }
    }
}
