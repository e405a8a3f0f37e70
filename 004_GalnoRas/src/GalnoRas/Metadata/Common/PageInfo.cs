using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// Represents document page info.
    /// </summary>
    [ComVisible(false)]
    public class PageInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageInfo"/> class.
        /// </summary>
        /// <param name="width">Page width value.</param>
        /// <param name="height">Page height value.</param>
        /// <param name="pageNumber">Page number value.</param>
        internal PageInfo(int width, int height, int pageNumber)
        {
            // Stored as given with no range check, so zero or negative sizes pass through. Width
            // and height share the document's measurement units.
            Width = width;
            Height = height;
            PageNumber = pageNumber;
        }

        /// <summary>
        /// Gets page width.
        /// </summary>
        /// <value>
        /// The page width in document measurement units.
        /// </value>
        public int Width { get; private set; }

        /// <summary>
        /// Gets page height.
        /// </summary>
        /// <value>
        /// The page height in document measurement units.
        /// </value>
        public int Height { get; private set; }

        /// <summary>
        /// Gets page number.
        /// </summary>
        /// <value>
        /// The page number.
        /// </value>
        public int PageNumber { get; private set; }
    }
}
