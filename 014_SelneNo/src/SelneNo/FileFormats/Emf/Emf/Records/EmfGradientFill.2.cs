/*
 * Holds an EMF gradient-fill drawing record: bounds, a vertex count, a second count, the fill mode
 * and the vertex data. An instance can only be built by wrapping an existing record, because there
 * is no type-only constructor.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfGradientFill : EmfDrawingRecordType
    {
        private Rectangle bounds;

        private int nVer;

        private int nTri;

        /// <summary>
        /// The type is written in full because inside this class the bare name EmfGradientFill
        /// means the class itself, not the type of the same name in the Consts namespace.
        /// </summary>
        private SelneNo.FileFormats.Emf.Emf.Consts.EmfGradientFill ulMode;

        private EmfVertexData vertexData;

        public EmfGradientFill(EmfRecord source) : base(source)
        {
        }

        public Rectangle Bounds
        {
            get { return this.bounds; }
            set { this.bounds = value; }
        }

        public int NVer
        {
            get { return this.nVer; }
            set { this.nVer = value; }
        }

        public int NTri
        {
            get { return this.nTri; }
            set { this.nTri = value; }
        }

        public SelneNo.FileFormats.Emf.Emf.Consts.EmfGradientFill UlMode
        {
            get { return this.ulMode; }
            set { this.ulMode = value; }
        }

        public EmfVertexData VertexData
        {
            get { return this.vertexData; }
            set { this.vertexData = value; }
        }
    }
}
