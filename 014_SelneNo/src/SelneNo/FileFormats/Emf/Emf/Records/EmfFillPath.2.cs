/*
 * Represents an EMF fill-path drawing record whose only data of its own is a bounds rectangle. The
 * path being filled is not stored in this class.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfFillPath : EmfDrawingRecordType
    {
        private Rectangle bounds;

        public EmfFillPath(EmfRecord source) : base(source)
        {
        }

        public EmfFillPath() : base(EmfRecordType.EMR_FILLPATH)
        {
        }

        public Rectangle Bounds
        {
            get { return this.bounds; }
            set { this.bounds = value; }
        }
    }
}
