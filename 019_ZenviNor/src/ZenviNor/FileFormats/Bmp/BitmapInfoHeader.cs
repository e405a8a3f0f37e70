using System;

namespace ZenviNor.FileFormats.Bmp
{
    /// <summary>
    /// Bitmap information header structure.
    /// </summary>
	public class BitmapInfoHeader
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapInfoHeader"/> class.
        /// </summary>
        internal BitmapInfoHeader()
		{
			// A fresh header describes a 40-byte, 32 bits per pixel, single-plane image.
			HeaderSize = BitmapInfoHeaderSize;
			BitsPerPixel = 32;
			BitmapPlanes = 1;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapInfoHeader"/> class.
        /// </summary>
        /// <param name="bytes">The bytes from file containing the structure.</param>
        internal BitmapInfoHeader(byte[] bytes)
        {
            // These defaults are overwritten below; they take effect only if a read throws partway
            // through.
            HeaderSize = BitmapInfoHeaderSize;
            BitsPerPixel = 32;
            BitmapPlanes = 1;
            // Offsets follow the 40-byte header layout, and BitConverter reads in machine byte
            // order, so little-endian file data reads correctly only on a little-endian host. The
            // array must hold at least 40 bytes or ArgumentException is thrown.
            HeaderSize			= BitConverter.ToUInt32(bytes, 0);
            // Width and height are signed; a negative height is kept as read and not normalised
            // here.
            BitmapWidth			= BitConverter.ToInt32(bytes, 4);
            BitmapHeight		= BitConverter.ToInt32(bytes, 8);
            // Planes and bit depth are 16-bit fields at offsets 12 and 14; every other field here
            // is 32 bits wide.
            BitmapPlanes		= BitConverter.ToUInt16(bytes, 12);
            BitsPerPixel		= BitConverter.ToUInt16(bytes, 14);
            // The compression code is stored raw; no known method is checked.
            BitmapCompression	= BitConverter.ToUInt32(bytes, 16);
            // Image size is stored as read, including zero, and is not recomputed from width,
            // height and bit depth.
            BitmapImageSize		= BitConverter.ToUInt32(bytes, 20);
            // Resolution fields are signed pixels per meter, kept as read.
            BitmapXPelsPerMeter = BitConverter.ToInt32(bytes, 24);
            BitmapYPelsPerMeter = BitConverter.ToInt32(bytes, 28);
            // A zero count is stored unchanged; it is not expanded to a default palette size.
            BitmapColorsUsed	= BitConverter.ToUInt32(bytes, 32);
            BitmapColorsImportant = BitConverter.ToUInt32(bytes, 36);
        }

        /// <summary>
        /// Size in bytes.
        /// </summary>
        private uint mHeaderSize = 40;

        /// <summary>
        /// Width in sample elements.
        /// </summary>
       	private int mBitmapWidth;

        /// <summary>
        /// Height in samples.
        /// </summary>
        private int mBitmapHeight;

        /// <summary>
        /// Color planes in visual presentation.
        /// </summary>
        private ushort mBitmapPlanes = 1;

        /// <summary>
        /// Number of color bits per pixel.
        /// </summary>
        private ushort mBitsPerPixel = 32;

        /// <summary>
        /// BitmapCompression method.
        /// </summary>
       	private uint mBitmapCompression;

        /// <summary>
        /// Size of image data in bytes.
        /// </summary>
        private uint mBitmapImageSize;

        /// <summary>
        /// X resolution in pixels per meter.
        /// </summary>
       	private int mBitmapXPelsPerMeter;

        /// <summary>
        /// Y resolution in pixels per meter.
        /// </summary>
        private int mBitmapYPelsPerMeter;

        /// <summary>
        /// Number of colors used from the color table.
        /// </summary>
       	private uint mBitmapColorsUsed;

        /// <summary>
        /// Number of important colors. If all colors are required, this is 0;
        /// </summary>
        private uint mBitmapColorsImportant;

        /// <summary>
		/// Specify size in bytes.
        /// </summary>
        /// <value>
        /// Size in bytes.
        /// </value>
        public uint HeaderSize
		{
			// HeaderSize holds the value read from the file, which can differ from the constant
			// chosen for the parsing class.
			get { return mHeaderSize; }
			set { mHeaderSize = value; }
		}

        /// <summary>
		/// Gets or sets the width in sample elements.
        /// </summary>
        /// <value>
		/// Width in sample elements.
        /// </value>
		public int BitmapWidth
		{
			get { return mBitmapWidth; }
			set { mBitmapWidth = value; }
		}

        /// <summary>
        /// Gets or sets the height in samples.
        /// </summary>
        /// <value>
        /// Height in samples.
        /// </value>
        public int BitmapHeight
		{
			get { return mBitmapHeight; }
			set { mBitmapHeight = value; }
		}

        /// <summary>
        /// Gets or sets the number of color planes in visual presentation.
        /// </summary>
        /// <value>
        /// Color planes in visual presentation.
        /// </value>
        public ushort BitmapPlanes
		{
			get { return mBitmapPlanes; }
			set { mBitmapPlanes = value; }
		}

        /// <summary>
        /// Gets or sets the number of bits per pixel.
        /// </summary>
        /// <value>
        /// Number of bits per pixel.
        /// </value>
        public ushort BitsPerPixel
		{
			get { return mBitsPerPixel; }
			set { mBitsPerPixel = value; }
		}

        /// <summary>
        /// Gets or sets the method.
        /// </summary>
        /// <value>
        /// The method.
        /// </value>
        public uint BitmapCompression
		{
			get { return mBitmapCompression; }
			set { mBitmapCompression = value; }
		}

        /// <summary>
        /// Gets or sets the size of the image data in bytes.
        /// </summary>
        /// <value>
        /// The size of the image data in bytes.
        /// </value>
        public uint BitmapImageSize
		{
			get { return mBitmapImageSize; }
			set { mBitmapImageSize = value; }
		}

        /// <summary>
        /// Gets or sets the width in pixels per meter.
        /// </summary>
        /// <value>
        /// The width in pixels per meter.
        /// </value>
        public int BitmapXPelsPerMeter
		{
			get { return mBitmapXPelsPerMeter; }
			set { mBitmapXPelsPerMeter = value; }
		}

        /// <summary>
        /// Gets or sets the height in pixels per meter.
        /// </summary>
        /// <value>
        /// The height in pixels per meter.
        /// </value>
        public int BitmapYPelsPerMeter
		{
			get { return mBitmapYPelsPerMeter; }
			set { mBitmapYPelsPerMeter = value; }
		}

        /// <summary>
        /// Gets or sets the number of colors used from the color table.
        /// </summary>
        /// <value>
        /// The number of colors used from the color table.
        /// </value>
        public uint BitmapColorsUsed
		{
			get { return mBitmapColorsUsed; }
			set { mBitmapColorsUsed = value; }
		}

        /// <summary>
        /// Gets or sets the number of important colors.
        /// </summary>
        /// <value>
        /// The number of important colors. If all colors are required, this is 0.
        /// </value>
        public uint BitmapColorsImportant
		{
			get { return mBitmapColorsImportant; }
			set { mBitmapColorsImportant = value; }
		}

        /// <summary>
        /// Size of the constant part of the header.
        /// </summary>
        public const int BitmapInfoHeaderSize = 40;

        /// <summary>
        /// Size of the constant part of the header version 4.
        /// </summary>
        public const int BitmapInfoHeaderSizeV4 = 108;

        /// <summary>
        /// Size of the constant part of the header version 5.
        /// </summary>
        public const int BitmapInfoHeaderSizeV5 = 124;
    }
}
