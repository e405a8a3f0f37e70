using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that updates the current clipping region by
    /// combining it with the region in the record static buffer.
    /// </summary>
    public sealed class EmfPlusSetClipRegion : EmfPlusClippingRecordType
    {
        /// <summary>
        /// The region is referenced by id rather than carried in this record.
        /// </summary>
        public EmfPlusSetClipRegion(EmfPlusRecord source)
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
                // Uses the same combine-mode storage as the path and rectangle clip records.
                return (EmfPlusCombineMode)this.GetCombineMode();
            }
            set
            {
                // Values above 255 lose their high bits when narrowed to a byte.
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
                // Refers to a region object defined earlier by an object record.
                return this.dmnb();
            }
            set
            {
                this.dmnd(value);
            }
        }
    }
}
