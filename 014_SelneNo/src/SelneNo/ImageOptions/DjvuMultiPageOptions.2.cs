namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Represents options of multipage image handling for DjVu format.
    /// </summary>
    [Configuration(FormatKind.MultiPage)]
    public class DjvuMultiPageOptions : MultiPageOptions
    {
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        [DefaultConstructor]
        public DjvuMultiPageOptions() : base()
        { }
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="pages">Array of pages' indexes to export.</param>
        public DjvuMultiPageOptions(int[] pages) : base(pages)
        { }
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="pages">Array of pages' indexes to export.</param>
        /// <param name="exportArea">Rectangle within the page to export. If set to Empty will export whole page.</param>
        public DjvuMultiPageOptions(int[] pages, Rectangle exportArea) : base(pages, exportArea)
        { }
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="range">Range of pages to export.</param>
        public DjvuMultiPageOptions(IntRange range) : base(range)
        { }
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="range">Range of pages to export.</param>
        /// <param name="exportArea">Rectangle within the page to export. If set to Empty will export whole page.</param>
        public DjvuMultiPageOptions(IntRange range, Rectangle exportArea) : base(range, exportArea)
        { }
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="ranges">Ranges of page to export.</param>
        public DjvuMultiPageOptions(IntRange[] ranges) : base(ranges)
        { }
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="ranges">Ranges of page to export.</param>
        /// <param name="exportArea">Rectangle within the page to export. If set to Empty will export whole page.</param>
        public DjvuMultiPageOptions(IntRange[] ranges, Rectangle exportArea) : base(ranges, exportArea)
        { }
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="page">Index of the page to export.</param>
        public DjvuMultiPageOptions(int page) : base(page)
        { }
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="page">Index of the page to export.</param>
        /// <param name="exportArea">Rectangle within the page to export. If set to Empty will export whole page.</param>
        public DjvuMultiPageOptions(int page, Rectangle exportArea) : base(page, exportArea)
        { }

        /// <summary>
        /// Checks mode to be applied
        /// </summary>
        /// <param name="mode">Mode for checking</param>
        protected override void CheckModeAvailability(MultiPageMode mode)
        {
        }
    }
}
