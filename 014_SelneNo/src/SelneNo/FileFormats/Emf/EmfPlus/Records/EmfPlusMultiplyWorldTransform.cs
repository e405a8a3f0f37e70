using SelneNo.Coders;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// This record applies a multiply transform to the world transformation matrix.
    /// </summary>
    public sealed class EmfPlusMultiplyWorldTransform : EmfPlusTerminalServerRecordType
    {
        /// <summary>
        /// Gets a value indicating whether [post multiplied matrix].
        /// </summary>
        public bool PostMultipliedMatrix => TestFlag(13);

        /// <summary>
        /// When PostMultipliedMatrix (flag bit 13) is set this matrix is applied after the current
        /// world transform, otherwise before it.
        /// </summary>
        private Matrix matrix;

        /// <summary>
        /// Gets or sets the matrix data.
        /// </summary>
        /// <value>
        /// The matrix data.
        /// </value>
        public Matrix MatrixData { get => this.matrix; set => this.matrix = value; }
    }
}
