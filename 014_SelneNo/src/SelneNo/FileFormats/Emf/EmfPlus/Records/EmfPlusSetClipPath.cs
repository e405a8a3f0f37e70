using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.Internal.Bunch.Bytes;
using SelneNo.System.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents an EMF+ Set Clip Path record. This record performs the same function as the EMF record EMR_SELECTCLIPPATH.
    /// </summary>
    public sealed class EmfPlusSetClipPath : EmfPlusClippingRecordType
    {
        #region Properties

        /// <summary>
        /// Gets or sets the clipping operation to use to combine the clipping path with a current clip region. The clipping operations are defined by the EmfPlusCombineMode enumeration.
        /// </summary>
        public EmfPlusCombineMode CombineMode
        {
            // The combine mode is kept in the record's Flags. The cast does not check it, so an
            // unlisted value from a file becomes an undefined enum value rather than an error.
            get => (EmfPlusCombineMode)GetCombineMode();
            set => SetCombineMode((byte)value);
        }

        /// <summary>
        /// Gets or sets the object data of the GraphicsPath to use as the clipping path. The clipping path is in world units.
        /// </summary>
        public byte ObjectId
        {
            // This is a one-byte identifier of the path object, not the path data itself.
            get => GetObjectId();
            set => SetObjectId(value);
        }

        #endregion
    }
}
