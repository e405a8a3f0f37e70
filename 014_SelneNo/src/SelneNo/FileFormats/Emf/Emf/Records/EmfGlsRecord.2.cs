/*
 * Works like EmfGlsBoundedRecord without the bounds: an OpenGL record holding a byte count and an
 * opaque payload array. The class never checks either of these against the other.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfGlsRecord : EmfOpenGlRecordType
    {
        private int cbData;

        private byte[] data;

        public EmfGlsRecord(EmfRecord source) : base(source)
        {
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
