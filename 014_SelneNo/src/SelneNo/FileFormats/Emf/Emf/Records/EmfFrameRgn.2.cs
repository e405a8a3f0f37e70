/*
 * Holds an EMF frame-region drawing record: bounds, the region data with its byte count, a brush
 * number, and a width and height.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfFrameRgn : EmfDrawingRecordType
    {
        private Rectangle bounds;

        /// <summary>
        /// Nothing in this class keeps this size in step with RgnData, so whoever sets one must
        /// update the other.
        /// </summary>
        private int rgnDataSize;

        /// <summary>
        /// Only the brush's index is stored, and this class never resolves it to a brush object.
        /// </summary>
        private int iHbrush;

        /// <summary>
        /// Width and Height are separate from the size of Bounds. Both are stored as signed ints
        /// without any check.
        /// </summary>
        private int width;

        private int height;

        private EmfRegionData rgnData;

        public EmfFrameRgn(EmfRecord source) : base(source)
        {
        }

        public EmfFrameRgn() : base(EmfRecordType.EMR_FRAMERGN)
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

        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        public EmfRegionData RgnData
        {
            get { return this.rgnData; }
            set { this.rgnData = value; }
        }
    }
}
