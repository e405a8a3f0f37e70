namespace SelneNo.Masking.Options
{
    /// <summary>
    /// Provides options for Graph Cut separation algorithm.
    /// </summary>
    public class GraphCutMaskingOptions : MaskingOptions
    {
        /// <summary>
        /// Defaults to 0.
        /// </summary>
        private int featheringRadius;

        /// <summary>
        /// Gets or sets the feathering radius.
        /// </summary>
        /// <value>
        /// The feathering radius.
        /// </value>
        public int FeatheringRadius
        {
            get { return this.featheringRadius; }
            set { this.featheringRadius = value; }
        }
    }
}
