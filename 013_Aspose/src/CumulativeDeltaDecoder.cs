/*
 * Decodes pixels stored as per-channel differences. Each pixel carries four 16-bit deltas (red,
 * green, blue, alpha) in the configured byte order, and running channel totals add them modulo
 * 65536. WriteRow turns each total into an Int64 pixel with alpha in the top 16 bits and color
 * divided back out of alpha. WriteBytes advances the same totals without producing output. The
 * totals live in fields so they carry across calls, and BeginRun zeroes them, so it must run
 * before the first pixel of each independently encoded run.
 */
using System;

internal sealed class CumulativeDeltaDecoder : PixelDecoderBase
{
    private readonly Int32 bytesPerPixel;

    private readonly Boolean littleEndian;
    /// <summary>
    /// Running totals, each kept in 0..65535 and shared by WriteRow and WriteBytes.
    /// </summary>
    private Int32 red;
    private Int32 green;
    private Int32 blue;
    private Int32 alpha;

    public CumulativeDeltaDecoder(Int32 bitsPerPixel, Int32 width, Int32 height, BlockRegion region, ByteOrder byteOrder) : base(bitsPerPixel, width, height, region)
    {
        // Source stride per pixel; each pixel reads eight bytes but advances by this amount.
        this.bytesPerPixel = bitsPerPixel / 8;
        this.littleEndian = byteOrder == ByteOrder.LittleEndian;
    }

    protected override void WriteRow(
        System.Object destination, ref Int32 destinationIndex, Byte[] source, Int32 sourceOffset, Int32 sourceLength, Int32 count
    )
    {
        System.Int64[] pixels = (System.Int64[])destination;
        Int32 r = this.red;
        Int32 g = this.green;
        Int32 b = this.blue;
        Int32 a = this.alpha;
        Boolean isLittleEndian = this.littleEndian;
        for (int i = 0; i < count; i++)
        {
            Int32 deltaR, deltaG, deltaB, deltaA;

            if (isLittleEndian)
            {
                deltaR = (source[sourceOffset + 1] << 8) | (source[sourceOffset]);
                deltaG = (source[sourceOffset + 3] << 8) | (source[sourceOffset + 2]);
                deltaB = (source[sourceOffset + 5] << 8) | (source[sourceOffset + 4]);
                deltaA = (source[sourceOffset + 7] << 8) | (source[sourceOffset + 6]);
            }
            else
            {
                deltaR = (source[sourceOffset] << 8) | (source[sourceOffset + 1]);
                deltaG = (source[sourceOffset + 2] << 8) | (source[sourceOffset + 3]);
                deltaB = (source[sourceOffset + 4] << 8) | (source[sourceOffset + 5]);
                deltaA = (source[sourceOffset + 6] << 8) | (source[sourceOffset + 7]);
            }

            // Masking wraps the sum: a total of 65530 plus a delta of 10 gives 4.
            r = (r + deltaR) & 0xFFFF;
            g = (g + deltaG) & 0xFFFF;
            b = (b + deltaB) & 0xFFFF;
            a = (a + deltaA) & 0xFFFF;

            Int32 outR, outG, outB;
            if (a != 0)
            {
                // Colors are rescaled by 65535/alpha and clamped: with alpha 21845 the scale is 3,
                // so red 10000 becomes 30000 and red 30000 is capped at 65535. Zero alpha keeps
                // the totals unchanged and avoids dividing by zero.
                Single scale = (Single)0xFFFF / a;
                outR = (Int32)((r * scale) + 0.5);
                outG = (Int32)((g * scale) + 0.5);
                outB = (Int32)((b * scale) + 0.5);
                if (outR > 0xFFFF)
                {
                    outR = 0xFFFF;
                }

                if (outG > 0xFFFF)
                {
                    outG = 0xFFFF;
                }

                if (outB > 0xFFFF)
                {
                    outB = 0xFFFF;
                }
            }
            else
            {
                outR = r;
                outG = g;
                outB = b;
            }

            // Layout from high to low bits is alpha, red, green, blue, 16 bits each.
            Int64 pixel = ((Int64)a << 0x30) | ((Int64)outR << 0x20) | ((Int64)outG << 16) | outB;
            pixels[destinationIndex++] = pixel;
            sourceOffset += this.bytesPerPixel;
        }

        this.red = r;
        this.green = g;
        this.blue = b;
        this.alpha = a;
    }

    protected override void WriteBytes(Byte[] source, Int32 offset, Int32 length, Int32 count)
    {
        Boolean isLittleEndian = this.littleEndian;
        Int32 r = this.red;
        Int32 g = this.green;
        Int32 b = this.blue;
        Int32 a = this.alpha;
        for (int i = 0; i < count; i++)
        {
            // Deltas are signed here, but the 0xFFFF mask makes the totals match WriteRow's
            // unsigned reads: 5 plus 0xFFFF gives 4 either way.
            Int16 deltaR, deltaG, deltaB, deltaA;
            if (isLittleEndian)
            {
                deltaR = (Int16)((source[offset + 1] << 8) | (source[offset]));
                deltaG = (Int16)((source[offset + 3] << 8) | (source[offset + 2]));
                deltaB = (Int16)((source[offset + 5] << 8) | (source[offset + 4]));
                deltaA = (Int16)((source[offset + 7] << 8) | (source[offset + 6]));
            }
            else
            {
                deltaR = (Int16)((source[offset] << 8) | (source[offset + 1]));
                deltaG = (Int16)((source[offset + 2] << 8) | (source[offset + 3]));
                deltaB = (Int16)((source[offset + 4] << 8) | (source[offset + 5]));
                deltaA = (Int16)((source[offset + 6] << 8) | (source[offset + 7]));
            }

            r = (r + deltaR) & 0xFFFF;
            g = (g + deltaG) & 0xFFFF;
            b = (b + deltaB) & 0xFFFF;
            a = (a + deltaA) & 0xFFFF;

            offset += this.bytesPerPixel;
        }

        this.red = r;
        this.green = g;
        this.blue = b;
        this.alpha = a;
    }

    protected override void BeginRun()
    {
        this.alpha = 0;
        this.red = 0;
        this.green = 0;
        this.blue = 0;
    }
}
