/*
 * Prepares CMYK scanline data for the base TIFF writer, which takes `buffer` and `bufferIndex`
 * from ConvertRow. Plain CMYK input, or input with no raw settings, is handed over as the very
 * same array. Five-byte CMYK-plus-alpha input is flattened to four bytes per pixel by blending
 * each pixel over the background colour. That colour is converted to CMYK once in the constructor.
 * Other formats leave `buffer` as it was.
 */
using System;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed partial class TiffCmykaStreamWriter : TiffScanlineEncoder.PaletteBitUtil
{
    /// <summary>
    /// Passes the raw format's bits per pixel to the base, or 4 when no raw settings are given. It
    /// then stores the CMYK form of the background for later blending.
    /// </summary>
    public TiffCmykaStreamWriter(
        TiffOptions options,
        int width,
        int height,
        int lineSize,
        RawDataSettings rawDataSettings,
        MemoryCache stream)
        : base(options, width, height, lineSize, rawDataSettings?.PixelDataFormat.BitsPerPixel ?? 4, stream)
    {
        this.rawDataSettings = rawDataSettings;
        backgroundCmyk = ToCMYKColors(options.GetBackgroundColor());
    }

    protected override void ConvertRow(byte[] sourceBuffer, int offset, int length)
    {
        // The branch assigns the source array itself, so the base writer reads the caller's data
        // with no copy.
        if (this.rawDataSettings == null || this.rawDataSettings.PixelDataFormat == PixelDataFormat.Cmyk)
        {
            buffer = sourceBuffer;
        }
        else if (this.rawDataSettings.PixelDataFormat == PixelDataFormat.Cmyka)
        {
            // Every 5 input bytes become 4. The array is reused while the size stays the same and
            // reallocated only when it changes.
            var size = (sourceBuffer.Length / 5) * 4;
            if (buffer == null || buffer.Length != (sourceBuffer.Length / 5) * 4)
            {
                buffer = new byte[size];
            }

            ApplyCmykData(sourceBuffer, buffer, backgroundCmyk);
        }

        // Marks the whole array as filled.
        bufferIndex = buffer.Length;
    }

    private static void ApplyCmykData(byte[] sourceBuffer, byte[] buffer, byte[] inkValues)
    {
        var pos = 0;
        var i = 0;
        // Walks the input in 5-byte groups of c, m, y, k and alpha, writing 4 bytes per group from
        // the start of `buffer`.
        while (i < sourceBuffer.Length)
        {
            var alpha = sourceBuffer[i + 4];
            var c = sourceBuffer[i];
            var m = sourceBuffer[i + 1];
            var y = sourceBuffer[i + 2];
            var k = sourceBuffer[i + 3];
            switch (alpha)
            {
                // Alpha 0 writes the background ink as is, and alpha 255 writes the pixel
                // unchanged.
                case 0:
                    {
                        buffer[pos++] = inkValues[0];
                        buffer[pos++] = inkValues[1];
                        buffer[pos++] = inkValues[2];
                        buffer[pos++] = inkValues[3];
                        break;
                    }

                case 255:
                    {
                        buffer[pos++] = c;
                        buffer[pos++] = m;
                        buffer[pos++] = y;
                        buffer[pos++] = k;
                        break;
                    }

                default:
                    {
                        // Linear blend of pixel and background, truncated by the cast. With c=200,
                        // ink 0 and alpha 128: 200 * 0.502 = 100.4, which becomes 100.
                        var alphaFraction = alpha / 255d;
                        var notAlphaFraction = (255 - alpha) / 255d;
                        buffer[pos++] = (byte)((c * alphaFraction) + (inkValues[0] * notAlphaFraction));
                        buffer[pos++] = (byte)((m * alphaFraction) + (inkValues[1] * notAlphaFraction));
                        buffer[pos++] = (byte)((y * alphaFraction) + (inkValues[2] * notAlphaFraction));
                        buffer[pos++] = (byte)((k * alphaFraction) + (inkValues[3] * notAlphaFraction));

                        break;
                    }
            }

            i += 5;
        }
    }

    /// <summary>
    /// Standard RGB-to-CMYK split, returned as four bytes in c, m, y, k order. Pure red (255, 0, 0)
    /// gives c=0, m=1, y=1 and k=0, which becomes (0, 255, 255, 0).
    /// </summary>
    private byte[] ToCMYKColors(Color color)
    {
        var c = 1d - (color.R / 255d);
        var m = 1d - (color.G / 255d);
        var y = 1d - (color.B / 255d);
        var k = Math.Min(Math.Min(c, m), y);
        // Black gives k=1, where 1 - k would be zero. In that case c, m and y are set to 0 and the
        // result is (0, 0, 0, 255).
        if (Math.Abs(k - 1d) < 0.001)
        {
            c = m = y = 0d;
        }
        else
        {
            c = (c - k) / (1d - k);
            m = (m - k) / (1d - k);
            y = (y - k) / (1d - k);
        }

        var result = new byte[4];
        result[0] = (byte)Math.Max(0d, Math.Min(255d, 255d * c));
        result[1] = (byte)Math.Max(0d, Math.Min(255d, 255d * m));
        result[2] = (byte)Math.Max(0d, Math.Min(255d, 255d * y));
        result[3] = (byte)Math.Max(0d, Math.Min(255d, 255d * k));
        return result;
    }
}
