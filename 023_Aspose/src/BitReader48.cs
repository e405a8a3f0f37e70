using System;

/// <summary>
/// 48-bit bit reader.
/// </summary>
internal sealed class BitReader48 : PixelDecoderBase
{
    /// <summary>
    /// Size in bytes of read value.
    /// </summary>
    private readonly int size;

    /// <summary>
    /// Byte-order is Little Endian.
    /// </summary>
    private readonly bool littleEndian;

    /// <summary>
    /// Initializes a new instance of the <see cref="BitReader48"/> class.
    /// </summary>
    /// <param name="bits">Number of bits to read.</param>
    /// <param name="length">Length in bytes.</param>
    /// <param name="stride">Stride in bytes.</param>
    /// <param name="bounds">The bounds.</param>
    /// <param name="byteOrder">Byte order.</param>
    public BitReader48(int bits, int length, int stride, IntRect bounds, ByteOrder byteOrder)
        : base(bits, length, stride, bounds)
    {
        // A 48-bit reader gives 6 bytes per pixel: three 16-bit samples.
        this.size = bits / 8;
        this.littleEndian = byteOrder == ByteOrder.LittleEndian;
    }

    /// <inheritdoc/>
    protected override void Transform(object destination, ref int dptr, byte[] src, int srcOffset, int pixelsPerLine, int lines)
    {
        long[] dst = (long[])destination;
        for (int y = 0; y < lines; y++)
        {
            int rL, gL, bL;

            // Each iteration consumes one pixel; the byte order only decides which byte of each
            // pair is the high one.
            if (this.littleEndian)
            {
                rL = ( src[srcOffset + 1] << 8 ) | src[srcOffset];
                gL = ( src[srcOffset + 3] << 8 ) | src[srcOffset + 2];
                bL = ( src[srcOffset + 5] << 8 ) | src[srcOffset + 4];
            }
            else
            {
                rL = (src[srcOffset] << 8) | src[srcOffset + 1];
                gL = (src[srcOffset + 2] << 8) | src[srcOffset + 3];
                bL = (src[srcOffset + 4] << 8) | src[srcOffset + 5];
            }

            // Layout from top: alpha fixed at 0xFFFF, then R, G and B in 16 bits each. For example
            // R=0x1234, G=0x5678, B=0x9ABC gives 0xFFFF123456789ABC.
            long p = unchecked((long)0xffff000000000000) | (long)((ulong)rL << 32) | (long)((ulong)gL << 16) | (long)bL;
            dst[dptr++] = p;
            srcOffset += this.size;
        }
    }
}
