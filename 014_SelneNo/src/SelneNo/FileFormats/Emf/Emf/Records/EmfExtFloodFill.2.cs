/*
 * Holds the decoded fields of an EMF extended flood-fill drawing record: a start point, a color
 * kept as a raw int, and a fill mode. The class only stores these values for other code to read
 * and write.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfExtFloodFill : EmfDrawingRecordType
    {
        private Point start;

        private int argb32Color;

        private EmfFloodFill floodFillMode;

        /// <summary>
        /// This is the only constructor, so an instance can only be built by wrapping an existing
        /// record.
        /// </summary>
        public EmfExtFloodFill(EmfRecord source) : base(source)
        {
        }

        public Point Start
        {
            get { return this.start; }
            set { this.start = value; }
        }

        public int Argb32Color
        {
            get { return this.argb32Color; }
            set { this.argb32Color = value; }
        }

        public EmfFloodFill FloodFillMode
        {
            get { return this.floodFillMode; }
            set { this.floodFillMode = value; }
        }
    }
}
