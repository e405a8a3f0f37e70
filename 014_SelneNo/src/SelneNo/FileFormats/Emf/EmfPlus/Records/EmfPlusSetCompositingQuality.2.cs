using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that specifies the rendering quality when
    /// compositing colors when rasterizing the previewed document.
    /// </summary>
    public sealed class EmfPlusSetCompositingQuality : EmfPlusPropertyRecordType
    {
        /// <summary>
        /// The quality value lives in the header.
        /// </summary>
        public EmfPlusSetCompositingQuality(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets or sets value of the <see cref="EmfPlusCompositingQuality"/> of
        /// graphics output on the previewed document.
        /// </summary>
        public EmfPlusCompositingQuality CompositingQuality
        {
            get
            {
                // Uses the same storage as the compositing mode and interpolation mode records.
                return (EmfPlusCompositingQuality)this.dmmw();
            }
            set
            {
                // Values that do not fit in a byte are truncated when stored.
                this.dmmx((byte)value);
            }
        }
    }
}
