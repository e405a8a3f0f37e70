/*
 * Holds the object index and logical font from a font-creation record.
 */
using SelneNo.FileFormats.Emf.Emf.Objects;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The EMR_EXTCREATEFONTINDIRECTW record type
    /// Defines a logical font.
    /// </summary>
    [EmfRecordSignature("EMR_EXTCREATEFONTINDIRECTW")]
    public sealed class EmfExtCreateFontIndirectW : EmfObjectCreationRecordType
    {
        /// <summary>
        /// Object-table index the font is stored under, which later records use to refer to it.
        /// </summary>
        private int ihFonts;
        private EmfLogFont elw;

        public int IhFonts
        {
            get => this.ihFonts;
            set => this.ihFonts = value;
        }

        public EmfLogFont Elw
        {
            get => this.elw;
            set => this.elw = value;
        }
    }
}
