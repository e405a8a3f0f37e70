using System;
using System.IO;

namespace SelneNo.FileFormats.Bmp
{
    using SelneNo.IO;

    /// <summary>
    /// Base class for BITMAPCOREHEADER/BITMAPINFOHEADER Bitmap Header
    /// </summary>
    public abstract class BitmapCoreHeader
    {
        /// <summary>
        /// Size of the 12-byte core header, whose width and height are read as 16-bit values rather
        /// than 32-bit ones.
        /// </summary>
        public const int BitmapCoreHeaderSize = 12;

        /// <summary>
        /// Shortest header treated as carrying 32-bit width and height plus planes and bit depth; a
        /// 16-byte header stops after those fields.
        /// </summary>
        public const int Os22XBitmapHeaderSize = 16;

        /// <summary>
        /// An OS/2 2.x header of this length carries the extra fields read from offset 40 up to
        /// offset 63.
        /// </summary>
        public const int Os22XBitmapHeaderFullSize = 64;

        public const int BitmapInfoHeaderSize = 40;
        /// <summary>
        /// Each longer size adds fields on top of the previous one: 52 adds red, green and blue
        /// masks, 56 adds the alpha mask, 108 adds colour space, endpoints and gamma, 124 adds the
        /// profile fields.
        /// </summary>
        public const int BitmapInfoHeaderSizeV2 = 52;
        public const int BitmapInfoHeaderSizeV3 = 56;
        public const int BitmapInfoHeaderSizeV4 = 108;
        public const int BitmapInfoHeaderSizeV5 = 124;

        /// <summary>
        /// Gets or sets Bitmap header size
        /// </summary>
        public uint HeaderSize { get; set; }

        /// <summary>
        /// Gets or sets Bitmap width value
        /// </summary>
        public int BitmapWidth { get; set; }

        /// <summary>
        /// Gets or sets Bitmap height value
        /// </summary>
        public int BitmapHeight { get; set; }

        /// <summary>
        /// Gets or sets Bitmap planes value
        /// </summary>
        public ushort BitmapPlanes { get; set; }

        /// <summary>
        /// Gets or sets Bits per pixel
        /// </summary>
        public ushort BitsPerPixel { get; set; }
    }

    /// <summary>
    /// BITMAPINFOHEADER DIB Header
    /// </summary>
    public class BitmapInfoHeader : BitmapCoreHeader
    {
        /// <summary>
        /// Gets or sets Bitmap compression type
        /// </summary>
        public uint BitmapCompression { get; set; }

        /// <summary>
        /// Gets or sets Bitmap image size in bytes
        /// </summary>
        public uint BitmapImageSize { get; set; }

        /// <summary>
        /// Gets or sets Bitmap X resolution - horizontal resolution, in pixels per meter, of the target device for the bitmap
        /// </summary>
        public int BitmapXPelsPerMeter { get; set; }

        /// <summary>
        /// Gets or sets Bitmap Y resolution - vertical resolution, in pixels per meter, of the target device for the bitmap
        /// An application can use this value to select a bitmap from a resource group that best matches the characteristics of the current device
        /// </summary>
        public int BitmapYPelsPerMeter { get; set; }

        /// <summary>
        /// Gets or sets Colors used
        /// </summary>
        public uint BitmapColorsUsed { get; set; }

        /// <summary>
        /// Gets or sets Important colors
        /// </summary>
        public uint BitmapColorsImportant { get; set; }

        /// <summary>
        /// Used when no masks are read from the stream; these are the 32-bit patterns 0xFFFF0000,
        /// 0xFF00FF00 and 0xFF0000FF.
        /// </summary>
        private int[] extraBitMasks = new int[] { -65536, -16711936, -16776961 };

        /// <summary>
        /// Gets or sets extra fields in some colormaps
        /// </summary>
        public int[] ExtraBitMasks
        {
            get
            {
                return this.extraBitMasks;
            }
            set
            {
                this.extraBitMasks = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapInfoHeader"/> class
        /// </summary>
        internal BitmapInfoHeader()
        {
            // A header built this way starts as a 40-byte, 32 bits-per-pixel, single-plane header,
            // and the remaining fields stay zero until they are set.
            this.HeaderSize = BitmapInfoHeaderSize;
            this.BitsPerPixel = 32;
            this.BitmapPlanes = 1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapInfoHeader"/> class
        /// </summary>
        /// <param name="bytes">Header bytes</param>
        internal BitmapInfoHeader(byte[] bytes)
        {
            // Only an exact 12-byte length is read as a core header. Its width and height are
            // signed 16-bit values widened to int.
            if (bytes.Length == BitmapCoreHeaderSize)
            {
                this.HeaderSize = System.BitConverter.ToUInt32(bytes, 0);
                this.BitmapWidth = System.BitConverter.ToInt16(bytes, 4);
                this.BitmapHeight = System.BitConverter.ToInt16(bytes, 6);
                this.BitmapPlanes = System.BitConverter.ToUInt16(bytes, 8);
                this.BitsPerPixel = System.BitConverter.ToUInt16(bytes, 10);
            }
            else if (bytes.Length > BitmapCoreHeaderSize && bytes.Length >= Os22XBitmapHeaderSize)
            {
                this.HeaderSize = System.BitConverter.ToUInt32(bytes, 0);
                this.BitmapWidth = System.BitConverter.ToInt32(bytes, 4);
                this.BitmapHeight = System.BitConverter.ToInt32(bytes, 8);
                this.BitmapPlanes = System.BitConverter.ToUInt16(bytes, 12);
                this.BitsPerPixel = System.BitConverter.ToUInt16(bytes, 14);

                // Compression, image size, resolution and colour counts are present only from 40
                // bytes onward, so a 16-byte header leaves them at zero.
                if (bytes.Length >= BitmapInfoHeaderSize)
                {
                    this.BitmapCompression = System.BitConverter.ToUInt32(bytes, 16);
                    this.BitmapImageSize = System.BitConverter.ToUInt32(bytes, 20);
                    this.BitmapXPelsPerMeter = System.BitConverter.ToInt32(bytes, 24);
                    this.BitmapYPelsPerMeter = System.BitConverter.ToInt32(bytes, 28);
                    this.BitmapColorsUsed = System.BitConverter.ToUInt32(bytes, 32);
                    this.BitmapColorsImportant = System.BitConverter.ToUInt32(bytes, 36);
                }
            }
        }

        /// <summary>
        /// Load extra bit masks if they exists
        /// </summary>
        /// <param name="bitmapInfoHeader">Info header object container</param>
        /// <param name="colorStats">Colorstats to increment</param>
        /// <param name="container">Stream container</param>
        internal static void ReadExtraBitMasks(BitmapInfoHeader bitmapInfoHeader, ref ColorMetricsRecord colorStats, StreamContainer container)
        {
            int n;

            // Compression 3 carries three 4-byte masks, which is 12 bytes. Compression 6 carries
            // 16 bytes, but only the first three masks are kept and the fourth is skipped.
            if (bitmapInfoHeader.BitmapCompression == 3u)
            {
                n = 12;
            }
            else if (bitmapInfoHeader.BitmapCompression == 6u)
            {
                n = 16;
            }
            else
            {
                return; // Nothing to do here
            }

            var bytes = new byte[n];

            // The return value of Read is not checked, so a short read leaves the remaining bytes
            // as zero in the parsed masks.
            container.Read(bytes, 0, bytes.Length);
            bitmapInfoHeader.ExtraBitMasks = new int[]
                                                 {
                                                     System.BitConverter.ToInt32(bytes, 0),
                                                     System.BitConverter.ToInt32(bytes, 4),
                                                     System.BitConverter.ToInt32(bytes, 8)
                                                 };
            // The pixel data offset is moved past the mask bytes that were consumed, for example
            // by 12 bytes for compression 3.
            colorStats.DataOffset += (uint)(bytes.Length);
        }

        /// <summary>
        /// Writes only the 40-byte info header fields in file order. Derived headers append their
        /// own fields after these.
        /// </summary>
        internal virtual void WriteHeader(StreamContainer container)
        {
            BitmapInfoHeader header = this;
            // The writer is not disposed, because disposing a BinaryWriter would also close the
            // container's stream.
            BinaryWriter binaryWriter = new BinaryWriter(container.Stream);
            binaryWriter.Write(header.HeaderSize);
            binaryWriter.Write(header.BitmapWidth);
            binaryWriter.Write(header.BitmapHeight);
            binaryWriter.Write(header.BitmapPlanes);
            binaryWriter.Write(header.BitsPerPixel);
            // These fields are written even if the header was parsed from a 12- or 16-byte source,
            // so the output is always 40 bytes long regardless of HeaderSize.
            binaryWriter.Write(header.BitmapCompression);
            binaryWriter.Write(header.BitmapImageSize);
            binaryWriter.Write(header.BitmapXPelsPerMeter);
            binaryWriter.Write(header.BitmapYPelsPerMeter);
            binaryWriter.Write(header.BitmapColorsUsed);
            binaryWriter.Write(header.BitmapColorsImportant);
        }
    }
}
