namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that sets the current clipping region to the
    /// rectangle specified in the record.
    /// </summary>
    public sealed class EmfPlusSetClipRect : EmfPlusClippingRecordType
    {
        /// <summary>
        /// A struct copy. It is empty until assigned.
        /// </summary>
        private RectangleF clipRect;

        /// <summary>
        /// The rectangle and the combine mode both start from whatever the source record gives.
        /// </summary>
        public EmfPlusSetClipRect(EmfPlusRecord source)
            : base(source)
        {
        }


        /// <summary>
        /// Gets or sets value of the <see cref="SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusCombineMode"/>
        /// logical-clip-region combine mode.
        /// </summary>
        public SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusCombineMode Cm
        {
            get
            {
                // Reads the combine mode from the header, as the path and region clip records do.
                return (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusCombineMode)this.GetCombineMode();
            }
            set
            {
                // The byte cast limits the stored mode to values 0 to 255.
                this.SetCombineMode((byte)value);
            }
        }

        /// <summary>
        /// Gets or sets value of the new clipping region.
        /// </summary>
        public RectangleF ClipRect
        {
            get
            {
                return this.clipRect;
            }
            set
            {
                this.clipRect = value;
            }
        }
    }
}
