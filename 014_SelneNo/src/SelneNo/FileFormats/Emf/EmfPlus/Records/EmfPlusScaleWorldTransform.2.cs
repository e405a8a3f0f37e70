using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that changes the scale factors in the
    /// world-to-page transformation matrix of the playback device by going
    /// through a series of operations.
    /// </summary>
    public sealed class EmfPlusScaleWorldTransform : EmfPlusTerminalServerRecordType
    {
        /// <summary>
        /// Both factors default to 0 rather than 1, so an unset record would collapse the axes.
        /// </summary>
        private float sx;
        private float sy;

        /// <summary>
        /// The scale factors are filled in after construction.
        /// </summary>
        public EmfPlusScaleWorldTransform(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets a value indicating whether the specified matrix
        /// postmultiplies the existing world-to-page transformation matrix
        /// </summary>
        public bool PostMultipliedMatrix
        {
            get
            {
                // Flag position 13 decides the multiplication order, as in the other transform
                // records.
                return this.dmna(13);
            }
        }

        /// <summary>
        /// Gets or sets value of the factor by which to scale the x-axis of the
        /// world-to-previewed-document-page transform.
        /// </summary>
        public float Sx
        {
            get
            {
                return this.sx;
            }
            set
            {
                this.sx = value;
            }
        }

        /// <summary>
        /// Gets or sets value of the factor by which to scale the y-axis of the
        /// world-to-previewed-document-page transform.
        /// </summary>
        public float Sy
        {
            get
            {
                return this.sy;
            }
            set
            {
                this.sy = value;
            }
        }
    }
}
