using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that multiplies the world-to-page transformation
    /// matrix of the playback device by a specified matrix.
    /// </summary>
    public sealed class EmfPlusMultiplyWorldTransform : EmfPlusTerminalServerRecordType
    {
        /// <summary>
        /// Held as given; no copy is made and null is not rejected, so a caller that mutates the
        /// matrix afterwards changes this record.
        /// </summary>
        private Matrix matrixData;

        /// <summary>
        /// All header state comes from the source record; the matrix starts null until it is
        /// assigned.
        /// </summary>
        public EmfPlusMultiplyWorldTransform(EmfPlusRecord source)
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
                // Read-only, because this class exposes no setter for the order flag.
                return this.dmna(13);
            }
        }

        /// <summary>
        /// Gets or sets value of the transformation matrix.
        /// </summary>
        public Matrix MatrixData
        {
            get
            {
                return this.matrixData;
            }
            set
            {
                this.matrixData = value;
            }
        }
    }
}
