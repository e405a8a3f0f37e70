namespace GalnoRas.Comparison.Result
{
    /// <summary>
    /// Represents class for storing Width, Height and Page Number
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PageInfo
    {
        /// <summary>
        /// Initializes a new instance of the PageInfo class.
        /// </summary>
        /// <param name="pageNumber">Page Number</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        public PageInfo(int pageNumber, int width, int height)
        {
            // Values are stored as given, with no range check, so zero or negative sizes and page
            // numbers are kept.
            PageNumber = pageNumber;
            Width = width;
            Height = height;
        }
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the page number.
        /// </summary>
        /// <value>
        /// The page number.
        /// </value>
        public int PageNumber { get; set; }
    }
}
