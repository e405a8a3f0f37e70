using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that sets the current clipping region to the clipping
    /// region specified in the record static buffer.
    /// </summary>
    public sealed class EmfPlusSetClipPath : EmfPlusClippingRecordType
    {
        /// <summary>
        /// The path itself is referenced through ObjectId rather than stored in this record.
        /// </summary>
        public EmfPlusSetClipPath(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets or sets value of the <see cref="EmfPlusCombineMode"/>
        /// logical-clip-region combine mode.
        /// </summary>
        public EmfPlusCombineMode Cm
        {
            get
            {
                // The combine mode is kept inside the record header; this class holds no separate
                // field for it.
                return (EmfPlusCombineMode)this.GetCombineMode();
            }
            set
            {
                // Narrowed to a byte, so enum values above 255 are truncated.
                this.SetCombineMode((byte)value);
            }
        }

        /// <summary>
        /// Gets or sets value of the object identifier.
        /// </summary>
        public byte ObjectId
        {
            get
            {
                // The identifier of a path object defined earlier by an object record.
                return this.dmnb();
            }
            set
            {
                this.dmnd(value);
            }
        }
    }
}
