using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class SixteenBitToArgbDecoder : BitPackedPixelWriter
{
    private readonly bool isLittleEndian;

    private readonly int bytesPerPixel;

    /// <summary>
    /// Initializes a new instance of the <see cref="SixteenBitToArgbDecoder"/> class.
    /// </summary>
    /// <param name="bitsPerPixel">The bits per pixel.</param>
    /// <param name="bitsPerSample">The bits per sample.</param>
    /// <param name="pixelsCount">The pixels count.</param>
    /// <param name="imageRectangle">The image rectangle.</param>
    /// <param name="tiffByteOrder">The byte order.</param>
    public SixteenBitToArgbDecoder(int bitsPerPixel, int bitsPerSample, int pixelsCount, Rectangle imageRectangle, TiffByteOrder tiffByteOrder)
        : base(bitsPerPixel, bitsPerSample, pixelsCount, imageRectangle)
    {
        this.isLittleEndian = tiffByteOrder == TiffByteOrder.LittleEndian;
        this.bytesPerPixel = bitsPerPixel / 8;
    }

    /// <summary>
    /// Writes the curr array.
    /// </summary>
    /// <param name="currArray">The curr array.</param>
    /// <param name="currCounter">The curr counter.</param>
    /// <param name="buffer">The buffer.</param>
    /// <param name="bufferOffset">The buffer offset.</param>
    /// <param name="length">The length.</param>
    /// <param name="elementsCount">The elements count.</param>
    protected override void WritePixels(object currArray, ref int currCounter, byte[] buffer, int bufferOffset, int length, int elementsCount)
    {
        var pixels = (int[])currArray;
        var reverseBytes = this.isLittleEndian;

        const float conv = 0.003891050583657587f;

        for (var i = 0; i < elementsCount; i++)
        {
            int red, green, blue, alpha;

            if (reverseBytes)
            {
                red = (buffer[bufferOffset + 1] << 8) | buffer[bufferOffset];
                green = (buffer[bufferOffset + 3] << 8) | buffer[bufferOffset + 2];
                blue = (buffer[bufferOffset + 5] << 8) | buffer[bufferOffset + 4];
                alpha = (buffer[bufferOffset + 7] << 8) | buffer[bufferOffset + 6];
            }
            else
            {
                red = (buffer[bufferOffset] << 8) | buffer[bufferOffset + 1];
                green = (buffer[bufferOffset + 2] << 8) | buffer[bufferOffset + 3];
                blue = (buffer[bufferOffset + 4] << 8) | buffer[bufferOffset + 5];
                alpha = (buffer[bufferOffset + 6] << 8) | buffer[bufferOffset + 7];
            }

            // reconstitute R/G/B with 16-bit precision
            if (alpha != 0)
            {
                var scale = (float)65535 / alpha;
                red = (int)((red * scale) + 0.5);
                green = (int)((green * scale) + 0.5);
                blue = (int)((blue * scale) + 0.5);
            }

            // scale each channel to 8 bits and clamp it at 255
            red = (int)((red * conv) + 0.5f);
            green = (int)((green * conv) + 0.5f);
            blue = (int)((blue * conv) + 0.5f);
            alpha = (int)((alpha * conv) + 0.5f);
            if (alpha > 255)
            {
                alpha = 255;
            }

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

            var value = (alpha << 24) | (red << 16) | (green << 8) | blue;
            pixels[currCounter++] = value;
            bufferOffset += this.bytesPerPixel;
        }
    }
}
