/*
 * Holds an EMF invert-region record: a bounds rectangle, a byte count and the region itself as raw
 * bytes.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfInvertRgn : EmfStateRecordType
    {
        private Rectangle bounds;

        private int rgnDataSize;

        /// <summary>
        /// Unlike EmfFillRgn, the region is kept as a plain byte array rather than an
        /// EmfRegionData, and RgnDataSize is never checked against its length.
        /// </summary>
        private byte[] rgnData;

        public EmfInvertRgn(EmfRecord source) : base(source)
        {
        }

        public Rectangle Bounds
        {
            get { return this.bounds; }
            set { this.bounds = value; }
        }

        public int RgnDataSize
        {
            get { return this.rgnDataSize; }
            set { this.rgnDataSize = value; }
        }

        public byte[] RgnData
        {
            get { return this.rgnData; }
            set { this.rgnData = value; }
        }
    }
}
