/*
 * Holds two row converters. Rgba64Decoder turns raw bytes holding four 16-bit channels into packed
 * 64-bit pixels and undoes premultiplied alpha. Int32ArrayEncoder splits packed 32-bit values into
 * bytes, most significant first, and reports them as a CMYK 32-bit format.
 */
using System.IO;

internal sealed class Rgba64Decoder : PixelDecoderBase
{
    private readonly int numberOfChannels;
    private readonly bool isLittleEndian;

    public Rgba64Decoder(
        int bitsPerPixel,
        int width,
        int height,
        IntRect bounds,
        ByteOrder byteOrder)
        : base(bitsPerPixel, width, height, bounds)
    {
        // Holds the bytes per pixel, which serves as the stride; 64 bits gives 8, the eight bytes
        // read for each pixel below.
        this.numberOfChannels = bitsPerPixel / 8;
        this.isLittleEndian = byteOrder == ByteOrder.LittleEndian;
    }

    protected override void DecodeRgba64(object pixels, ref int pixelOffset, byte[] rowSpan, int offset, int increment, int count)
    {
        var rgba64PixelRow = (long[])pixels;
        bool isLittleEndian = this.isLittleEndian;

        for (int i = 0; i < count; i++)
        {
            int p0;
            int p1;
            int p2;
            int p3;
            if (isLittleEndian)
            {
                p0 = (rowSpan[offset + 1] << 8) | rowSpan[offset];
                p1 = (rowSpan[offset + 3] << 8) | rowSpan[offset + 2];
                p2 = (rowSpan[offset + 5] << 8) | rowSpan[offset + 4];
                p3 = (rowSpan[offset + 7] << 8) | rowSpan[offset + 6];
            }
            else
            {
                p0 = (rowSpan[offset] << 8) | rowSpan[offset + 1];
                p1 = (rowSpan[offset + 2] << 8) | rowSpan[offset + 3];
                p2 = (rowSpan[offset + 4] << 8) | rowSpan[offset + 5];
                p3 = (rowSpan[offset + 6] << 8) | rowSpan[offset + 7];
            }

            // When alpha is zero, the division is skipped and the channels stay unchanged. For
            // example, p3 = 21845 gives an inverseAlpha of 3, so p0 = 10000 becomes 30000, while
            // p0 = 30000 becomes 90000 and is clamped to 65535 below.
            if (p3 != 0)
            {
                // Unpremultiply.
                float inverseAlpha = 65535F / p3;
                p0 = (int)((p0 * inverseAlpha) + 0.5);
                p1 = (int)((p1 * inverseAlpha) + 0.5);
                p2 = (int)((p2 * inverseAlpha) + 0.5);
            }

            int alpha = p3;

            if (p0 > 65535)
            {
                p0 = 65535;
            }

            if (p1 > 65535)
            {
                p1 = 65535;
            }

            if (p2 > 65535)
            {
                p2 = 65535;
            }

            // Alpha fills the top 16 bits, followed by p0, p1 and p2; an alpha of 32768 or more
            // makes the long negative.
            long packed = ((long)alpha << 48) | ((long)p0 << 32) | ((long)p1 << 16) | p2;
            rgba64PixelRow[pixelOffset++] = packed;
            offset += this.numberOfChannels;
        }
    }
}

internal sealed class Int32ArrayEncoder : ColorTransform2
{
    public Int32ArrayEncoder(
        Stream stream,
        DecodeOptions3 options,
        IntRect bounds,
        bool flag)
        : base(stream, options, bounds, flag)
    {
    }

    protected override PixelFormat2 GetPixelType() => PixelFormat2.GetCmyk32();

    protected override byte[] ExtractPixels(int[] given, int offset, int length, byte[] buffer)
    {
        // Writing starts at index 0 of the caller's buffer whatever the offset, so the buffer must
        // hold at least 4 * length bytes.
        byte[] resultBytes = buffer;
        int o = 0;
        for (int x = offset; x < offset + length; x++)
        {
            int packedValue = given[x];
            // For example, 0x11223344 is written as 0x11, 0x22, 0x33, 0x44.
            resultBytes[o++] = (byte)(packedValue >> 24);
            resultBytes[o++] = (byte)(packedValue >> 16);
            resultBytes[o++] = (byte)(packedValue >> 8);
            resultBytes[o++] = (byte)packedValue;
        }

        return resultBytes;
    }

    protected override bool CanHandle(Stream stream) => StreamValidator.IsValid(stream);
}
