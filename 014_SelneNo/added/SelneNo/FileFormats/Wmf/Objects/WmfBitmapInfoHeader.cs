namespace SelneNo.FileFormats.Wmf.Objects
{
    using SelneNo.FileFormats.Wmf.Consts;

    /// <summary>
    /// The info header of a device-independent bitmap: size, planes, bit count, compression, image size, resolution and color counts.
    /// </summary>
    public class WmfBitmapInfoHeader : WmfBitmapBaseHeader
    {
        private int width;
        private int height;
        private short planes;
        private DibBitCount bitCount;
        private WmfCompression compression;
        private int imageSize;
        private int xPelsPerMeter;
        private int yPelsPerMeter;
        private int colorUsed;
        private int colorImportant;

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

        public short Planes
        {
            get { return this.planes; }
            set { this.planes = value; }
        }

        public DibBitCount BitCount
        {
            get { return this.bitCount; }
            set { this.bitCount = value; }
        }

        public WmfCompression Compression
        {
            get { return this.compression; }
            set { this.compression = value; }
        }

        public int ImageSize
        {
            get { return this.imageSize; }
            set { this.imageSize = value; }
        }

        public int XPelsPerMeter
        {
            get { return this.xPelsPerMeter; }
            set { this.xPelsPerMeter = value; }
        }

        public int YPelsPerMeter
        {
            get { return this.yPelsPerMeter; }
            set { this.yPelsPerMeter = value; }
        }

        public int ColorUsed
        {
            get { return this.colorUsed; }
            set { this.colorUsed = value; }
        }

        public int ColorImportant
        {
            get { return this.colorImportant; }
            set { this.colorImportant = value; }
        }
    }
}
