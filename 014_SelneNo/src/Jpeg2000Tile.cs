/*
 * Holds one JPEG 2000 tile: its corner coordinates, component channels, raw data and a decode
 * state, each behind a get and set pair. ResolveColorSpace compares the Cell1 and Cell2 values of
 * the first three components against three fixed patterns. It then converts the tile with the
 * matching color space kind and marks it Converted. The static helpers turn Y, Cb and Cr planes
 * into red, green and blue planes through one shared per-pixel formula, and each comes in an array
 * version and an IList version with the same arithmetic. Dispose releases the channel objects.
 */
using System;
using System.Collections.Generic;

[Configuration(FormatKind.Jpeg2000)]
internal sealed partial class Jpeg2000Tile : IDisposable
{
    [Serialized]
    private uint tileX0;
    [Serialized]
    private uint tileY0;
    [Serialized]
    private uint tileX1;
    [Serialized]
    private uint tileY1;
    [Serialized]
    private uint componentCount;
    /// <summary>
    /// ResolveColorSpace sets this to NotConverted or Converted, and leaves it unchanged when it
    /// throws.
    /// </summary>
    [Serialized]
    private DecodeState2 state;
    /// <summary>
    /// Channel objects owned by the tile and disposed with it; the first three drive color-space
    /// detection.
    /// </summary>
    [Serialized]
    private ChannelMask[] components;
    [Serialized]
    private byte[] rawData;
    [Serialized]
    private uint dataLength;

    [DefaultConstructor]
    public Jpeg2000Tile()
    {
    }

    public uint GetTileX0()
    {
        return tileX0;
    }

    public void SetTileX0(uint value)
    {
        tileX0 = value;
    }

    public uint GetTileY0()
    {
        return tileY0;
    }

    public void SetTileY0(uint value)
    {
        tileY0 = value;
    }

    public uint GetTileX1()
    {
        return tileX1;
    }

    public void SetTileX1(uint value)
    {
        tileX1 = value;
    }

    public uint GetTileY1()
    {
        return tileY1;
    }

    public void SetTileY1(uint value)
    {
        tileY1 = value;
    }

    public uint GetComponentCount()
    {
        return componentCount;
    }

    public void SetComponentCount(uint value)
    {
        componentCount = value;
    }

    public DecodeState2 GetState()
    {
        return state;
    }

    public void SetState(DecodeState2 value)
    {
        state = value;
    }

    public ChannelMask[] GetComponents()
    {
        return components;
    }

    public void SetComponents(ChannelMask[] value)
    {
        components = value;
    }

    public byte[] GetRawData()
    {
        return rawData;
    }

    public void SetRawData(byte[] value)
    {
        rawData = value;
    }

    public uint GetDataLength()
    {
        return dataLength;
    }

    public void SetDataLength(uint value)
    {
        dataLength = value;
    }

    public void Dispose()
    {
        // A null array and null entries are skipped, and the array itself is kept rather than
        // cleared.
        if (this.GetComponents() != null)
        {
            foreach (ChannelMask _ in this.GetComponents())
            {
                if (_ != null) _.Dispose();
            }
        }
    }

    public void ResolveColorSpace(MemoryTracker memoryTracker)
    {
        // With fewer than three components, such as a single-component tile, conversion is skipped
        // and the tile is marked NotConverted without reading the components.
        if (this.GetComponentCount() < 3U)
        {
            this.SetState(DecodeState2.NotConverted);
            return;
        }

        // Cell1 values 1,2,2 with Cell2 values 1,2,2 select 4:2:0; Cell1 values 1,2,2 with all
        // Cell2 values 1 select 4:2:2; all six values equal to 1 select 4:4:4. Only the first
        // three components are checked, and any other combination throws and leaves the state
        // unchanged.
        if (this.GetComponents()[0].GetCell1() == 1U && this.GetComponents()[1].GetCell1() == 2U && this.GetComponents()[2].GetCell1() == 2U && this.GetComponents()[0].GetCell2() == 1U && this.GetComponents()[1].GetCell2() == 2U && this.GetComponents()[2].GetCell2() == 2U)
        {
            ConvertColorSpace(ColorSpaceKind.YCbCr420, memoryTracker);
        }
        else if (this.GetComponents()[0].GetCell1() == 1U && this.GetComponents()[1].GetCell1() == 2U && this.GetComponents()[2].GetCell1() == 2U && this.GetComponents()[0].GetCell2() == 1U && this.GetComponents()[1].GetCell2() == 1U && this.GetComponents()[2].GetCell2() == 1U)
        {
            ConvertColorSpace(ColorSpaceKind.YCbCr422, memoryTracker);
        }
        else if (this.GetComponents()[0].GetCell1() == 1U && this.GetComponents()[1].GetCell1() == 1U && this.GetComponents()[2].GetCell1() == 1U && this.GetComponents()[0].GetCell2() == 1U && this.GetComponents()[1].GetCell2() == 1U && this.GetComponents()[2].GetCell2() == 1U)
        {
            ConvertColorSpace(ColorSpaceKind.YCbCr444, memoryTracker);
        }
        else
        {
            throw new SelneNo.FileFormats.Jpeg2000.Jpeg2000CustomException("Error! Unsupported color space!");
        }

        this.SetState(DecodeState2.Converted);
    }

    /// <summary>
    /// Centers Cb and Cr by subtracting the offset, then computes red = Y + 1.402 Cr, green = Y -
    /// (0.344 Cb + 0.714 Cr) and blue = Y + 1.772 Cb. Each product is truncated toward zero and
    /// each result is clamped to 0..maxValue. For example, with offset 128, maxValue 255, Y 100, Cb
    /// 128 and Cr 200, Cr becomes 72, red is 100 + 100 = 200, green is 100 - 51 = 49 and blue stays
    /// 100.
    /// </summary>
    static void ConvertYCbCrToRgb(int offset, int maxValue, int luma, int cb, int cr, out int red, out int green, out int blue)
    {
        cb -= offset;
        cr -= offset;
        red = luma + (int)(1.402 * cr);

        if (red < 0)
        {
            red = 0;
        }
        else if (red > maxValue)
        {
            red = maxValue;
        }

        green = luma - (int)(0.344 * cb + 0.714 * cr);

        if (green < 0)
        {
            green = 0;
        }
        else if (green > maxValue)
        {
            green = maxValue;
        }

        blue = luma + (int)(1.772 * cb);

        if (blue < 0)
        {
            blue = 0;
            // Returning here only skips the upper clamp, which a negative value cannot need.
            return;
        }

        if (blue > maxValue)
        {
            blue = maxValue;
        }
    }

    /// <summary>
    /// Each chroma sample covers a 2x2 block: the current pixel, the one below it at pixel + width,
    /// the next pixel, and the one below that. For width 4 and height 2, chroma 0 fills pixels 0,
    /// 4, 1 and 5, and chroma 1 fills 2, 6, 3 and 7. The chroma planes therefore hold ceil(width/2)
    /// * ceil(height/2) samples.
    /// </summary>
    static void ConvertYCbCr420(int height, int width, int offset, int maxValue, int[] luma, int[] cb, int[] cr, int[] red, int[] green, int[] blue)
    {
        int pixel = 0;
        int chroma = 0;

        for (int row = 0; row < height; row += 2)
        {
            for (int column = 0; column < width; column += 2)
            {
                int redValue;
                int greenValue;
                int blueValue;
                ConvertYCbCrToRgb(offset, maxValue, luma[pixel], cb[chroma], cr[chroma], out redValue, out greenValue, out blueValue);
                red[pixel] = redValue;
                green[pixel] = greenValue;
                blue[pixel] = blueValue;

                // When the height is odd, the last row pair has no row below it, so the lower
                // pixel is skipped.
                if (row < height - 1)
                {
                    int below = pixel + width;
                    ConvertYCbCrToRgb(offset, maxValue, luma[below], cb[chroma], cr[chroma], out redValue, out greenValue, out blueValue);
                    red[below] = redValue;
                    green[below] = greenValue;
                    blue[below] = blueValue;
                }

                pixel++;

                // When the width is odd, the last column has no right neighbour, so pixel is not
                // advanced a second time; after a row of width 3 it stands at 3, the start of the
                // next row.
                if (column < width - 1)
                {
                    ConvertYCbCrToRgb(offset, maxValue, luma[pixel], cb[chroma], cr[chroma], out redValue, out greenValue, out blueValue);
                    red[pixel] = redValue;
                    green[pixel] = greenValue;
                    blue[pixel] = blueValue;

                    if (row < height - 1)
                    {
                        int below = pixel + width;
                        ConvertYCbCrToRgb(offset, maxValue, luma[below], cb[chroma], cr[chroma], out redValue, out greenValue, out blueValue);
                        red[below] = redValue;
                        green[below] = greenValue;
                        blue[below] = blueValue;
                    }

                    pixel++;
                }

                chroma++;
            }

            // Skips the second row of the pair, which was already written through pixel + width;
            // with width 4, pixel moves from 4 to 8.
            pixel += width;
        }
    }

    /// <summary>
    /// Performs the same walk as the array overload, using IList inputs and outputs.
    /// </summary>
    static void ConvertYCbCr420(int height, int width, int offset, int maxValue, IList<int> luma, IList<int> cb, IList<int> cr, IList<int> red, IList<int> green, IList<int> blue)
    {
        int pixel = 0;
        int chroma = 0;

        for (int row = 0; row < height; row += 2)
        {
            for (int column = 0; column < width; column += 2)
            {
                int redValue;
                int greenValue;
                int blueValue;
                ConvertYCbCrToRgb(offset, maxValue, luma[pixel], cb[chroma], cr[chroma], out redValue, out greenValue, out blueValue);
                red[pixel] = redValue;
                green[pixel] = greenValue;
                blue[pixel] = blueValue;

                if (row < height - 1)
                {
                    int below = pixel + width;
                    ConvertYCbCrToRgb(offset, maxValue, luma[below], cb[chroma], cr[chroma], out redValue, out greenValue, out blueValue);
                    red[below] = redValue;
                    green[below] = greenValue;
                    blue[below] = blueValue;
                }

                pixel++;

                if (column < width - 1)
                {
                    ConvertYCbCrToRgb(offset, maxValue, luma[pixel], cb[chroma], cr[chroma], out redValue, out greenValue, out blueValue);
                    red[pixel] = redValue;
                    green[pixel] = greenValue;
                    blue[pixel] = blueValue;

                    if (row < height - 1)
                    {
                        int below = pixel + width;
                        ConvertYCbCrToRgb(offset, maxValue, luma[below], cb[chroma], cr[chroma], out redValue, out greenValue, out blueValue);
                        red[below] = redValue;
                        green[below] = greenValue;
                        blue[below] = blueValue;
                    }

                    pixel++;
                }

                chroma++;
            }

            pixel += width;
        }
    }

    /// <summary>
    /// Each chroma sample serves two horizontally adjacent pixels in every row; for width 4, pixels
    /// 0 and 1 share chroma 0 and pixels 2 and 3 share chroma 1. Two pixels are written per sample,
    /// so each row uses ceil(width/2) samples and the chroma planes hold height times that number.
    /// </summary>
    static void ConvertYCbCr422(int height, int width, int offset, int maxValue, int[] luma, int[] cb, int[] cr, int[] red, int[] green, int[] blue)
    {
        int pixel = 0;
        int chroma = 0;

        for (int row = 0; row < height; row++)
        {
            for (int column = 0; column < width; column += 2)
            {
                int redValue;
                int greenValue;
                int blueValue;
                ConvertYCbCrToRgb(offset, maxValue, luma[pixel], cb[chroma], cr[chroma], out redValue, out greenValue, out blueValue);
                red[pixel] = redValue;
                green[pixel] = greenValue;
                blue[pixel++] = blueValue;
                ConvertYCbCrToRgb(offset, maxValue, luma[pixel], cb[chroma], cr[chroma], out redValue, out greenValue, out blueValue);
                red[pixel] = redValue;
                green[pixel] = greenValue;
                blue[pixel++] = blueValue;
                chroma++;
            }
        }
    }

    /// <summary>
    /// IList version of the same 4:2:2 walk.
    /// </summary>
    static void ConvertYCbCr422(int height, int width, int offset, int maxValue, IList<int> luma, IList<int> cb, IList<int> cr, IList<int> red, IList<int> green, IList<int> blue)
    {
        int pixel = 0;
        int chroma = 0;

        for (int row = 0; row < height; row++)
        {
            for (int column = 0; column < width; column += 2)
            {
                int redValue;
                int greenValue;
                int blueValue;
                ConvertYCbCrToRgb(offset, maxValue, luma[pixel], cb[chroma], cr[chroma], out redValue, out greenValue, out blueValue);
                red[pixel] = redValue;
                green[pixel] = greenValue;
                blue[pixel++] = blueValue;
                ConvertYCbCrToRgb(offset, maxValue, luma[pixel], cb[chroma], cr[chroma], out redValue, out greenValue, out blueValue);
                red[pixel] = redValue;
                green[pixel] = greenValue;
                blue[pixel++] = blueValue;
                chroma++;
            }
        }
    }

    /// <summary>
    /// Uses one chroma sample per pixel, so both indices advance together through count entries;
    /// luma, chroma and the outputs must each hold at least count values.
    /// </summary>
    static void ConvertYCbCr444(int count, int offset, int maxValue, int[] luma, int[] cb, int[] cr, int[] red, int[] green, int[] blue)
    {
        int pixel = 0;
        int chroma = 0;

        for (int i = 0; i < count; i++)
        {
            int redValue;
            int greenValue;
            int blueValue;
            ConvertYCbCrToRgb(offset, maxValue, luma[pixel], cb[chroma], cr[chroma], out redValue, out greenValue, out blueValue);
            red[pixel] = redValue;
            green[pixel] = greenValue;
            blue[pixel++] = blueValue;
            chroma++;
        }
    }

    /// <summary>
    /// IList version of the same one-to-one walk.
    /// </summary>
    static void ConvertYCbCr444(int count, int offset, int maxValue, IList<int> luma, IList<int> cb, IList<int> cr, IList<int> red, IList<int> green, IList<int> blue)
    {
        int pixel = 0;
        int chroma = 0;

        for (int i = 0; i < count; i++)
        {
            int redValue;
            int greenValue;
            int blueValue;
            ConvertYCbCrToRgb(offset, maxValue, luma[pixel], cb[chroma], cr[chroma], out redValue, out greenValue, out blueValue);
            red[pixel] = redValue;
            green[pixel] = greenValue;
            blue[pixel++] = blueValue;
            chroma++;
        }
    }
}
