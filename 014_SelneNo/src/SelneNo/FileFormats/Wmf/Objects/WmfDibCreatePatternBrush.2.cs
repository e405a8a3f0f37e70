using SelneNo.FileFormats.Wmf.Consts;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfDibCreatePatternBrush  object.
    /// </summary>
    public class WmfDibCreatePatternBrush : WmfGraphicObject
    {
        /// <summary>
        /// Style brush field
        /// </summary>
        private WmfBrushStyle style;

        /// <summary>
        /// Color usage field
        /// </summary>
        private WmfColorUsageEnum colorUsage;

        /// <summary>
        /// Source bitmap field
        /// </summary>
        private WmfDeviceIndependentBitmap sourceBitmap;

        /// <summary>
        ///Initializes a new instance of the <see cref="WmfDibCreatePatternBrush"/> class.
        /// </summary>
        public WmfDibCreatePatternBrush()
        {
        }

        /// <summary>
        /// Gets or sets style brush
        /// </summary>
        /// <value>Style brush</value>
        public WmfBrushStyle Style
        {
            // The style is stored apart from the bitmap and is not checked against whether a
            // source bitmap is present.
            get { return this.style; }
            set { this.style = value; }
        }

        /// <summary>
        /// Gets or sets color usage
        /// </summary>
        /// <value>Color usage</value>
        public WmfColorUsageEnum ColorUsage
        {
            // Stored without validation; it is not checked against the header or the color data of
            // the source bitmap.
            get { return this.colorUsage; }
            set { this.colorUsage = value; }
        }

        /// <summary>
        /// Gets or sets source bitmap
        /// </summary>
        /// <value>Source bitmap</value>
        public WmfDeviceIndependentBitmap SourceBitmap
        {
            // Starts as null and may stay null; the brush keeps a reference to the bitmap, not a
            // copy.
            get { return this.sourceBitmap; }
            set { this.sourceBitmap = value; }
        }
    }
}
