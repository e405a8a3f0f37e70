using Aspose.PSD;

/// <summary>
/// Converts 48-bit RGB samples into ARGB32 pixels.
/// </summary>
internal sealed class Rgb48ToArgb32Converter : PackedBitReader
{
    /// <summary>
    /// The pixel length in bytes
    /// </summary>
    private readonly int bytesPerPixel;

    /// <summary>
    /// Whether the samples are stored in little endian order
    /// </summary>
    private readonly bool isLittleEndian;

    /// <summary>
    /// Initializes a new instance of the <see cref="Rgb48ToArgb32Converter"/> class.
    /// </summary>
    /// <param name="bitsPerPixel">The number of bits per pixel.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="bounds">The bounds.</param>
    /// <param name="byteOrder">The byte order of the samples.</param>
    public Rgb48ToArgb32Converter(int bitsPerPixel, int width, int height, Rectangle bounds, Aspose.PSD.FileFormats.Tiff.Enums.TiffByteOrder byteOrder)
        : base(bitsPerPixel, width, height, bounds)
    {
        isLittleEndian = byteOrder == Aspose.PSD.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian;
        bytesPerPixel = bitsPerPixel / 8;
    }

    /// <summary>
    /// Converts the 16-bit samples to ARGB32.
    /// </summary>
    /// <param name="pixels">The pixels.</param>
    /// <param name="pos">The position.</param>
    /// <param name="tile">The tile.</param>
    /// <param name="streamStartPos">The stream start position.</param>
    /// <param name="tileWidthPixels">The tile width pixels.</param>
    /// <param name="pixelCount">The number of pixels to convert.</param>
    protected override void EmitRun(object pixels, ref int pos, System.Collections.Generic.IList<byte> tile, int streamStartPos, int tileWidthPixels, int pixelCount)
    {
        int red;
        int green;
        int blue;
        float scale;
        int index;
        int[] argb = (int[])pixels;
        bool littleEndian = isLittleEndian;
        scale = 0.0038910506f;
        for (index = 0; index < pixelCount; ++index)
        {
            if (littleEndian)
            {
                red = ((int)tile[streamStartPos + 1] << 8) | (int)tile[streamStartPos];
                green = ((int)tile[streamStartPos + 3] << 8) | (int)tile[streamStartPos + 2];
                blue = ((int)tile[streamStartPos + 5] << 8) | (int)tile[streamStartPos + 4];
            }
            else
            {
                red = ((int)tile[streamStartPos] << 8) | (int)tile[streamStartPos + 1];
                green = ((int)tile[streamStartPos + 2] << 8) | (int)tile[streamStartPos + 3];
                blue = ((int)tile[streamStartPos + 4] << 8) | (int)tile[streamStartPos + 5];
            }

            red = (int)(red * scale + 0.5f);
            green = (int)(green * scale + 0.5f);
            blue = (int)(blue * scale + 0.5f);

            if (red > 255)
            {
                red = 255;
            }

            if (green > 255)
            {
                green = 255;
            }

            if (blue > 255)
            {
                blue = 255;
            }

            int color = unchecked((int)0xFF000000) | ((int)red << 16) | ((int)green << 8) | ((int)blue);
            argb[pos++] = color;
            streamStartPos += bytesPerPixel;
        }
    }
}
