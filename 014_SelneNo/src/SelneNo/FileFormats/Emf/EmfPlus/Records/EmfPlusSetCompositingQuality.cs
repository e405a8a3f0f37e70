using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.Internal.Bunch.Bytes;
using SelneNo.System.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents an EMF+ Set Compositing Quality record.
    /// </summary>
    public sealed class EmfPlusSetCompositingQuality : EmfPlusPropertyRecordType
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value of enumeration that specifies the desired quality level for compositing.
        /// </summary>
        public EmfPlusCompositingQuality CompositingQuality
        {
            // The quality lives in Flags. An out-of-range stored value reads back as an undefined
            // enumeration value, not as an exception.
            get => (EmfPlusCompositingQuality)GetFlagsValue();
            set => SetFlagsValue((byte)value);
        }

        #endregion
    }
}
