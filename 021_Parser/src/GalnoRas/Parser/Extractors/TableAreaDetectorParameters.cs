namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Parameters for <see cref="TableAreaDetector.DetectLayouts"/>.
    /// </summary>
    public sealed class TableAreaDetectorParameters
    {
        #region Properties

        /// <summary>
        /// Gets or sets the minimum row count.
        /// </summary>
        /// <value>
        /// The minimum row count.
        /// </value>
        public int? MinRowCount { get; set; }

        /// <summary>
        /// Gets or sets the minimum column count.
        /// </summary>
        /// <value>
        /// The minimum column count.
        /// </value>
        public int? MinColumnCount { get; set; }

        /// <summary>
        /// Gets a value indicating whether table has merged cells.
        /// </summary>
        /// <value>
        ///   <c>true</c> if has merged cells; otherwise, <c>false</c>.
        /// </value>
        public bool? HasMergedCells { get; set; }

        /// <summary>
        /// Gets or sets the minimum vertical space between rows.
        /// </summary>
        /// <value>
        /// The minimum vertical space between rows.
        /// </value>
        public int? MinVerticalSpace { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="Rectangle"/> area of page to analyze.
        /// </summary>
        /// <value>
        /// The <see cref="Rectangle"/> area of page to analyze.
        /// </value>
        public Rectangle Rectangle { get; set; }

        #endregion
    }
}
