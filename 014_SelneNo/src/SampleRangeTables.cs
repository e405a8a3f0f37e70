/*
 * Builds clamping lookup tables. Reading at SampleRangeLimitOffset plus a sample gives the sample
 * when it is in range, the maximum just above that, and zero below it. One method builds a byte
 * table for 8-bit samples, the other a short table for 12-bit samples.
 */
using System;

/// <summary>
/// Generates sample range limit lookup tables.
/// </summary>
internal static class SampleRangeTables
{
    /// <summary>
    /// Gets the decode data for 8bpp pixels.
    /// </summary>
    /// <returns>Lookup table.</returns>
    public static LookupTable CreateRangeTable8Bit()
    {
        int index;
        int sample;
        byte[] c;
        int i;
        LookupTable decodeTable;

        decodeTable = default(LookupTable);

        // The offset of 256 leaves 256 default zeros below, so sample -5 reads c[251] = 0.
        c = new byte[256 + 1024 + 128];
        index = 256;
        decodeTable.SampleRangeLimitOffset = index;

        for (sample = 0; sample <= 255; sample++)
        {
            c[index + sample] = (byte)sample;
        }

        index += 128;
        // These writes fill c[512..895] with 255, so sample 300 reads c[556] = 255.
        for (i = 128; i < 512; i++)
        {
            c[index + i] = 255;
        }

        // The next 384 entries are zeroed, as are the trailing ones left at default.
        Array.Clear(c, index + 512, 384);
        decodeTable.Table = c;
        decodeTable.Table12Bit = null;
        return decodeTable;
    }

    /// <summary>
    /// Gets the decode data for 12bpp pixels.
    /// </summary>
    /// <returns>Lookup table.</returns>
    public static LookupTable CreateRangeTable12Bit()
    {
        int index;
        int sample;
        short[] c;
        int i;
        LookupTable decodeTable;

        decodeTable = default(LookupTable);

        decodeTable.SampleRangeLimitOffset = 4096;
        c = new short[22528];
        index = 4096;
        for (sample = 0; sample <= 4095; sample++)
        {
            c[index + sample] = (short)sample;
        }

        // Same layout at 12 bits: identity up to 4095, then 6144 entries of 4095, then zeros.
        index += 2048;
        for (i = 2048; i < 8192; i++)
        {
            c[index + i] = 4095;
        }

        Array.Clear(c, index + 8192, 6144);
        decodeTable.Table = null;
        decodeTable.Table12Bit = c;
        return decodeTable;
    }
}
