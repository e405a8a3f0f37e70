namespace SelneNo.ImageFilters.FilterOptions
{
    /// <summary>
    /// Contains options for CLAHE filter.
    /// </summary>
    public class ClaheFilterOptions : FilterOptionsBase
    {
        /// <summary>
        /// Fields are readonly and set only in the constructor, so the options stay fixed once
        /// created.
        /// </summary>
        private readonly bool isGrayscale;
        /// <summary>
        /// The default grid is 8 by 8, giving 64 tiles in all.
        /// </summary>
        private readonly int tilesNumberHorizontal;
        private readonly int tilesNumberVertical;
        private readonly double clipLimit;

        /// <summary>
        /// Create new options instance.
        /// </summary>
        /// <param name="isGrayscale">Work with grayscale channel only.</param>
        /// <param name="tilesNumberHorizontal">Number of horizontal tiles.</param>
        /// <param name="tilesNumberVertical">Number of vertical tiles.</param>
        /// <param name="clipLimit">Contrast clip limit.</param>
        public ClaheFilterOptions(bool isGrayscale = false, int tilesNumberHorizontal = 8, int tilesNumberVertical = 8, double clipLimit = 4)
        {
            // Tile counts and the clip limit are stored without validation, so zero or negative
            // counts pass through unchanged.
            this.isGrayscale = isGrayscale;
            this.tilesNumberHorizontal = tilesNumberHorizontal;
            this.tilesNumberVertical = tilesNumberVertical;
            this.clipLimit = clipLimit;
        }

        /// <summary>
        /// Gets a value indicating whether grayscale channel only used for processing.
        /// </summary>
        public bool IsGrayscale => this.isGrayscale;

        /// <summary>
        /// Gets number of horizontal tiles.
        /// </summary>
        public int TilesNumberHorizontal => this.tilesNumberHorizontal;

        /// <summary>
        /// Gets number of vertical tiles.
        /// </summary>
        public int TilesNumberVertical => this.tilesNumberVertical;

        /// <summary>
        /// Gets clip limit.
        /// </summary>
        public double ClipLimit => this.clipLimit;
    }
}
