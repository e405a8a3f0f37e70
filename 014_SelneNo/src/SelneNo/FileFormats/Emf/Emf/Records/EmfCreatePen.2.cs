/*
 * Object creation record that pairs a pen index with an EmfLogPen. It can be made new, with its
 * type fixed to EMR_CREATEPEN, or from an existing EmfRecord. EmfExtCreatePen is the variant that
 * adds a bitmap.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfCreatePen : EmfObjectCreationRecordType
    {
        private int penIndex;
        private EmfLogPen logPen;

        public EmfCreatePen(EmfRecord source) : base(source)
        {
        }

        public EmfCreatePen() : base(EmfRecordType.EMR_CREATEPEN)
        {
        }

        public int IhPen
        {
            get
            {
                return this.penIndex;
            }
            set
            {
                this.penIndex = value;
            }
        }

        public EmfLogPen LogPen
        {
            get
            {
                return this.logPen;
            }
            set
            {
                this.logPen = value;
            }
        }
    }
}
