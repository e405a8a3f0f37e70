/*
 * Holds an EMF mask block-transfer record: a destination area, a raster operation, the source
 * position and transform, a background color, and two bitmaps (source and mask), each with its own
 * usage value. Both bitmaps use the WMF device-independent bitmap type, which is why the Wmf
 * objects namespace is imported. An instance can only be built by wrapping an existing record.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;
    using SelneNo.FileFormats.Wmf.Objects;

    public sealed class EmfMaskBlt : EmfBitmapRecordType
    {
        private Rectangle bounds;

        /// <summary>
        /// XDest, YDest, CxDest and CyDest give the destination origin and extent. For example, a
        /// 100-by-50 area at (10, 20) is stored as 10, 20, 100, 50. None of these values is
        /// range-checked.
        /// </summary>
        private int xDest;

        private int yDest;

        private int cxDest;

        private int cyDest;

        /// <summary>
        /// The four-part raster operation is kept as an EmfRop4 value and applied by no code in
        /// this class.
        /// </summary>
        private EmfRop4 rop4;

        private int xSrc;

        private int ySrc;

        private Matrix xformSrc;

        /// <summary>
        /// The source background color is kept as a raw int, exactly as given, with no conversion.
        /// </summary>
        private int argb32BkColorSrc;

        private int usageSrc;

        /// <summary>
        /// XMask and YMask place the mask independently of XSrc and YSrc. UsageSrc pairs with
        /// SourceBitmap and UsageMask pairs with MaskBitmap, and each is set on its own.
        /// </summary>
        private int xMask;

        private int yMask;

        private EmfDibColors usageMask;

        private WmfDeviceIndependentBitmap sourceBitmap;

        private WmfDeviceIndependentBitmap maskBitmap;

        public EmfMaskBlt(EmfRecord source) : base(source)
        {
        }

        public Rectangle Bounds
        {
            get { return this.bounds; }
            set { this.bounds = value; }
        }

        public int XDest
        {
            get { return this.xDest; }
            set { this.xDest = value; }
        }

        public int YDest
        {
            get { return this.yDest; }
            set { this.yDest = value; }
        }

        public int CxDest
        {
            get { return this.cxDest; }
            set { this.cxDest = value; }
        }

        public int CyDest
        {
            get { return this.cyDest; }
            set { this.cyDest = value; }
        }

        public EmfRop4 Rop4
        {
            get { return this.rop4; }
            set { this.rop4 = value; }
        }

        public int XSrc
        {
            get { return this.xSrc; }
            set { this.xSrc = value; }
        }

        public int YSrc
        {
            get { return this.ySrc; }
            set { this.ySrc = value; }
        }

        public Matrix XformSrc
        {
            get { return this.xformSrc; }
            set { this.xformSrc = value; }
        }

        public int Argb32BkColorSrc
        {
            get { return this.argb32BkColorSrc; }
            set { this.argb32BkColorSrc = value; }
        }

        public int UsageSrc
        {
            get { return this.usageSrc; }
            set { this.usageSrc = value; }
        }

        public int XMask
        {
            get { return this.xMask; }
            set { this.xMask = value; }
        }

        public int YMask
        {
            get { return this.yMask; }
            set { this.yMask = value; }
        }

        public EmfDibColors UsageMask
        {
            get { return this.usageMask; }
            set { this.usageMask = value; }
        }

        public WmfDeviceIndependentBitmap SourceBitmap
        {
            get { return this.sourceBitmap; }
            set { this.sourceBitmap = value; }
        }

        public WmfDeviceIndependentBitmap MaskBitmap
        {
            get { return this.maskBitmap; }
            set { this.maskBitmap = value; }
        }
    }
}
