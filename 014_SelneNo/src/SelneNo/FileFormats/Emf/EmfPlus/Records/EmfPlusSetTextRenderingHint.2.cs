using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that sets the text rendering mode.
    /// </summary>
    public sealed class EmfPlusSetTextRenderingHint : EmfPlusPropertyRecordType
    {
        /// <summary>
        /// The hint is held in the header.
        /// </summary>
        public EmfPlusSetTextRenderingHint(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets or sets value of the text rendering mode
        /// in this record.
        /// </summary>
        public EmfPlusTextRenderingHint TextRenderingHint
        {
            get
            {
                // The value is stored in one byte.
                return (EmfPlusTextRenderingHint)this.dmmw();
            }
            set
            {
                // Values above 255 are truncated when stored.
                this.dmmx((byte)value);
            }
        }
    }
}
