using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that specifies whether pixels are offset so pixel
    /// drawing routine can function faster during rasterization of the
    /// previewed document.
    /// </summary>
    public sealed class EmfPlusSetPixelOffsetMode : EmfPlusPropertyRecordType
    {
        /// <summary>
        /// The mode is held in the header.
        /// </summary>
        public EmfPlusSetPixelOffsetMode(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets or sets value of the <see cref="EmfPlusPixelOffsetMode"/>.
        /// </summary>
        public EmfPlusPixelOffsetMode PixelOffsetMode
        {
            get
            {
                // Shares storage with the other single-value property records.
                return (EmfPlusPixelOffsetMode)this.dmmw();
            }
            set
            {
                // Only enum values 0 to 255 survive the byte cast.
                this.dmmx((byte)value);
            }
        }
    }
}
