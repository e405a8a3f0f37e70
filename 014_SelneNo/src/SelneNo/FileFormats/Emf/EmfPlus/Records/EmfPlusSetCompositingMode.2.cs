using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that sets the compositing mode to use when
    /// rendering graphics output on the previewed document.
    /// </summary>
    public sealed class EmfPlusSetCompositingMode : EmfPlusPropertyRecordType
    {
        /// <summary>
        /// The mode lives in the header rather than in a field.
        /// </summary>
        public EmfPlusSetCompositingMode(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets or sets value of the <see cref="EmfPlusCompositingMode"/> for
        /// this record.
        /// </summary>
        public EmfPlusCompositingMode CompositingMode
        {
            get
            {
                // Shares its header storage with the other single-value property records.
                return (EmfPlusCompositingMode)this.dmmw();
            }

            set
            {
                // Narrowed to a byte, so only enum values 0 to 255 round-trip.
                this.dmmx((byte)value);
            }
        }
    }
}
