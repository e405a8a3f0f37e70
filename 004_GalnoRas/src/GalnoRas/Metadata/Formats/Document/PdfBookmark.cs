using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents the PDF bookmark package.
    /// </summary>
    [ComVisible(false)]
    public class PdfBookmark : CustomPackage
    {
        /// <summary>
        /// Gets the bookmark title.
        /// </summary>
        public string Title => GetValue("BookmarkTitle").ToClass<string>();

        /// <summary>
        /// Uses the key the Title getter reads, so both must change together.
        /// </summary>
        internal void SetTitle(string value)
        {
            SetValue("BookmarkTitle", value);
        }
    }
}
