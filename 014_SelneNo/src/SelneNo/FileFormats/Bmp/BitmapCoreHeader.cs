namespace SelneNo.FileFormats.Bmp
{
    /// <summary>
    /// Contains information about the type, size, and layout of a device-independent bitmap (DIB)
    /// </summary>
    public abstract class BitmapCoreHeader
    {
        /// <summary>
        /// The bitmaps size
        /// </summary>
        public const int BitmapCoreHeaderSize = 12;
        /// <summary>
        /// The Os22X bitmaps header size
        /// </summary>
        public const int Os22XBitmapHeaderSize = 16;
        /// <summary>
        /// The Os22X bitmaps header full size
        /// </summary>
        public const int Os22XBitmapHeaderFullSize = 64;
        /// <summary>
        /// The informational header size
        /// </summary>
        public const int BitmapInfoHeaderSize = 40;
        /// <summary>
        /// The informational header version 2 size
        /// </summary>
        public const int BitmapInfoHeaderSizeV2 = 52;
        /// <summary>
        /// The informational header version 3 size
        /// </summary>
        public const int BitmapInfoHeaderSizeV3 = 56;
        /// <summary>
        /// The informational header version 4 size
        /// </summary>
        public const int BitmapInfoHeaderSizeV4 = 108;
        /// <summary>
        /// The informational header version 5 size
        /// </summary>
        public const int BitmapInfoHeaderSizeV5 = 124;

        /// <summary>
        /// HeaderSize is stored first and tells the header versions apart. For example, 52 adds RGB
        /// masks at offsets 40 to 51, 56 adds alpha at 52, and V4 and V5 extend this to 108 and
        /// 124.
        /// </summary>
        private uint headerSize;
        private int width;
        /// <summary>
        /// Signed. In the DIB format, a negative height marks a top-down bitmap.
        /// </summary>
        private int height;
        /// <summary>
        /// Planes and bits per pixel are ushort, so each is written as 2 bytes.
        /// </summary>
        private ushort planes;
        private ushort bitsPerPixel;

        /// <summary>
        /// Gets or sets the size of the header.
        /// </summary>
        /// <value>
        /// The size of the header.
        /// </value>
        public uint HeaderSize { get => this.headerSize; set => headerSize = value; }

        /// <summary>
        /// Gets or sets the width of the bitmap.
        /// </summary>
        /// <value>
        /// The width of the bitmap.
        /// </value>
        public int BitmapWidth { get => this.width; set => width = value; }

        /// <summary>
        /// Gets or sets the height of the bitmap.
        /// </summary>
        /// <value>
        /// The height of the bitmap.
        /// </value>
        public int BitmapHeight { get => this.height; set => height = value; }

        /// <summary>
        /// Gets or sets the number of planes.
        /// </summary>
        /// <value>
        /// The number of planes.
        /// </value>
        public ushort BitmapPlanes { get => this.planes; set => planes = value; }

        /// <summary>
        /// Gets or sets the bits per pixel.
        /// </summary>
        /// <value>
        /// The bits per pixel.
        /// </value>
        public ushort BitsPerPixel { get => this.bitsPerPixel; set => bitsPerPixel = value; }
    }
}
