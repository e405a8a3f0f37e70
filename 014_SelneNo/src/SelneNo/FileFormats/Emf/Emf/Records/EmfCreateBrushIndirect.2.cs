/*
 * Object creation record that pairs a brush index with an EmfLogBrushEx. The parameterless
 * constructor fixes the type to EMR_CREATEBRUSHINDIRECT for building a new record; the other
 * constructor passes an existing EmfRecord to the base.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfCreateBrushIndirect : EmfObjectCreationRecordType
    {
        private int brushIndex;
        private EmfLogBrushEx logBrush;

        public EmfCreateBrushIndirect(EmfRecord source) : base(source)
        {
        }

        public EmfCreateBrushIndirect() : base(EmfRecordType.EMR_CREATEBRUSHINDIRECT)
        {
        }

        public int IhBrush
        {
            get
            {
                return this.brushIndex;
            }
            set
            {
                this.brushIndex = value;
            }
        }

        public EmfLogBrushEx LogBrush
        {
            get
            {
                return this.logBrush;
            }
            set
            {
                this.logBrush = value;
            }
        }
    }
}
