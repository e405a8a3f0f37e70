using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.Internal.Bunch.Bytes;
using SelneNo.System.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents an EMF+ Set Clip Region record. This record performs the same function as the EMF records EMR_SETICMMODE and EMR_SELECTCLIPRGN.
    /// </summary>
    public sealed class EmfPlusSetClipRegion : EmfPlusClippingRecordType
    {
        #region Properties

        /// <summary>
        /// Gets or sets the clipping operation to use to combine the clipping region with a current clip region.
        /// </summary>
        public EmfPlusCombineMode CombineMode
        {
            // The mode is kept in Flags, as in the other clipping records. Neither cast checks the
            // range or rejects values outside the enumeration.
            get => (EmfPlusCombineMode)GetCombineMode();
            set => SetCombineMode((byte)value);
        }

        /// <summary>
        /// Gets or sets the object data of the Region to use as the clipping region. The clipping region is in world units.
        /// </summary>
        public byte ObjectId
        {
            // This is a one-byte identifier of the region object, not the region data.
            get => GetObjectId();
            set => SetObjectId(value);
        }

        #endregion
    }
}
