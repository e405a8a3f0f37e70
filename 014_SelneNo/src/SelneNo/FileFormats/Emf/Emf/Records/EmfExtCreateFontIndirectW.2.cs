/*
 * Object creation record that pairs a font index, IhFonts, with an EmfLogFont held in Elw. The
 * parameterless constructor fixes the type to EMR_EXTCREATEFONTINDIRECTW for a new record; the
 * other constructor passes an existing EmfRecord to the base.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfExtCreateFontIndirectW : EmfObjectCreationRecordType
    {
        private int fontIndex;
        private EmfLogFont logFont;

        public EmfExtCreateFontIndirectW(EmfRecord source) : base(source)
        {
        }

        public EmfExtCreateFontIndirectW() : base(EmfRecordType.EMR_EXTCREATEFONTINDIRECTW)
        {
        }

        public int IhFonts
        {
            get
            {
                return this.fontIndex;
            }
            set
            {
                this.fontIndex = value;
            }
        }

        public EmfLogFont Elw
        {
            get
            {
                return this.logFont;
            }
            set
            {
                this.logFont = value;
            }
        }
    }
}
