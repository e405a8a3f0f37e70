using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that specifies the algorithm that is used when
    /// images are scaled or rotated.
    /// </summary>
    public sealed class EmfPlusSetInterpolationMode : EmfPlusPropertyRecordType
    {
        /// <summary>
        /// The algorithm is held in the header rather than in a field.
        /// </summary>
        public EmfPlusSetInterpolationMode(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets or sets value of the <see cref="EmfPlusInterpolationMode"/>
        /// that is used when images on the previewed document are scaled or
        /// rotated.
        /// </summary>
        public EmfPlusInterpolationMode InterpolationMode
        {
            get
            {
                // The value is stored in one byte of the header.
                return (EmfPlusInterpolationMode)this.dmmw();
            }
            set
            {
                // Narrowed to a byte, so larger enum values do not survive a round trip.
                this.dmmx((byte)value);
            }
        }
    }
}
