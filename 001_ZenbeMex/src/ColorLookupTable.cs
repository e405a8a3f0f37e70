/*
 * Turns three 0–255 channel values into three bytes through precomputed tables. BuildTables fills
 * per-channel tables, partly in 16.16 fixed point, from three weights and six range values.
 * Transform then sums table entries and saturates each sum through clampTable. BuildTables must
 * run first: until then every array is zero, so each output is 0.
 */
using System;

sealed class ColorLookupTable
{
    const int TableLength = 1024;
    const int ClampOffset = 256;
    const int SaturationStart = 512;
    const int SaturationLength = 512;
    const int FixedOne = 65536;
    const int ChannelCount = 256;

    /// <summary>
    /// Index ClampOffset + v saturates v: -256..-1 give 0, 0..255 give v, and 256..767 give 255.
    /// For example, v = 300 reads index 556 and yields 255.
    /// </summary>
    private byte[] clampTable;
    private int[] blueToFirst;
    private int[] greenToThird;
    private int[] blueToSecond;
    private int[] greenToSecond;
    private int[] redBase;

    public ColorLookupTable()
    {
        clampTable = new byte[TableLength];
        blueToFirst = new int[ChannelCount];
        greenToThird = new int[ChannelCount];
        blueToSecond = new int[ChannelCount];
        greenToSecond = new int[ChannelCount];
        redBase = new int[ChannelCount];
    }

    public void BuildTables(float[] weights, float[] ranges)
    {
        System.Array.Clear(clampTable, 0, ClampOffset);

        int i;
        for (i = 0; i < ChannelCount; i++)
            clampTable[ClampOffset + i] = (byte)i;

        int firstSaturated = SaturationStart;
        int lastIndex = firstSaturated + SaturationLength;
        for (int k = firstSaturated; k < lastIndex; k++)
            clampTable[k] = 0xff;

        float weight1 = weights[0];
        float weight2 = weights[1];
        float weight3 = weights[2];

        float factor1 = 2 - (2 * weight1);
        int firstScale = ToFixed(factor1);
        int secondScaleFromBlue = -ToFixed((weight1 * factor1) / weight2);

        float factor3 = 2 - (2 * weight3);
        int thirdScale = ToFixed(factor3);
        int secondScaleFromGreen = -ToFixed((weight3 * factor3) / weight2);

        int level;
        int blueDelta;
        int greenDelta;
        for (i = 0, level = -128; i < ChannelCount; ++i, ++level)
        {
            blueDelta = Interpolate(level, (ranges[4] - 128), (ranges[5] - 128), 127);
            greenDelta = Interpolate(level, (ranges[2] - 128), (ranges[3] - 128), 127);

            blueToFirst[i] = (firstScale * blueDelta + (1 << 15)) >> 16;
            greenToThird[i] = (thirdScale * greenDelta + (1 << 15)) >> 16;
            blueToSecond[i] = secondScaleFromBlue * blueDelta;
            // The +(1 << 15) rounding bias sits only in greenToSecond, so the sum with
            // blueToSecond is rounded once when Transform shifts it right by 16.
            greenToSecond[i] = secondScaleFromGreen * greenDelta + (1 << 15);
            // With ranges[0] = 0 and ranges[1] = 255 this is the identity: entry i is i.
            redBase[i] = Interpolate(level + 128, ranges[0], ranges[1], 255);
        }
    }

    public void Transform(int red, int green, int blue, out int h, out int s, out int v)
    {
        red = Min(red, 255);
        green = Clamp(green, 0, 255);
        blue = Clamp(blue, 0, 255);

        h = clampTable[ClampOffset + redBase[red] + blueToFirst[blue]];
        s = clampTable[ClampOffset + redBase[red] + ((greenToSecond[green] + blueToSecond[blue]) >> 16)];
        v = clampTable[ClampOffset + redBase[red] + greenToThird[green]];
    }

    static int ToFixed(float value)
    {
        return ((int)(value * FixedOne + 0.5));
    }

    static int Interpolate(int value, float low, float high, float scale)
    {
        // A linear map truncated to an integer. When the integer part of high − low is 0, the
        // divisor becomes 1 so there is no division by zero.
        return (int)(((value - (int)low) * scale) / ((int)(high - low) != 0 ? (high - low) : 1));
    }

    static int Clamp(int value, int min, int max)
    {
        if (value >= min)
        {
            if (value <= max)
                return value;
            else
                return max;
        }
        else
            return min;
    }

    static int Min(int first, int second)
    {
        if (first <= second)
            return first;
        else
            return second;
    }
}
