using System;
using System.IO;

namespace SelneNo.FileFormats.Bmp
{
    /// <summary>
    /// Contains information about the type, size, and layout of a device-independent bitmap (DIB)
    /// </summary>
    public class BitmapInfoHeader : BitmapCoreHeader
    {
        private uint compression;
        private uint imageSize;
        private int xPelsPerMeter;
        private int yPelsPerMeter;
        private uint colorsUsed;
        private uint colorsImportant;
        /// <summary>
        /// Stays null unless ReadExtraBitMasks finds a bit-field compression.
        /// </summary>
        private int[] extraBitMasks;

        /// <summary>
        /// Gets or sets the type of the compression for a compressed bottom-up bitmap (top-down DIBs cannot be compressed).
        /// </summary>
        /// <value>
        /// The type of the compression.
        /// </value>
        public uint BitmapCompression { get => this.compression; set => compression = value; }

        /// <summary>
        /// Gets or sets the size of the image.
        /// </summary>
        /// <value>
        /// The size of the image.
        /// </value>
        public uint BitmapImageSize { get => this.imageSize; set => imageSize = value; }

        /// <summary>
        /// Gets or sets the x pels per meter.
        /// </summary>
        /// <value>
        /// The x pels per meter.
        /// </value>
        public int BitmapXPelsPerMeter { get => this.xPelsPerMeter; set => xPelsPerMeter = value; }

        /// <summary>
        /// Gets or sets the y pels per meter.
        /// </summary>
        /// <value>
        /// The y pels per meter.
        /// </value>
        public int BitmapYPelsPerMeter { get => this.yPelsPerMeter; set => yPelsPerMeter = value; }

        /// <summary>
        /// Gets or sets the colors used.
        /// </summary>
        /// <value>
        /// The colors used.
        /// </value>
        public uint BitmapColorsUsed { get => this.colorsUsed; set => colorsUsed = value; }

        /// <summary>
        /// Gets or sets the colors important.
        /// </summary>
        /// <value>
        /// The colors important.
        /// </value>
        public uint BitmapColorsImportant { get => this.colorsImportant; set => colorsImportant = value; }

        /// <summary>
        /// Gets or sets the extra bit masks.
        /// </summary>
        /// <value>
        /// The extra bit masks.
        /// </value>
        public int[] ExtraBitMasks { get => this.extraBitMasks; set => extraBitMasks = value; }

        /// <summary>
        /// Only BitFields (12 bytes) and AlphaBitFields (16 bytes) carry masks after the header.
        /// Any other compression returns with the stream, ExtraBitMasks and the bits offset
        /// unchanged.
        /// </summary>
        internal static void ReadExtraBitMasks(BitmapInfoHeader header, ref BitmapFileHeader3 fileHeader, StreamContainer inputStream)
        {
            byte[] buffer;
            if (header.BitmapCompression == (uint)BitmapCompressions.BitFields)
            {
                buffer = new byte[12];
            }
            else if (header.BitmapCompression == (uint)BitmapCompressions.AlphaBitFields)
            {
                buffer = new byte[16];
            }
            else
            {
                return;
            }

            // Advances the stream past the masks, so the next read starts after them.
            inputStream.Read(buffer, 0, buffer.Length);
            // Only the first three masks are kept. For AlphaBitFields the fourth is still consumed
            // from the stream.
            header.ExtraBitMasks = new int[3]
            {
            BitConverter.ToInt32(buffer, 0),
                BitConverter.ToInt32(buffer, 4),
                BitConverter.ToInt32(buffer, 8)
            };

            // Pixel data starts after the masks. For example, an offset of 54 becomes 66 for
            // BitFields and 70 for AlphaBitFields.
            fileHeader.BitmapBitsOffset += (uint)buffer.Length;
        }

        /// <summary>
        /// Writes the 40-byte info layout in field order, 4+4+4+2+2+6*4 = 40 bytes. The writer is
        /// not disposed, because that would close inputStream.Stream, which derived headers keep
        /// writing to.
        /// </summary>
        internal virtual void WriteHeader(StreamContainer inputStream)
        {
            var header = this;
            var writer = new BinaryWriter(inputStream.Stream);
            writer.Write(header.HeaderSize);
            writer.Write(header.BitmapWidth);
            writer.Write(header.BitmapHeight);
            writer.Write(header.BitmapPlanes);
            writer.Write(header.BitsPerPixel);
            writer.Write(header.BitmapCompression);
            writer.Write(header.BitmapImageSize);
            writer.Write(header.BitmapXPelsPerMeter);
            writer.Write(header.BitmapYPelsPerMeter);
            writer.Write(header.BitmapColorsUsed);
            writer.Write(header.BitmapColorsImportant);
        }
    }
}
