using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that sets the transform matrix of the playback
    /// device to the identity matrix and then sets the world-to-previewed
    /// document-page transform for the playback device by going through a
    /// series of operations.
    /// </summary>
    public sealed class EmfPlusSetPageTransform : EmfPlusTerminalServerRecordType
    {
        /// <summary>
        /// Defaults to 0. The same factor applies to both axes.
        /// </summary>
        private float pageScale;

        public EmfPlusSetPageTransform(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets a value of the <see cref="EmfPlusUnitType"/> for this
        /// transformation.
        /// </summary>
        public EmfPlusUnitType PageUnit
        {
            get
            {
                // Read-only here, because the unit comes from the source header and cannot be
                // changed through this class.
                return (EmfPlusUnitType)this.dmmw();
            }
        }

        /// <summary>
        /// Gets or sets value of the scale factor for the previewed document,
        /// which is applied to both the x and y axes.
        /// </summary>
        public float PageScale
        {
            get
            {
                return this.pageScale;
            }
            set
            {
                this.pageScale = value;
            }
        }
    }
}
