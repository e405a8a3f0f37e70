/*
 * Holds the frame parameters of a scan and turns luma and two chroma planes into red, green and
 * blue planes. The parameters are set from outside through setters. ResolveSamplingMode then
 * compares the first three components' Alpha and Beta values to pick a 4:2:0, 4:2:2 or 4:4:4
 * layout, or marks the scan as grayscale. Each layout has a converter in two forms, one over int
 * arrays and one over IList<int>, with identical logic. Every converter sends each pixel through
 * ConvertPixel, which does the colour arithmetic and clamping.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the frame parameters of a JPEG scan and converts YCbCr samples to RGB.
/// </summary>
internal sealed partial class JpegScanDecoder
{
    private uint width;

    private uint height;

    private uint samplingX;

    private uint samplingY;

    private uint componentCount;

    private DecoderState4 state;

    private RecordState4[] components;

    private byte[] buffer;

    private uint restartInterval;

    public uint GetWidth() { return width; }

    public void SetWidth(uint value) { width = value; }

    public uint GetHeight() { return height; }

    public void SetHeight(uint value) { height = value; }

    public uint GetSamplingX() { return samplingX; }

    public void SetSamplingX(uint value) { samplingX = value; }

    public uint GetSamplingY() { return samplingY; }

    public void SetSamplingY(uint value) { samplingY = value; }

    public uint GetComponentCount() { return componentCount; }

    public void SetComponentCount(uint value) { componentCount = value; }

    public DecoderState4 GetState() { return state; }

    public void SetState(DecoderState4 value) { state = value; }

    public RecordState4[] GetComponents() { return components; }

    public void SetComponents(RecordState4[] value) { components = value; }

    public byte[] GetBuffer() { return buffer; }

    public void SetBuffer(byte[] value) { buffer = value; }

    public uint GetRestartInterval() { return restartInterval; }

    public void SetRestartInterval(uint value) { restartInterval = value; }

    /// <summary>
    /// Must run after the component count and the components array are set. When the count is three
    /// or more, it reads components[0] to components[2], so the array needs at least three entries.
    /// Only those three are compared.
    /// </summary>
    public void ResolveSamplingMode(CacheNode cache)
    {
        // With one or two components, the method returns at once: components is never read and no
        // sampling mode is applied.
        if (GetComponentCount() < 3u)
        {
            state = DecoderState4.Grayscale;
            return;
        }
        // 4:2:0 is chosen when component 0 has Alpha 1 and Beta 1, and components 1 and 2 both
        // have Alpha 2 and Beta 2.
        if (components[0].GetAlpha() == 1u && components[1].GetAlpha() == 2u && components[2].GetAlpha() == 2u && components[0].GetBeta() == 1u && components[1].GetBeta() == 2u && components[2].GetBeta() == 2u)
        {
            ApplySamplingMode(SamplingMode.Yuv420, cache);
        }
        else if (components[0].GetAlpha() == 1u && components[1].GetAlpha() == 2u && components[2].GetAlpha() == 2u && components[0].GetBeta() == 1u && components[1].GetBeta() == 1u && components[2].GetBeta() == 1u)
        {
            ApplySamplingMode(SamplingMode.Yuv422, cache);
        }
        else
        {
            // The only remaining accepted layout has every Alpha and Beta equal to 1. Any other
            // combination, such as a component 0 with Alpha 2, throws here and leaves state
            // unchanged.
            if (components[0].GetAlpha() != 1u || components[1].GetAlpha() != 1u || components[2].GetAlpha() != 1u || components[0].GetBeta() != 1u || components[1].GetBeta() != 1u || components[2].GetBeta() != 1u)
            {
                throw new JpegFormatException(ResourceStrings2.GetString(-923672710));
            }
            ApplySamplingMode(SamplingMode.Yuv444, cache);
        }
        // This line runs only if ApplySamplingMode returned normally, so a throw there also leaves
        // state as it was.
        state = DecoderState4.Color;
    }

    /// <summary>
    /// Both chroma values are first shifted by center so that they become signed differences. Each
    /// output channel is truncated toward zero and clamped into 0..maxValue. With center 128,
    /// maxValue 255, luma 100, blueDiff 128 and redDiff 200, the differences are 0 and 72. Red is
    /// 100 + (int)100.944 = 200, green is 100 - (int)51.408 = 49, and blue is 100. With luma 250
    /// and the same chroma, red would be 350 and is clamped to 255.
    /// </summary>
    private static void ConvertPixel(int center, int maxValue, int luma, int blueDiff, int redDiff, out int red, out int green, out int blue)
    {
        blueDiff -= center;
        redDiff -= center;
        red = luma + (int)(1.402 * redDiff);
        if (red < 0)
        {
            red = 0;
        }
        else if (red > maxValue)
        {
            red = maxValue;
        }
        green = luma - (int)(0.344 * blueDiff + 0.714 * redDiff);
        if (green < 0)
        {
            green = 0;
        }
        else if (green > maxValue)
        {
            green = maxValue;
        }
        blue = luma + (int)(1.772 * blueDiff);
        if (blue < 0)
        {
            blue = 0;
        }
        else if (blue > maxValue)
        {
            blue = maxValue;
        }
    }

    /// <summary>
    /// Each chroma sample covers a 2x2 block of pixels. pixelIndex points at the block's top-left
    /// pixel. The pixel below (index + columns) is skipped on the last row, and the pixel to the
    /// right is skipped on the last column, so odd sizes work. After each pair of rows, pixelIndex
    /// jumps by columns past the row already filled as "below". For 3 rows and 3 columns, the first
    /// row pair writes pixels 0,3,1,4 and then 2,5. The last row writes 6,7 and then 8, using
    /// chroma samples 0 to 3.
    /// </summary>
    private static void Convert420(int rows, int columns, int center, int maxValue, int[] lumaPlane, int[] blueDiffPlane, int[] redDiffPlane, int[] redPlane, int[] greenPlane, int[] bluePlane)
    {
        int pixelIndex = 0;
        int chromaIndex = 0;
        for (int row = 0; row < rows; row += 2)
        {
            for (int column = 0; column < columns; column += 2)
            {
                ConvertPixel(center, maxValue, lumaPlane[pixelIndex], blueDiffPlane[chromaIndex], redDiffPlane[chromaIndex], out var red, out var green, out var blue);
                redPlane[pixelIndex] = red;
                greenPlane[pixelIndex] = green;
                bluePlane[pixelIndex] = blue;
                if (row < rows - 1)
                {
                    int belowIndex = pixelIndex + columns;
                    ConvertPixel(center, maxValue, lumaPlane[belowIndex], blueDiffPlane[chromaIndex], redDiffPlane[chromaIndex], out red, out green, out blue);
                    redPlane[belowIndex] = red;
                    greenPlane[belowIndex] = green;
                    bluePlane[belowIndex] = blue;
                }
                pixelIndex++;
                if (column < columns - 1)
                {
                    ConvertPixel(center, maxValue, lumaPlane[pixelIndex], blueDiffPlane[chromaIndex], redDiffPlane[chromaIndex], out red, out green, out blue);
                    redPlane[pixelIndex] = red;
                    greenPlane[pixelIndex] = green;
                    bluePlane[pixelIndex] = blue;
                    if (row < rows - 1)
                    {
                        int belowIndex = pixelIndex + columns;
                        ConvertPixel(center, maxValue, lumaPlane[belowIndex], blueDiffPlane[chromaIndex], redDiffPlane[chromaIndex], out red, out green, out blue);
                        redPlane[belowIndex] = red;
                        greenPlane[belowIndex] = green;
                        bluePlane[belowIndex] = blue;
                    }
                    pixelIndex++;
                }
                chromaIndex++;
            }
            pixelIndex += columns;
        }
    }

    /// <summary>
    /// Same traversal as Convert420 over IList&lt;int&gt;, so any indexable list can be used. A
    /// change to one of the two methods must be made in the other as well.
    /// </summary>
    private static void Convert420List(int rows, int columns, int center, int maxValue, IList<int> lumaPlane, IList<int> blueDiffPlane, IList<int> redDiffPlane, IList<int> redPlane, IList<int> greenPlane, IList<int> bluePlane)
    {
        int pixelIndex = 0;
        int chromaIndex = 0;
        for (int row = 0; row < rows; row += 2)
        {
            for (int column = 0; column < columns; column += 2)
            {
                ConvertPixel(center, maxValue, lumaPlane[pixelIndex], blueDiffPlane[chromaIndex], redDiffPlane[chromaIndex], out var red, out var green, out var blue);
                redPlane[pixelIndex] = red;
                greenPlane[pixelIndex] = green;
                bluePlane[pixelIndex] = blue;
                if (row < rows - 1)
                {
                    int belowIndex = pixelIndex + columns;
                    ConvertPixel(center, maxValue, lumaPlane[belowIndex], blueDiffPlane[chromaIndex], redDiffPlane[chromaIndex], out red, out green, out blue);
                    redPlane[belowIndex] = red;
                    greenPlane[belowIndex] = green;
                    bluePlane[belowIndex] = blue;
                }
                pixelIndex++;
                if (column < columns - 1)
                {
                    ConvertPixel(center, maxValue, lumaPlane[pixelIndex], blueDiffPlane[chromaIndex], redDiffPlane[chromaIndex], out red, out green, out blue);
                    redPlane[pixelIndex] = red;
                    greenPlane[pixelIndex] = green;
                    bluePlane[pixelIndex] = blue;
                    if (row < rows - 1)
                    {
                        int belowIndex = pixelIndex + columns;
                        ConvertPixel(center, maxValue, lumaPlane[belowIndex], blueDiffPlane[chromaIndex], redDiffPlane[chromaIndex], out red, out green, out blue);
                        redPlane[belowIndex] = red;
                        greenPlane[belowIndex] = green;
                        bluePlane[belowIndex] = blue;
                    }
                    pixelIndex++;
                }
                chromaIndex++;
            }
            pixelIndex += columns;
        }
    }

    /// <summary>
    /// Each chroma sample is shared by two horizontally adjacent pixels, and every step writes both
    /// of them. pixelIndex is never adjusted between rows. For 2 rows and 4 columns, pixels 0 to 7
    /// use chroma samples 0,0,1,1,2,2,3,3.
    /// </summary>
    private static void Convert422(int rows, int columns, int center, int maxValue, int[] lumaPlane, int[] blueDiffPlane, int[] redDiffPlane, int[] redPlane, int[] greenPlane, int[] bluePlane)
    {
        int pixelIndex = 0;
        int chromaIndex = 0;
        for (int row = 0; row < rows; row++)
        {
            for (int column = 0; column < columns; column += 2)
            {
                ConvertPixel(center, maxValue, lumaPlane[pixelIndex], blueDiffPlane[chromaIndex], redDiffPlane[chromaIndex], out var red, out var green, out var blue);
                redPlane[pixelIndex] = red;
                greenPlane[pixelIndex] = green;
                bluePlane[pixelIndex++] = blue;
                ConvertPixel(center, maxValue, lumaPlane[pixelIndex], blueDiffPlane[chromaIndex], redDiffPlane[chromaIndex], out red, out green, out blue);
                redPlane[pixelIndex] = red;
                greenPlane[pixelIndex] = green;
                bluePlane[pixelIndex++] = blue;
                chromaIndex++;
            }
        }
    }

    /// <summary>
    /// IList&lt;int&gt; form of Convert422, with the same index walk.
    /// </summary>
    private static void Convert422List(int rows, int columns, int center, int maxValue, IList<int> lumaPlane, IList<int> blueDiffPlane, IList<int> redDiffPlane, IList<int> redPlane, IList<int> greenPlane, IList<int> bluePlane)
    {
        int pixelIndex = 0;
        int chromaIndex = 0;
        for (int row = 0; row < rows; row++)
        {
            for (int column = 0; column < columns; column += 2)
            {
                ConvertPixel(center, maxValue, lumaPlane[pixelIndex], blueDiffPlane[chromaIndex], redDiffPlane[chromaIndex], out var red, out var green, out var blue);
                redPlane[pixelIndex] = red;
                greenPlane[pixelIndex] = green;
                bluePlane[pixelIndex++] = blue;
                ConvertPixel(center, maxValue, lumaPlane[pixelIndex], blueDiffPlane[chromaIndex], redDiffPlane[chromaIndex], out red, out green, out blue);
                redPlane[pixelIndex] = red;
                greenPlane[pixelIndex] = green;
                bluePlane[pixelIndex++] = blue;
                chromaIndex++;
            }
        }
    }

    /// <summary>
    /// One chroma sample per pixel: pixelIndex and chromaIndex always advance together, and count
    /// is the total number of pixels.
    /// </summary>
    private static void Convert444(int count, int center, int maxValue, int[] lumaPlane, int[] blueDiffPlane, int[] redDiffPlane, int[] redPlane, int[] greenPlane, int[] bluePlane)
    {
        int pixelIndex = 0;
        int chromaIndex = 0;
        for (int i = 0; i < count; i++)
        {
            ConvertPixel(center, maxValue, lumaPlane[pixelIndex], blueDiffPlane[chromaIndex], redDiffPlane[chromaIndex], out var red, out var green, out var blue);
            redPlane[pixelIndex] = red;
            greenPlane[pixelIndex] = green;
            bluePlane[pixelIndex++] = blue;
            chromaIndex++;
        }
    }

    /// <summary>
    /// IList&lt;int&gt; form of Convert444, with the same index walk.
    /// </summary>
    private static void Convert444List(int count, int center, int maxValue, IList<int> lumaPlane, IList<int> blueDiffPlane, IList<int> redDiffPlane, IList<int> redPlane, IList<int> greenPlane, IList<int> bluePlane)
    {
        int pixelIndex = 0;
        int chromaIndex = 0;
        for (int i = 0; i < count; i++)
        {
            ConvertPixel(center, maxValue, lumaPlane[pixelIndex], blueDiffPlane[chromaIndex], redDiffPlane[chromaIndex], out var red, out var green, out var blue);
            redPlane[pixelIndex] = red;
            greenPlane[pixelIndex] = green;
            bluePlane[pixelIndex++] = blue;
            chromaIndex++;
        }
    }
}
