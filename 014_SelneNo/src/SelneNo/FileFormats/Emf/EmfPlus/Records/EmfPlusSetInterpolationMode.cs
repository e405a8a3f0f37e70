using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.Internal.Bunch.Bytes;
using SelneNo.System.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents an EMF+ Set Interpolation Mode record.
    /// </summary>
    public sealed class EmfPlusSetInterpolationMode : EmfPlusPropertyRecordType
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value of the EmfPlusInterpolationMode enumeration that specifies the quality level to use during image rendering.
        /// </summary>
        public EmfPlusInterpolationMode InterpolationMode
        {
            // The mode is held in Flags and truncated to a byte on set. Reading it never validates
            // against the defined interpolation modes.
            get => (EmfPlusInterpolationMode)GetFlagsValue();
            set => SetFlagsValue((byte)value);
        }

        #endregion
    }
}
