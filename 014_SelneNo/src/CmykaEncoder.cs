/*
 * Produces four-byte CMYK pixel data from raw CMYK or CMYKA input. Plain CMYK input, or input with
 * no raw-data settings, is handed on as the row buffer itself. CMYKA input is flattened into a
 * separately held buffer by blending each pixel with the background colour, which the constructor
 * converts to CMYK once. Each EncodeRow call then marks the buffer as full.
 */
using System;
using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Writes raw CMYK data, flattening CMYKA onto the background colour.
/// </summary>
internal sealed partial class CmykaEncoder : TiffPixelEncoders.IndexedRowEncoderBase
{
    /// <summary>
    /// Without raw-data settings, the base is given 4 bits per pixel; EncodeRow then uses the
    /// input array as the buffer.
    /// </summary>
    public CmykaEncoder(TiffOptions options, int width, int height, int sampleCount, RawDataSettings rawDataSettings, StreamSink sink)
        : base(options, width, height, sampleCount, rawDataSettings != null ? rawDataSettings.PixelDataFormat.BitsPerPixel : 4, sink)
    {
        this.rawDataSettings = rawDataSettings;
        backgroundCmyk = ToCmyk(options.GetBackgroundColor());
    }

    protected override void EncodeRow(byte[] data, int offset, int count)
    {
        if (rawDataSettings == null || rawDataSettings.PixelDataFormat == PixelDataFormat.Cmyk)
        {
            // No copy is made: the caller's array becomes the buffer, so later changes to that
            // array show up in it.
            buffer = data;
        }
        else if (rawDataSettings.PixelDataFormat == PixelDataFormat.Cmyka)
        {
            // Five input bytes per pixel become four; e.g. 50 input bytes give a 40-byte buffer,
            // which is reused while the input length stays the same.
            int length = data.Length / 5 * 4;
            if (buffer == null || buffer.Length != data.Length / 5 * 4)
            {
                buffer = new byte[length];
            }

            BlendWithBackground(data, buffer, backgroundCmyk);
        }

        // Setting the index to the length marks every byte of the buffer as filled.
        bufferIndex = buffer.Length;
    }

    private static void BlendWithBackground(byte[] source, byte[] destination, byte[] background)
    {
        int index = 0;
        for (int i = 0; i < source.Length; i += 5)
        {
            // Alpha is the fifth byte of each pixel: 0 copies the background, 255 copies the ink
            // values, and anything else mixes the two linearly.
            byte alpha = source[i + 4];
            byte cyan = source[i];
            byte magenta = source[i + 1];
            byte yellow = source[i + 2];
            byte black = source[i + 3];
            if (alpha == 0)
            {
                destination[index++] = background[0];
                destination[index++] = background[1];
                destination[index++] = background[2];
                destination[index++] = background[3];
            }
            else if (alpha == 255)
            {
                destination[index++] = cyan;
                destination[index++] = magenta;
                destination[index++] = yellow;
                destination[index++] = black;
            }
            else
            {
                // The weights sum to 1 and the result is truncated; e.g. cyan 200 over background
                // cyan 0 at alpha 128 gives about 100.4, stored as 100.
                double sourceWeight = alpha / 255d;
                double backgroundWeight = (255 - alpha) / 255d;
                destination[index++] = (byte)(cyan * sourceWeight + background[0] * backgroundWeight);
                destination[index++] = (byte)(magenta * sourceWeight + background[1] * backgroundWeight);
                destination[index++] = (byte)(yellow * sourceWeight + background[2] * backgroundWeight);
                destination[index++] = (byte)(black * sourceWeight + background[3] * backgroundWeight);
            }
        }
    }

    private byte[] ToCmyk(Color color)
    {
        double cyan = 1d - color.R / 255d;
        double magenta = 1d - color.G / 255d;
        double yellow = 1d - color.B / 255d;
        double black = Math.Min(Math.Min(cyan, magenta), yellow);
        // Pure black would make 1 - black zero in the divisions below, so the colour channels drop
        // to 0 and only black is kept, at 255.
        if (Math.Abs(black - 1d) < 0.001)
        {
            cyan = 0d;
            magenta = 0d;
            yellow = 0d;
        }
        else
        {
            // e.g. red (255, 0, 0) gives cyan 0, magenta 1, yellow 1 and black 0, stored as 0,
            // 255, 255, 0.
            cyan = (cyan - black) / (1d - black);
            magenta = (magenta - black) / (1d - black);
            yellow = (yellow - black) / (1d - black);
        }

        return new byte[]
        {
            (byte)Math.Max(0d, Math.Min(255d, 255d * cyan)),
            (byte)Math.Max(0d, Math.Min(255d, 255d * magenta)),
            (byte)Math.Max(0d, Math.Min(255d, 255d * yellow)),
            (byte)Math.Max(0d, Math.Min(255d, 255d * black))
        };
    }
}
