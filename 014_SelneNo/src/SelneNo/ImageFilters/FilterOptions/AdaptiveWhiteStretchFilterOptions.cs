namespace SelneNo.ImageFilters.FilterOptions
{
    /// <summary>
    /// Options for the Adaptive White Stretch filter.
    /// Per-channel percentile clip enhances color differences in dense areas.
    /// </summary>
    /// <example>
    /// <code>AdaptiveWhiteStretchFilterOptions.cs</code>
    /// </example>
    public class AdaptiveWhiteStretchFilterOptions : FilterOptionsBase
    {
        /// <summary>
        /// All five fields are readonly and are set only in the constructor, so the options cannot
        /// change once a filter holds them.
        /// </summary>
        private readonly bool isGrayscale;
        /// <summary>
        /// Both percentiles are whole numbers, so the clip points move in steps of one percent.
        /// </summary>
        private readonly int lowPercentile;
        private readonly int highPercentile;
        private readonly int targetWhite;
        private readonly float maxScale;

        /// <summary>
        /// Create new options instance.
        /// </summary>
        /// <param name="isGrayscale">Work with grayscale channel only.</param>
        /// <param name="lowPercentile">Lower percentile clip per channel, 0–100.</param>
        /// <param name="highPercentile">Upper percentile clip per channel, 0–100.</param>
        /// <param name="targetWhite">Target white value after stretch, 0–255.</param>
        /// <param name="maxScale">Maximum scale factor applied; prevents noise amplification.</param>
        public AdaptiveWhiteStretchFilterOptions(bool isGrayscale = false, int lowPercentile = 10, int highPercentile = 90, int targetWhite = 240, float maxScale = 1.7f)
        {
            // Values are stored exactly as passed. The ranges in the parameter docs, and
            // lowPercentile being below highPercentile, are not checked or clamped here.
            this.isGrayscale = isGrayscale;
            this.lowPercentile = lowPercentile;
            this.highPercentile = highPercentile;
            this.targetWhite = targetWhite;
            this.maxScale = maxScale;
        }

        /// <summary>
        /// Gets a value indicating whether to work with grayscale channel.
        /// </summary>
        public bool IsGrayscale => this.isGrayscale;

        /// <summary>
        /// Gets the lower percentile clip value per channel.
        /// </summary>
        public int LowPercentile => this.lowPercentile;

        /// <summary>
        /// Gets the upper percentile clip value per channel.
        /// </summary>
        public int HighPercentile => this.highPercentile;

        /// <summary>
        /// Gets the target white value after stretch.
        /// </summary>
        public int TargetWhite => this.targetWhite;

        /// <summary>
        /// Gets the maximum scale factor.
        /// </summary>
        public float MaxScale => this.maxScale;
    }
}
