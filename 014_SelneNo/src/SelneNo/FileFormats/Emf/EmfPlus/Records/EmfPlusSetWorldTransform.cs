using SelneNo.Internal.Bunch.Bytes;
using SelneNo.System.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents an EMF+ Set World Transform record. This record performs the same function as the EMF record EMR_SETWORLDTRANSFORM.
    /// </summary>
    public sealed class EmfPlusSetWorldTransform : EmfPlusTerminalServerRecordType
    {
        #region Fields

        /// <summary>
        /// The matrix is stored and returned as given. The property does no check and no
        /// combination with any other transform.
        /// </summary>
        private Matrix mMatrix;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the world transformation.
        /// </summary>
        public Matrix MatrixData
        {
            get => mMatrix;
            set => mMatrix = value;
        }

        #endregion
    }
}
