/*
 * Holds an EMF line-to record with one destination point. It derives directly from EmfRecord, not
 * from a drawing base class as EmfFillPath does.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfLineTo : EmfRecord
    {
        private Point point;

        public EmfLineTo(EmfRecord record) : base(record)
        {
        }

        public EmfLineTo() : base(EmfRecordType.EMR_LINETO)
        {
        }

        public Point Point
        {
            get { return this.point; }
            set { this.point = value; }
        }
    }
}
