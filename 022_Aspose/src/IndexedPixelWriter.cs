/*
 * Converts rows of 16-bit RGB pixels, in 555 or 565 layout, to palette indices packed several to a
 * byte. InitializeFormat must run first, because it sets the flag PackPixels reads to choose the
 * decoder. Both decoders expand each channel to 0..255 and look up the nearest palette entry. They
 * shift that index into a shared accumulator byte, which is written out when its bits are used up
 * or the row ends.
 */
using Aspose.PSD;

internal sealed class IndexedPixelWriter : BitPackingCodec
{
    /// <summary>
    /// Accumulator for the byte under construction. It is reset to 0 after every flush, and a row
    /// of at least one pixel ends with a flush, so each such row starts from 0.
    /// </summary>
    byte _data;
    bool _isQuality;

    public IndexedPixelWriter()
    {
    }

    protected override void InitializeFormat()
    {
        base.InitializeFormat();
        // The 565 decoder is chosen only when targetFormat is Rgb16Bpp565; every other format
        // takes the 555 path.
        _isQuality = targetFormat == PixelDataFormat.Rgb16Bpp565;
    }

    protected override void PackPixels(byte[] src, int srcPos, int srcX, int width, int height, byte[] dst, int dstPos, int dstStride, int startShift)
    {
        if (_isQuality)
        {
            ConvertRgb565ToChecker(src, srcPos, srcX, width, height, dst, dstPos, dstStride, startShift);
        }
        else
        {
            ConvertRgb555ToChecker(src, srcPos, srcX, width, height, dst, dstPos, dstStride, startShift);
        }
    }

    private void ConvertRgb555ToChecker(byte[] src, int srcPos, int srcX, int width, int height, byte[] dst, int dstPos, int dstStride, int startShift)
    {
        for (int j = 0; j < height; j++)
        {
            int index;
            int i2, pixel, d1;
            int i3 = srcPos + rowStride * j;
            int i4 = j * dstStride + dstPos;
            i2 = startShift;
            for (index = 0; index < width; index++)
            {
                int i5 = index * bytesPerPixel;
                // Each source pixel is two bytes, low byte first. Bits 10-14 are red, 5-9 green
                // and 0-4 blue. Each channel is scaled by 255/31 and rounded, so 31 becomes 255
                // and 16 becomes 132.
                d1 = src[i3 + i5] | src[i3 + i5 + 1] << 8;
                int r = (int)(255.0 / 31 * ((d1 & 0x7c00) >> 10) + 0.5);
                int g1 = (int)(255.0 / 31 * ((d1 & 0x3e0) >> 5) + 0.5);
                int b1 = (int)(255.0 / 31 * (d1 & 0x1f) + 0.5);
                int curPixel = unchecked((int)0xFF000000 | r << 16 | g1 << 8 | b1);
                pixel = palette.GetNearestColorIndex(curPixel);
                // Indices larger than mask are replaced by targetOffset, so they cannot spill into
                // neighbouring bit fields.
                if (pixel > mask)
                {
                    pixel = targetOffset;
                }

                var temp = (byte)(pixel << i2);
                _data |= temp;
                i2 -= bitsPerPixel;
                // Flushes when the shift drops below bit 0 or at the row's last pixel, so a
                // partial byte never carries into the next row. With 4 bits per pixel and a start
                // shift of 4, two pixels fill each byte.
                if (i2 < 0 || (index + 1) == width)
                {
                    i2 = shift;
                    dst[i4++] = _data;
                    _data = 0;
                }
            }
        }
    }

    private void ConvertRgb565ToChecker(byte[] src, int srcPos, int srcX, int width, int height, byte[] dst, int dstPos, int dstStride, int startShift)
    {
        for (int j = 0; j < height; j++)
        {
            int index;
            int i2, pixel, d1;
            int i3 = srcPos + rowStride * j;
            int i4 = j * dstStride + dstPos;
            i2 = startShift;
            for (index = 0; index < width; index++)
            {
                int i5 = index * bytesPerPixel;
                d1 = src[i3 + i5] | src[i3 + i5 + 1] << 8;
                // Same as the 555 path but with 5-6-5 bits. Green has six bits and scales by
                // 255/63, so 63 becomes 255.
                int r = (int)(255.0 / 31 * ((d1 & 0xf800) >> 11) + 0.5);
                int g1 = (int)(255.0 / 63 * ((d1 & 0x7e0) >> 5) + 0.5);
                int b1 = (int)(255.0 / 31 * (d1 & 0x1f) + 0.5);
                int curPixel = unchecked((int)0xFF000000 | r << 16 | g1 << 8 | b1);
                pixel = palette.GetNearestColorIndex(curPixel);
                if (pixel > mask)
                {
                    pixel = targetOffset;
                }

                var temp = (byte)(pixel << i2);
                _data |= temp;
                i2 -= bitsPerPixel;
                if (i2 < 0 || (index + 1) == width)
                {
                    i2 = shift;
                    dst[i4++] = _data;
                    _data = 0;
                }
            }
        }
    }
}
