using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.Internal.Bunch.Bytes;
using SelneNo.System.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents an EMF+ Set Text Rendering Hint record. This record performs the same function as the EMF records EMR_SETTEXTALIGN, EMR_EXTCREATEFONTINDIRECTW, and EMR_EXTTEXTOUTW.
    /// </summary>
    public sealed class EmfPlusSetTextRenderingHint : EmfPlusPropertyRecordType
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value of the EmfPlusTextRenderingHint enumeration that specifies whether and how to use hinting and antialiasing when text is rendered.
        /// </summary>
        public EmfPlusTextRenderingHint TextRenderingHint
        {
            // The hint occupies Flags. Setting truncates it to a byte, and getting does no range
            // check, so an unknown hint from a file is returned as is.
            get => (EmfPlusTextRenderingHint)GetFlagsValue();
            set => SetFlagsValue((byte)value);
        }

        #endregion
    }
}
