using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

/// <summary>
/// The 16 bits per channel RGBA reader.
/// </summary>
internal sealed class SixteenBitRgbaDecoder : PackedPixelReader
{
    /// <summary>
    /// The bytes count.
    /// </summary>
    private readonly int bytesPerPixel;

    /// <summary>
    /// The is little endian.
    /// </summary>
    private readonly bool isLittleEndian;

    /// <summary>
    /// Initializes a new instance of the <see cref="SixteenBitRgbaDecoder" /> class.
    /// </summary>
    /// <param name="bpp">
    /// The bpp.
    /// </param>
    /// <param name="width">
    /// The width.
    /// </param>
    /// <param name="stride">
    /// The stride.
    /// </param>
    /// <param name="rect">
    /// The rect.
    /// </param>
    /// <param name="order">
    /// The order.
    /// </param>
    public SixteenBitRgbaDecoder(int bpp, int width, int stride, Rectangle rect, TiffByteOrder order) : base(bpp, width, stride, rect)
    {
        // Any byte order other than little-endian is read as big-endian.
        this.isLittleEndian = order == TiffByteOrder.LittleEndian;
        // Example: 64 bits per pixel gives an 8-byte step. The reads below always use the first 8
        // bytes of each pixel.
        this.bytesPerPixel = bpp / 8;
    }

    /// <summary>
    /// The resolve sample values.
    /// </summary>
    /// <param name="rgbData">
    /// The rgb data.
    /// </param>
    /// <param name="dataIndex">
    /// The data index.
    /// </param>
    /// <param name="sourceData">
    /// The source data.
    /// </param>
    /// <param name="sourceDataIndex">
    /// The source data index.
    /// </param>
    /// <param name="scanLineOffset">
    /// The scan line offset.
    /// </param>
    /// <param name="columnsCount">
    /// The columns count.
    /// </param>
    protected override void CopyPixels(
        object rgbData,
        ref int dataIndex,
        byte[] sourceData,
        int sourceDataIndex,
        int scanLineOffset,
        int columnsCount)
    {
        var rgba = (int[])rgbData;
        var isLittleEndian = this.isLittleEndian;

        // Scales 16-bit samples to 8 bits. 65535 times this factor is about 255.0, and 32768
        // becomes 128 after rounding.
        const float a = 0.0038910506f;

        for (var x = 0; x < columnsCount; x++)
        {
            int greenInt;
            int blueInt;
            int alphaInt;
            int redInt;

            if (isLittleEndian)
            {
                redInt = (sourceData[sourceDataIndex + 1] << 8) | sourceData[sourceDataIndex];
                greenInt = (sourceData[sourceDataIndex + 3] << 8) | sourceData[sourceDataIndex + 2];
                blueInt = (sourceData[sourceDataIndex + 5] << 8) | sourceData[sourceDataIndex + 4];
                alphaInt = (sourceData[sourceDataIndex + 7] << 8) | sourceData[sourceDataIndex + 6];
            }
            else
            {
                redInt = (sourceData[sourceDataIndex] << 8) | sourceData[sourceDataIndex + 1];
                greenInt = (sourceData[sourceDataIndex + 2] << 8) | sourceData[sourceDataIndex + 3];
                blueInt = (sourceData[sourceDataIndex + 4] << 8) | sourceData[sourceDataIndex + 5];
                alphaInt = (sourceData[sourceDataIndex + 6] << 8) | sourceData[sourceDataIndex + 7];
            }

            // Adding 0.5 before truncation rounds to the nearest integer, since these values are
            // never negative.
            var red = (int)((redInt * a) + 0.5f);
            var green = (int)((greenInt * a) + 0.5f);
            var blue = (int)((blueInt * a) + 0.5f);
            var alpha = (int)((alphaInt * a) + 0.5f);

            // Clamping keeps each channel within one byte, so a float rounding result cannot spill
            // into the neighbouring channel when packed.
            if (alpha > 0xFF)
            {
                alpha = 0xFF;
            }

            if (red > 0xFF)
            {
                red = 0xFF;
            }

            if (green > 0xFF)
            {
                green = 0xFF;
            }

            if (blue > 0xFF)
            {
                blue = 0xFF;
            }

            // Pixels are packed as ARGB with alpha in the top byte, so opaque pixels give a
            // negative int. dataIndex advances through the ref, so the caller continues after this
            // run.
            rgba[dataIndex++] = (alpha << 24) | (red << 16) | (green << 8) | blue;

            sourceDataIndex += this.bytesPerPixel;
        }
    }
}
