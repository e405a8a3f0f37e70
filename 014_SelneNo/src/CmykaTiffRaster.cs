/*
 * Prepares CMYK rows for a TIFF rasterizer, either passing raw rows through or flattening 5-byte
 * CMYK-plus-alpha pixels onto a background to get 4-byte CMYK. The background color is converted
 * to CMYK once in the constructor and reused for every row. WriteRow fills the buffer and sets
 * bufferIndex. ApplyCmykaToCmyk does the per-pixel blend, and ConvertColorToCmykQuad does the
 * RGB-to-CMYK conversion of the background.
 */
using System;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class CmykaTiffRaster : TiffRasterizerBase
{
    /// <summary>
    /// Null when no raw-data settings were given; WriteRow then treats incoming rows as plain CMYK.
    /// </summary>
    private readonly RawDataSettings settings;

    private readonly byte[] fillCmyk;

    /// <summary>
    /// Without raw-data settings, the base receives 4 as bits per pixel.
    /// </summary>
    public CmykaTiffRaster(TiffOptions options, int width, int height, int rowsPerStrip, RawDataSettings rawDataSettings, StreamSource source)
        :
            base(options, width, height, rowsPerStrip, rawDataSettings?.PixelDataFormat.BitsPerPixel ?? 4, source)
    {
        settings = rawDataSettings;
        fillCmyk = ConvertColorToCmykQuad(options.BackgroundColor);
    }

    protected override void WriteRow(byte[] rgba, int xRound, int yRound)
    {
        bool rawPixelData = settings == null || settings.PixelDataFormat == PixelDataFormat.Cmyk;
        if (rawPixelData)
        {
            // The incoming array itself becomes the buffer, with no copy, so later changes to that
            // array show up in the buffer.
            this.buffer = rgba;
        }
        else if (settings.PixelDataFormat == PixelDataFormat.Cmyka)
        {
            // Five bytes per input pixel become four: 50 input bytes (10 pixels) give a 40-byte
            // buffer, and integer division drops any partial pixel.
            var pixelSize = rgba.Length / 5 * 4;
            // The buffer is kept across rows and reallocated only when the row size changes.
            if (this.buffer == null || this.buffer.Length != rgba.Length / 5 * 4)
            {
                // Tiff doesn't support Cmyk+alpha
                this.buffer = new byte[pixelSize];
            }

            ApplyCmykaToCmyk(rgba, this.buffer, this.fillCmyk);
        }

        // Setting bufferIndex to the full length marks the whole buffer as filled.
        this.bufferIndex = this.buffer.Length;
    }

    /// <summary>
    /// Walks the input in 5-byte steps and writes 4 bytes per pixel, so dstCmyk must hold at least
    /// four fifths of cmyka's length.
    /// </summary>
    private static void ApplyCmykaToCmyk(byte[] cmyka, byte[] dstCmyk, byte[] bgCmyk)
    {
        int ci = 0;
        for (int i = 0; i < cmyka.Length; i += 5)
        {
            var a = cmyka[i + 4];

            switch (a)
            {
                case 0:
                    // Background color pixel
                    dstCmyk[ci++] = bgCmyk[0];
                    dstCmyk[ci++] = bgCmyk[1];
                    dstCmyk[ci++] = bgCmyk[2];
                    dstCmyk[ci++] = bgCmyk[3];
                    break;
                case 255:
                    // Opaque
                    dstCmyk[ci++] = cmyka[i + 0];
                    dstCmyk[ci++] = cmyka[i + 1];
                    dstCmyk[ci++] = cmyka[i + 2];
                    dstCmyk[ci++] = cmyka[i + 3];
                    break;
                default:
                    // Blend with background
                    var ww = a / 255.0;
                    var invWw = (255.0 - a) / 255.0;

                    dstCmyk[ci++] = (byte)(cmyka[i + 0] * ww + bgCmyk[0] * invWw);
                    dstCmyk[ci++] = (byte)(cmyka[i + 1] * ww + bgCmyk[1] * invWw);
                    dstCmyk[ci++] = (byte)(cmyka[i + 2] * ww + bgCmyk[2] * invWw);
                    dstCmyk[ci++] = (byte)(cmyka[i + 3] * ww + bgCmyk[3] * invWw);
                    break;
            }
        }
    }

    /// <summary>
    /// Uses the K = min(C, M, Y) split; pure red (255, 0, 0) gives the bytes 0, 255, 255, 0.
    /// </summary>
    private byte[] ConvertColorToCmykQuad(Color bgColor)
    {
        var c = 1.0 - bgColor.R / 255.0;
        var m = 1.0 - bgColor.G / 255.0;
        var y = 1.0 - bgColor.B / 255.0;
        var k = Math.Min(Math.Min(c, m), y);
        // Black makes k equal 1 and 1 - k zero; this branch avoids dividing by zero and yields 0,
        // 0, 0, 255.
        if (Math.Abs(k - 1.0) < 0.001)
        {
            c = m = y = 0.0;
        }
        else
        {
            c = (c - k) / (1 - k);
            m = (m - k) / (1 - k);
            y = (y - k) / (1 - k);
        }

        // Scaled components are clamped to 0–255 and truncated by the byte cast.
        var tmp = new byte[] {
                (byte)Math.Max(0, Math.Min(255, (255 * c))),
                (byte)Math.Max(0, Math.Min(255, (255 * m))),
                (byte)Math.Max(0, Math.Min(255, (255 * y))),
                (byte)Math.Max(0, Math.Min(255, (255 * k)))
        };

        return tmp;
    }
}
