/*
 * Holds an EMF move-to record with one point, named Offset here. It derives directly from
 * EmfRecord and is built either from an existing record or from the type alone.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfMoveToEx : EmfRecord
    {
        private Point offset;

        public EmfMoveToEx(EmfRecord record) : base(record)
        {
        }

        public EmfMoveToEx() : base(EmfRecordType.EMR_MOVETOEX)
        {
        }

        public Point Offset
        {
            get { return this.offset; }
            set { this.offset = value; }
        }
    }
}
