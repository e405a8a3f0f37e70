/// <summary>
/// Packs two ints into one long and translates flag sets through arrays of such pairs: for each
/// pair whose test half is fully contained in the input, the other half is OR-ed into the result.
/// </summary>
internal static class BitPacker
{
    public static long PackInts(int high, int low)
    {
        // Masking low to 32 bits stops sign extension, so PackInts(1, -1) is 0x1FFFFFFFF.
        long h = (long)high << 32, l = low & 0xffffffff;
        return h | l;
    }

    public static int ReadLowBits(int oring, long[] enums)
    {
        return ReadBits(oring, enums, false);
    }

    public static int ReadHighBits(int oring, long[] enums)
    {
        return ReadBits(oring, enums, true);
    }

    private static int ReadBits(int oring, long[] enums, bool negation)
    {
        // ReadLowBits tests the high half and collects the low halves; ReadHighBits swaps the two
        // halves.
        var neg = negation ? 0 : 32;
        var des = negation ? 32 : 0;
        int result = 0;
        for (int i = 0; i < enums.Length; i++)
        {
            var f = enums[i];
            int h = (int)(f >> neg), l = (int)(f >> des);
            if ((oring & h) == h)
            {
                result |= l;
            }
        }

        return result;
    }
}
