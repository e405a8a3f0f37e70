namespace SelneNo.Watermark.Options
{
    /// <summary>
    /// Options of Telea watermark method
    /// </summary>
    public class TeleaWatermarkOptions : WatermarkOptions
    {
        /// <summary>
        /// Defaults to one pixel of border. Neither constructor changes it, so it stays at one
        /// until the setter is used.
        /// </summary>
        private int halfPatchSize = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="TeleaWatermarkOptions"/> class.
        /// </summary>
        /// <param name="mask">Mask of watermark. Positions at mask is different.</param>
        public TeleaWatermarkOptions(Point[] mask)
        {
            // Mode starts at the enum's default value. Only internal code can change it
            // afterwards.
            SetMode(default(WatermarkLayer));
            // Only the point mask is set, so GraphicsPathMask stays null.
            Mask = mask;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TeleaWatermarkOptions"/> class.
        /// </summary>
        /// <param name="mask">Mask of watermark. Positions at mask is different.</param>
        public TeleaWatermarkOptions(GraphicsPath mask)
        {
            SetMode(default(WatermarkLayer));
            // Only the path mask is set, so Mask keeps its empty-list default.
            GraphicsPathMask = mask;
        }

        /// <summary>
        /// Gets or sets the size of the half patch. This means the additional pixels around the portion to be restored (the "brush width") to avoid a noticeable restoration region.
        /// </summary>
        /// <value>
        /// The size of the half patch.
        /// </value>
        public int HalfPatchSize
        {
            get
            {
                return this.halfPatchSize;
            }

            set
            {
                // No range check is made, so zero or negative values are stored as given.
                this.halfPatchSize = value;
            }
        }
    }
}
