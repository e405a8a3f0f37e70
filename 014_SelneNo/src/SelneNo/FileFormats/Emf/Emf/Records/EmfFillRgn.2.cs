/*
 * Holds an EMF fill-region drawing record: bounds, the region data with its byte count, and an int
 * brush reference. The brush field holds only a number, not a brush object.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfFillRgn : EmfDrawingRecordType
    {
        private Rectangle bounds;

        /// <summary>
        /// Nothing in this class keeps this size in step with RgnData, so whoever sets one must
        /// update the other.
        /// </summary>
        private int rgnDataSize;

        private int iHbrush;

        private EmfRegionData rgnData;

        public EmfFillRgn(EmfRecord source) : base(source)
        {
        }

        public EmfFillRgn() : base(EmfRecordType.EMR_FILLRGN)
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

        public int IhBrush
        {
            get { return this.iHbrush; }
            set { this.iHbrush = value; }
        }

        public EmfRegionData RgnData
        {
            get { return this.rgnData; }
            set { this.rgnData = value; }
        }
    }
}
