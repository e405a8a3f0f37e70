using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Png;

/// <summary>
/// Represents a row-by-row access to pixels of the .png file.
/// </summary>
internal sealed class PngPartialDataLoader : SelneNo.IPartialRawDataLoader
{
    private readonly double maxSampleValue;
    private readonly PngScanlineLoader scanlineLoader;
    private readonly PngImageState pngState;
    private readonly PngPartialDataLoader.BitPacker bitPacker;
    private readonly int maxByteValue = 255;

    /// <summary>
    /// Initializes a new instance of the <see cref="PngPartialDataLoader"/> class.
    /// </summary>
    /// <param name="pngState">The png header.</param>
    /// <param name="scanlineLoader">The scanline loader.</param>
    public PngPartialDataLoader(PngImageState pngState, PngScanlineLoader scanlineLoader)
    {
        this.pngState = pngState;
        this.scanlineLoader = scanlineLoader;
        // The largest sample at this bit depth. For example, depth 4 gives 15 and depth 8 gives
        // 255.
        maxSampleValue = (1 << pngState.BitDepth) - 1;

        maxByteValue = 255;
        // One buffer, sized from width times bit depth, is reused for every row.
        bitPacker = new PngPartialDataLoader.BitPacker(BitUtils.bkka((int)pngState.Width * pngState.BitDepth));
    }

    /// <summary>
    /// Processes the rectangle.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="sourcePixels">The source pixels data.</param>
    /// <param name="sourcePoint">The source point</param>
    /// <param name="sourceSize">The source size</param>
    public void Process(SelneNo.Rectangle rectangle, byte[] sourcePixels, SelneNo.Point sourcePoint, SelneNo.Point sourceSize)
    {
        int j = rectangle.Y;
        // Rows are numbered upward from rectangle.Y, and each one is handed on as a one-pixel-high
        // rectangle.
        foreach (byte[] pixels in ReadRows(rectangle, sourcePixels))
        {
            SelneNo.Rectangle row = new SelneNo.Rectangle(rectangle.X, j++, rectangle.Width, 1);
            scanlineLoader.Process(row, pixels, row.Location, row.GetEndPoint());
        }
    }

    /// <summary>
    /// Processes the image rectangle.
    /// </summary>
    /// <param name="rectangle">The image rectangle.</param>
    /// <param name="sourcePixels">The source pixels.</param>
    /// <param name="sourcePoint">The source point.</param>
    /// <param name="sourceSize">The source size.</param>
    /// <param name="loadOptions">The loading options.</param>
    public void Process(SelneNo.Rectangle rectangle, byte[] sourcePixels, SelneNo.Point sourcePoint, SelneNo.Point sourceSize, SelneNo.LoadOptions loadOptions)
    {
        Process(rectangle, sourcePixels, sourcePoint, sourceSize);
    }

    /// <summary>
    /// Reads the image data.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="data">The pixel data.</param>
    /// <returns>Image data iterator.</returns>
    private IEnumerable<byte[]> ReadRows(SelneNo.Rectangle rectangle, byte[] data)
    {
        // Every row is yielded in the same buffer, so a caller must use a row before asking for
        // the next, which overwrites it.
        PngPartialDataLoader.BitPacker packer = bitPacker;
        for (int row = 0; row < rectangle.Height; row++)
        {
            // The source holds one byte per pixel, row-major at the rectangle width. For example,
            // row 2 of a width-5 rectangle starts at byte 10.
            int offset = row * rectangle.Width;
            for (int i = 0; i < rectangle.Width; i++)
            {
                WriteBits(ScaleSample(data[offset + i]), pngState.BitDepth, packer);
            }

            // Padding with 7 zero bits pushes out any partial byte and never writes a full extra
            // one. Reset then clears the position and the pending bits, but not the buffer.
            FlushBits(packer);
            packer.Reset();
            yield return packer.GetBuffer();
        }
    }

    private int ScaleSample(int value)
    {
        if (pngState.ColorType != PngColorType.IndexedColor)
        {
            // Rescales from 0..255 to 0..maxSampleValue and rounds half up. For example, 128 at
            // depth 4 gives 7.53 + 0.5, which becomes 8. Indexed values are palette indices and
            // pass through unchanged.
            return (int)(value * maxSampleValue / maxByteValue + 0.5);
        }

        return value;
    }

    private static void WriteBits(int value, int bitDepth, PngPartialDataLoader.BitPacker packer)
    {
        // A zero depth would write nothing and could never flush, so it is rejected.
        if (bitDepth == 0)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312969889));
        }

        int data = value;
        int bitsLeft = packer.GetBitCount();
        // Only the low bitDepth bits of the value are kept.
        data &= (1 << bitDepth) - 1;
        bitsLeft += bitDepth;

        // Pending bits are kept left-aligned at bit 23, and the new bits go just below them. For
        // example, after 0xA at depth 4 the buffer is 0xA00000, and adding 0x5 gives 0xA50000,
        // which outputs the byte 0xA5. With up to 7 pending bits, depths up to 17 keep this shift
        // non-negative.
        data <<= 24 - bitsLeft;
        data |= packer.GetBitBuffer();
        while (bitsLeft >= 8)
        {
            // Bytes are always taken from bits 23..16, the oldest pending bits.
            int registerValue = (data >> 16) & 0xff;
            packer.WriteByte((byte)registerValue);
            data <<= 8;
            bitsLeft -= 8;
        }

        packer.SetBitBuffer(data);
        packer.SetBitCount(bitsLeft);
    }

    private static void FlushBits(PngPartialDataLoader.BitPacker packer)
    {
        WriteBits(0, 7, packer);
    }

    /// <summary>
    /// Collects packed bytes for one row. Position must be reset between rows.
    /// </summary>
    private sealed class BitPacker
    {
        private int position;
        private readonly byte[] buffer;
        private int bitBuffer;
        private int bitCount;

        public BitPacker(int size)
        {
            buffer = new byte[size];
        }

        public byte[] GetBuffer() => buffer;

        public int GetBitBuffer() => bitBuffer;
        public void SetBitBuffer(int value) => bitBuffer = value;

        public int GetBitCount() => bitCount;
        public void SetBitCount(int value) => bitCount = value;

        public void WriteByte(byte value)
        {
            GetBuffer()[position] = value;
            position = position + 1;
        }

        /// <summary>
        /// Clears the pending bits and the position. The buffer contents stay until they are
        /// overwritten.
        /// </summary>
        public void Reset()
        {
            SetBitBuffer(0);
            SetBitCount(0);
            position = 0;
        }
    }
}
