namespace SelneNo.ImageFilters.FilterOptions
{
    /// <summary>
    /// Options for the Auto White Balance filter.
    /// </summary>
    /// <example>
    /// <code>AutoWhiteBalanceFilterOptions.cs</code>
    /// </example>
    public class AutoWhiteBalanceFilterOptions : FilterOptionsBase
    {
        /// <summary>
        /// Fields are readonly and set only by the constructor, so the options stay fixed after
        /// creation.
        /// </summary>
        private readonly int targetHighPercentile;
        private readonly int targetValue;
        private readonly float maxScale;
        /// <summary>
        /// Both percentiles are whole numbers, so they move in steps of one percent. The defaults
        /// are 3 and 97.
        /// </summary>
        private readonly int lowPercentile;
        private readonly int protectedDarkOffset;

        /// <summary>
        /// Create new options instance.
        /// </summary>
        /// <param name="lowPercentile">The lower percentile, 0-100.</param>
        /// <param name="targetHighPercentile">The target high percentile, 0-100.</param>
        /// <param name="targetValue">The target value, 0-255.</param>
        /// <param name="maxScale">Prevents hard clipping when undertinting.</param>
        /// <param name="protectedDarkOffset">Offset above low percentile to protect dark values.</param>
        public AutoWhiteBalanceFilterOptions(int lowPercentile = 3, int targetHighPercentile = 97, int targetValue = 255, float maxScale = 1.4f, int protectedDarkOffset = 10)
        {
            // Arguments are kept unchanged, with no range checks. Keeping within the 0-100 and
            // 0-255 limits in the parameter docs rests with the caller.
            this.lowPercentile = lowPercentile;
            this.targetHighPercentile = targetHighPercentile;
            this.targetValue = targetValue;
            this.maxScale = maxScale;
            this.protectedDarkOffset = protectedDarkOffset;
        }

        /// <summary>
        /// Gets the target high percentile.
        /// </summary>
        public int TargetHighPercentile => this.targetHighPercentile;

        /// <summary>
        /// Gets the target value.
        /// </summary>
        public int TargetValue => this.targetValue;

        /// <summary>
        /// Gets the maximum scale factor.
        /// </summary>
        public float MaxScale => this.maxScale;

        /// <summary>
        /// Gets the low percentile.
        /// </summary>
        public int LowPercentile => this.lowPercentile;

        /// <summary>
        /// Gets the protected dark offset.
        /// </summary>
        public int ProtectedDarkOffset => this.protectedDarkOffset;
    }
}
