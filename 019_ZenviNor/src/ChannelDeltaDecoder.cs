using System.Collections.Generic;
using ZenviNor;



/// <summary>
/// Each pixel stores red, green and blue as byte deltas from the previous pixel of the same row.
/// The running values wrap modulo 256 and are turned into RGB through the lookup table.
/// </summary>
internal sealed class ChannelDeltaDecoder : YCbCrTableBase
{
    private readonly int _sizeStride;
    private byte _rowRedInitValue;
    private byte _rowGreenInitValue;
    private byte _rowBlueInitValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChannelDeltaDecoder"/> class.
    /// </summary>
    /// <param name="xSize">The data width size.</param>
    /// <param name="ySize">The data heigth size.</param>
    /// <param name="depthBytes">The color depth.</param>
    /// <param name="bounds">The bounds where need to decode.</param>
    /// <param name="format">The TIFF info.</param>
    public ChannelDeltaDecoder(int xSize, int ySize, int depthBytes, Rectangle bounds, TiffInfo format)
        : base(xSize, ySize, depthBytes, bounds, format)
    {
        // Byte step from one pixel to the next, e.g. xSize 24 gives 3.
        _sizeStride = xSize / 8;
    }

    /// <summary>
    /// Decodes one line.
    /// </summary>
    /// <param name="colors">The colors array.</param>
    /// <param name="colorPos">The position to decode.</param>
    /// <param name="rawData">The raw data.</param>
    /// <param name="offset">The offset where begin decode.</param>
    /// <param name="rowPositionIndex">Index of the row position.</param>
    /// <param name="count">The count of pixels to decode.</param>
    protected override void WritePixels(object colors, ref int colorPos, IList<byte> rawData, int offset, int rowPositionIndex, int count)
    {
        int[] intColors = (int[])colors;

        int rowRed = _rowRedInitValue;
        int rowGreen = _rowGreenInitValue;
        int rowBlue = _rowBlueInitValue;

        int[] palleteInt = lookupTable;

        for (int i = 0; i < count; i++)
        {
            // The byte cast wraps the running sum, e.g. 250 + 10 gives 4.
            rowRed = (byte)(rawData[offset] + rowRed);
            rowGreen = (byte)(rawData[offset + 1] + rowGreen);
            rowBlue = (byte)(rawData[offset + 2] + rowBlue);
            // Each section offset up to 0x600 is indexed by a byte, so the table needs at least
            // 0x700 entries. The sums are fixed point with 16 fractional bits.
            int red = (palleteInt[rowRed] + palleteInt[rowBlue + 0x300]) >> 16;

            int green = (palleteInt[rowRed + 0x100] + palleteInt[rowGreen + 0x400] + palleteInt[rowBlue + 0x500]) >> 16;

            int blue = (palleteInt[rowRed + 0x200] + palleteInt[rowGreen + 0x600]) >> 16;

            // The summed terms can fall outside 0..255, so each channel is clamped before packing.
            if (red < 0)
            {
                red = 0;
            }
            else if (red > 255)
            {
                red = 255;
            }
            if (green < 0)
            {
                green = 0;
            }
            else if (green > 255)
            {
                green = 255;
            }
            if (blue < 0)
            {
                blue = 0;
            }
            else if (blue > 255)
            {
                blue = 255;
            }
            red = red << 16;
            green = green << 8;

            // Alpha is always opaque. The result is packed as 0xAARRGGBB.
            int rgb = unchecked((int)0xFF000000) | red | green | blue;

            intColors[colorPos++] = rgb;
            offset += _sizeStride;
        }
        // The running values are kept so the next call for the same row continues from its last
        // pixel.
        _rowRedInitValue = (byte)rowRed;
        _rowGreenInitValue = (byte)rowGreen;
        _rowBlueInitValue = (byte)rowBlue;
    }

    /// <summary>
    /// Decodes one line.
    /// </summary>
    /// <param name="rawData">The raw data.</param>
    /// <param name="offset">The offset where begin decode.</param>
    /// <param name="xIndex">Index of the x.</param>
    /// <param name="count">The count of pixels to decode.</param>
    protected override void OnSegmentWrite(IList<byte> rawData, int offset, int xIndex, int count)
    {
        // Advances the running values over pixels that produce no output. Pixels after a skipped
        // segment still decode from the correct base.
        int red;
        int green;
        int blue;
        red = _rowRedInitValue;
        green = _rowGreenInitValue;
        blue = _rowBlueInitValue;

        for (int i = 0; i < count; i++)
        {
            red = (byte)(rawData[offset] + red);
            green = (byte)(rawData[offset + 1] + green);
            blue = (byte)(rawData[offset + 2] + blue);
            offset += _sizeStride;
        }
        _rowRedInitValue = (byte)red;
        _rowGreenInitValue = (byte)green;
        _rowBlueInitValue = (byte)blue;
    }

    protected override void OnRowStart()
    {
        // Each row's deltas start from zero, so no state from the previous row carries over.
        _rowRedInitValue = 0;
        _rowGreenInitValue = 0;
        _rowBlueInitValue = 0;
    }
}
