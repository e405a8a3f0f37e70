using SelneNo;
using SelneNo.ImageOptions;
using System;

/// <summary>
/// Represents cmyk tiff exporter.
/// </summary>
internal sealed partial class CmykReader : TiffPixelDecoder.TiffScanlineReader
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CmykReader"/> class.
    /// </summary>
    /// <param name="options">
    /// The tiff options.
    /// </param>
    /// <param name="width">
    /// The exported image width.
    /// </param>
    /// <param name="height">
    /// The exported image height.
    /// </param>
    /// <param name="tileSize">
    /// Size of the tile.
    /// </param>
    /// <param name="rawDataSettings">
    /// The raw data settings.
    /// </param>
    public CmykReader(TiffOptions options, int width, int height, int tileSize, RawDataSettings rawDataSettings, BufferPool2 runner)
        : base(options, width, height, tileSize, rawDataSettings?.PixelDataFormat.BitsPerPixel ?? 4, runner)
    {
        // Kept for ProcessBytes, which picks the pass-through or alpha-blending path from its
        // pixel format.
        this.rawDataSettings = rawDataSettings;
        // The background is converted to CMYK once here, so every row blended in ProcessBytes uses
        // the same four bytes.
        cmykaBackground = GetDefaultCMYKColor(options.GetBackgroundColor());
    }

    /// <summary>
    /// Exports the specified colors.
    /// </summary>
    /// <param name="colors">The colors.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="count">The count.</param>
    protected override void ProcessBytes(byte[] colors, int offset, int count)
    {
        // Plain CMYK input is used as it is: buffer refers to the caller's array and no copy is
        // made.
        if (rawDataSettings == null || rawDataSettings.PixelDataFormat == PixelDataFormat.Cmyk)
        {
            buffer = colors;
        }
        else if (rawDataSettings.PixelDataFormat == PixelDataFormat.Cmyka)
        {
            // CMYKA input has five bytes per pixel and the output has four, so 50 input bytes give
            // 40 output bytes. The buffer is reused while that length stays the same.
            var alphaBufferLength = (colors.Length / 5) * 4;
            if (buffer == null || buffer.Length != (colors.Length / 5) * 4)
            {
                buffer = new byte[alphaBufferLength];
            }
            UseTransparentBackgroundColor(colors, buffer, cmykaBackground);
        }
        // Marks the whole buffer as filled.
        bufferIndex = buffer.Length;
    }

    /// <summary>
    /// Applies transparent background color.
    /// </summary>
    /// <param name="colors">The input cmyk array.</param>
    /// <param name="buffer">The output cmyk array.</param>
    /// <param name="defaultCMYKColor">Default CMYK color</param>
    private static void UseTransparentBackgroundColor(byte[] colors, byte[] buffer, byte[] defaultCMYKColor)
    {
        // colors must hold whole 5-byte CMYKA pixels, and buffer needs four bytes for each of
        // them.
        int index = 0;
        for (int i = 0; i < colors.Length; i += 5)
        {
            byte a = colors[i + 4];
            byte cyan = colors[i];
            byte magenta = colors[i + 1];
            byte yellow = colors[i + 2];
            byte key = colors[i + 3];
            // Fully transparent pixels take the background colour and fully opaque ones keep their
            // own. Only partial alpha is blended.
            if (a == 0)
            {
                buffer[index++] = defaultCMYKColor[0];
                buffer[index++] = defaultCMYKColor[1];
                buffer[index++] = defaultCMYKColor[2];
                buffer[index++] = defaultCMYKColor[3];
            }
            else if (a == 255)
            {
                buffer[index++] = cyan;
                buffer[index++] = magenta;
                buffer[index++] = yellow;
                buffer[index++] = key;
            }
            else
            {
                // Linear blend by alpha, truncated to a byte. With a = 128 (t1 ≈ 0.502, t2 ≈
                // 0.498), cyan 200 over a background cyan of 0 gives 100.
                double t1 = a / 255.0;
                double t2 = (255 - a) / 255.0;
                buffer[index++] = (byte)((cyan * t1) + (defaultCMYKColor[0] * t2));
                buffer[index++] = (byte)((magenta * t1) + (defaultCMYKColor[1] * t2));
                buffer[index++] = (byte)((yellow * t1) + (defaultCMYKColor[2] * t2));
                buffer[index++] = (byte)((key * t1) + (defaultCMYKColor[3] * t2));
            }
        }
    }

    /// <summary>
    /// Gets default cmyk color.
    /// </summary>
    /// <param name="color">The input color.</param>
    /// <returns>CMYK color representation.</returns>
    private byte[] GetDefaultCMYKColor(SelneNo.Color color)
    {
        // RGB to CMYK. Red 255, green 0 and blue 0 give C 0, M 1, Y 1 and K 0, stored as 0, 255,
        // 255, 0.
        double Cyan = 1 - (color.R / (double)255);
        double Magenta = 1 - (color.G / (double)255);
        double Yellow = 1 - (color.B / (double)255);
        double Key = Math.Min((Math.Min(Cyan, Magenta)), Yellow);
        // For near-black, 1 - Key is about zero. C, M and Y are set to zero instead of dividing by
        // it, so black becomes 0, 0, 0, 255.
        if (Math.Abs(Key - 1) < 0.001)
        {
            Cyan = Magenta = Yellow = 0;
        }
        else
        {
            Cyan = (Cyan - Key) / (1 - Key);
            Magenta = (Magenta - Key) / (1 - Key);
            Yellow = (Yellow - Key) / (1 - Key);
        }
        // Each channel is scaled to 0..255 and clamped before the byte cast.
        return
        [
            (byte) Math.Max(0, Math.Min(255, (255 * Cyan))),
            (byte) Math.Max(0, Math.Min(255, (255 * Magenta))),
            (byte) Math.Max(0, Math.Min(255, (255 * Yellow))),
            (byte) Math.Max(0, Math.Min(255, (255 * Key)))
        ];
    }
}
