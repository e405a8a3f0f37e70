using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.Internal.Bunch.Bytes;
using SelneNo.System.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents an EMF+ Set Pixel Offset Mode record.
    /// </summary>
    public sealed class EmfPlusSetPixelOffsetMode : EmfPlusPropertyRecordType
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value of the EmfPlusPixelOffsetMode enumeration that specifies how pixels are mapped relative to the rendering origin.
        /// </summary>
        public EmfPlusPixelOffsetMode PixelOffsetMode
        {
            // The mode is kept in Flags, with a byte cast on set and an unchecked enum cast on
            // get. File values outside the enumeration pass through.
            get => (EmfPlusPixelOffsetMode)GetFlagsValue();
            set => SetFlagsValue((byte)value);
        }

        #endregion
    }
}
