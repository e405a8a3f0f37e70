using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that translates the world-to-page transformation
    /// matrix of the playback device by going through a series of operations.
    /// </summary>
    public sealed class EmfPlusTranslateWorldTransform : EmfPlusTerminalServerRecordType
    {
        /// <summary>
        /// Both offsets default to 0, so an unset record causes no translation.
        /// </summary>
        private float dx;
        private float dy;

        /// <summary>
        /// The offsets are assigned after construction.
        /// </summary>
        public EmfPlusTranslateWorldTransform(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets a value indicating whether the specified matrix
        /// postmultiplies the existing world-to-page transformation matrix.
        /// </summary>
        public bool PostMultipliedMatrix
        {
            get
            {
                // Flag position 13 chooses the multiplication order, as in the scale and rotate
                // records.
                return this.dmna(13);
            }
        }

        /// <summary>
        /// Gets or sets value of the factor by which to translate the x-axis
        /// of the world-to-previewed-document-page transformation.
        /// </summary>
        public float Dx
        {
            get
            {
                return this.dx;
            }
            set
            {
                this.dx = value;
            }
        }

        /// <summary>
        /// Gets or sets value of the factor by which to translate the y-axis
        /// of the world-to-previewed-document-page transformation
        /// </summary>
        public float Dy
        {
            get
            {
                return this.dy;
            }
            set
            {
                this.dy = value;
            }
        }
    }
}
