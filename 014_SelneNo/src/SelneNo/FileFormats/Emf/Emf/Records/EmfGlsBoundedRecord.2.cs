/*
 * Holds an EMF OpenGL record that carries bounds: a rectangle, a byte count and the raw payload
 * bytes, which are kept uninterpreted.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfGlsBoundedRecord : EmfOpenGlRecordType
    {
        private Rectangle bounds;

        /// <summary>
        /// CbData is independent of Data.Length and nothing here keeps the two equal. Data stays
        /// null until it is set.
        /// </summary>
        private int cbData;

        private byte[] data;

        public EmfGlsBoundedRecord(EmfRecord source) : base(source)
        {
        }

        public Rectangle Bounds
        {
            get { return this.bounds; }
            set { this.bounds = value; }
        }

        public int CbData
        {
            get { return this.cbData; }
            set { this.cbData = value; }
        }

        public byte[] Data
        {
            get { return this.data; }
            set { this.data = value; }
        }
    }
}
