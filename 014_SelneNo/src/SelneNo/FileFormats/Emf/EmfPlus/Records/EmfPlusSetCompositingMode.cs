using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.Internal.Bunch.Bytes;
using SelneNo.System.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents an EMF+ Set Compositing Mode record.
    /// </summary>
    public sealed class EmfPlusSetCompositingMode : EmfPlusPropertyRecordType
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value of the enumeration that specifies whether colors are overwritten or combined.
        /// </summary>
        public EmfPlusCompositingMode CompositingMode
        {
            // The mode is stored in the record's Flags, not in a separate field. The cast back to
            // the enumeration accepts any stored value unchecked.
            get => (EmfPlusCompositingMode)GetFlagsValue();
            set => SetFlagsValue((byte)value);
        }

        #endregion
    }
}
