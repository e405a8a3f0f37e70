/*
 * Derives byte block sizes from the bit length of the pair's first element and raises BigNumber
 * segments with the pair. Initialize must run first, since it stores the pair and sets both block
 * sizes that the other methods read.
 */
using System;

internal sealed class PageLayout
{
    private SourcePair pair;

    private int bitLength;

    private int startBlock;

    private int endBlock;

    public void Initialize(bool a, SourcePair s)
    {
        pair = s;
        bitLength = pair.First().GetBitLength();
        SetStartBlock(ComputeStartBlock(bitLength, a));
        SetEndBlock(ComputeEndBlock(bitLength, a));
    }

    public int GetStartBlock()
    {
        return startBlock;
    }

    private void SetStartBlock(int a)
    {
        startBlock = a;
    }

    public int GetEndBlock()
    {
        return endBlock;
    }

    private void SetEndBlock(int a)
    {
        endBlock = a;
    }

    /// <summary>
    /// With the flag set, start is (bits - 1) / 8 and end is (bits + 7) / 8, and without it the two
    /// swap; 1024 bits give 127 and 128.
    /// </summary>
    private static int ComputeStartBlock(int a, bool s)
    {
        var flag = s;
        if (flag)
        {
            var @is = (a - 1) / 8;
            return @is;
        }

        var @do = (a + 7) / 8;
        return @do;
    }

    private static int ComputeEndBlock(int a, bool s)
    {
        var flag = s;
        if (flag)
        {
            var @is = (a + 7) / 8;
            return @is;
        }

        var @do = (a - 1) / 8;
        return @do;
    }

    public BigNumber CreateSegment(byte[] a, int s, int x)
    {
        var or = new BigNumber(1, a, s, x);
        return or;
    }

    /// <summary>
    /// Writes end-block minus the number's byte length zeros from x and then the number, so a
    /// 126-byte number with end 128 gets 2 zeros first. Returns the block size, not the new offset.
    /// </summary>
    public int FillRemainder(BigNumber a, byte[] s, int x)
    {
        var y = GetEndBlock() - a.GetByteLength();
        Array.Clear(s, x, y);
        x += y;
        a.WriteTo(s, x);
        return GetEndBlock();
    }

    public BigNumber LinkSegment(BigNumber a)
    {
        var y = pair.Second();
        // Calls ModPow with the pair's second element and then its first.
        var by = a.ModPow(y, pair.First());
        return by;
    }
}
