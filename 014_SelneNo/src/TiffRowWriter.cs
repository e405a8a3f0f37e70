using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

/// <summary>
/// Writes the pixel rows as 16 bits per channel samples.
/// </summary>
internal class TiffRowWriter : TiffWriterBase
{
    /// <summary>
    /// Whether the alpha channel is written.
    /// </summary>
    private readonly bool is16Bit;

    /// <summary>
    /// Whether the color channels are premultiplied by alpha.
    /// </summary>
    private readonly bool isAssociatedAlpha;

    /// <summary>
    /// The bytes per written pixel.
    /// </summary>
    private readonly int bytesPerPixel;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffRowWriter" /> class.
    /// </summary>
    /// <param name="options">The TIFF options.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="samplesPerPixel">The samples per pixel.</param>
    /// <param name="bitsPerPixel">The bits per pixel.</param>
    /// <param name="memoryTracker">The memory tracker.</param>
    public TiffRowWriter(TiffOptions options, int width, int height, int samplesPerPixel, int bitsPerPixel, MemoryTracker memoryTracker)
        : base(options, width, height, samplesPerPixel, bitsPerPixel, memoryTracker)
    {
        // A 64-bit pixel means four 16-bit samples, so only that layout has an alpha sample at
        // bytes 6 and 7.
        this.is16Bit = bitsPerPixel == 64;
        this.isAssociatedAlpha = this.is16Bit && this.options.AlphaStorage == TiffAlphaStorage.Associated;
        this.bytesPerPixel = this.bitsPerPixel / 8;
    }

    /// <summary>
    /// Writes the 64-bit pixels.
    /// </summary>
    /// <param name="pixels">The pixels.</param>
    /// <param name="index">The index of the first pixel.</param>
    /// <param name="count">The pixel count.</param>
    protected override void WriteRow(long[] pixels, int index, int count)
    {
        byte[] buffer = this.rowBuffer;
        int offset = this.rowOffset;
        for (int i = 0; i < count; i++)
        {
            long pixel = pixels[index++];
            // Each 64-bit pixel holds 16-bit alpha, red, green and blue from the high word down.
            long alpha = pixel >> 48 & 65535L;
            long red = pixel >> 32 & 65535L;
            long green = pixel >> 16 & 65535L;
            long blue = pixel & 65535L;
            if (this.is16Bit)
            {
                // Samples are written high byte first.
                buffer[offset + 6] = (byte)(alpha >> 8);
                buffer[offset + 7] = (byte)alpha;
                if (this.isAssociatedAlpha)
                {
                    // With associated alpha the colors are premultiplied: red 65535 at alpha 32768
                    // becomes 32768.
                    red = red * alpha / 65535L;
                    green = green * alpha / 65535L;
                    blue = blue * alpha / 65535L;
                }
            }

            buffer[offset] = (byte)(red >> 8);
            buffer[offset + 1] = (byte)red;
            buffer[offset + 2] = (byte)(green >> 8);
            buffer[offset + 3] = (byte)green;
            buffer[offset + 4] = (byte)(blue >> 8);
            buffer[offset + 5] = (byte)blue;
            offset += this.bytesPerPixel;
        }

        this.rowOffset = offset;
    }

    /// <summary>
    /// Writes the 32-bit pixels.
    /// </summary>
    /// <param name="pixels">The pixels.</param>
    /// <param name="index">The index of the first pixel.</param>
    /// <param name="count">The pixel count.</param>
    protected override void WriteRow(int[] pixels, int index, int count)
    {
        byte[] buffer = this.rowBuffer;
        int offset = this.rowOffset;
        for (int i = 0; i < count; i++)
        {
            int pixel = pixels[index++];
            int alpha = pixel >> 24 & 255;
            int red = pixel >> 16 & 255;
            int green = pixel >> 8 & 255;
            int blue = pixel & 255;
            if (this.is16Bit)
            {
                // An 8-bit sample goes into the high byte with a low byte of 0, so 255 becomes
                // 65280, not 65535.
                buffer[offset + 6] = (byte)alpha;
                buffer[offset + 7] = 0;
                if (this.isAssociatedAlpha)
                {
                    // With associated alpha the 8-bit colors are premultiplied: red 200 at alpha
                    // 128 becomes 100.
                    red = red * alpha / 255;
                    green = green * alpha / 255;
                    blue = blue * alpha / 255;
                }
            }

            buffer[offset] = (byte)red;
            buffer[offset + 1] = 0;
            buffer[offset + 2] = (byte)green;
            buffer[offset + 3] = 0;
            buffer[offset + 4] = (byte)blue;
            buffer[offset + 5] = 0;
            offset += this.bytesPerPixel;
        }

        this.rowOffset = offset;
    }
}
