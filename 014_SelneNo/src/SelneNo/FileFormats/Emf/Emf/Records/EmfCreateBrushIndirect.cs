/*
 * Holds the object index and logical brush read from a brush-creation record.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Objects;

    /// <summary>
    /// EMF EMR_CREATEBRUSHINDIRECT record type
    /// </summary>
    [EmfRecordSignature("EMR_CREATEBRUSHINDIRECT")]
    public sealed class EmfCreateBrushIndirect : EmfObjectCreationRecordType
    {
        /// <summary>
        /// Object-table index the brush is stored under, the number later records use to refer to
        /// it.
        /// </summary>
        private int ihBrush;
        private EmfLogBrushEx logBrush;

        public int IhBrush
        {
            get => this.ihBrush;

            set => this.ihBrush = value;
        }

        public EmfLogBrushEx LogBrush
        {
            get => this.logBrush;

            set => this.logBrush = value;
        }
    }
}
