using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that sets the world transform of the previewed document.
    /// </summary>
    public sealed class EmfPlusSetWorldTransform : EmfPlusTerminalServerRecordType
    {
        /// <summary>
        /// Replaces the world transform rather than combining with it, so this record has no order
        /// flag.
        /// </summary>
        private Matrix matrixData;

        /// <summary>
        /// The matrix stays null until it is assigned.
        /// </summary>
        public EmfPlusSetWorldTransform(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets or sets value of the matrix.
        /// </summary>
        public Matrix MatrixData
        {
            get
            {
                return this.matrixData;
            }
            set
            {
                // Stored by reference, without a copy.
                this.matrixData = value;
            }
        }
    }
}
