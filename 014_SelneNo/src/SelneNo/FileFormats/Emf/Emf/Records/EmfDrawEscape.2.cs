/*
 * Escape record holding an input size and a data byte array alongside the escape value kept in its
 * base class. CjIn and Data are set independently, and nothing checks one against the other.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    public sealed class EmfDrawEscape : EmfEscapeRecordType
    {
        private int inputSize;
        private byte[] data;

        public EmfDrawEscape(EmfRecord source) : base(source)
        {
        }

        public int CjIn
        {
            get
            {
                return this.inputSize;
            }
            set
            {
                this.inputSize = value;
            }
        }

        public byte[] Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
            }
        }
	}
}
