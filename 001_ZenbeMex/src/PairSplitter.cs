/// <summary>
/// Converts between a byte array and a pair of big numbers, each required to lie from zero up to
/// below the modulus d. Both halves have the same width, the value BigIntegerHelpers.LowestSetBit
/// returns for d. SplitFrom requires exactly two halves and reads one number from each. Join writes
/// each number right-aligned and zero-padded into its half.
/// </summary>
internal sealed class PairSplitter : IByteEncoder
{
    public static readonly PairSplitter Instance = new PairSplitter();

    public BigNumber[] SplitFrom(BigNumber d, byte[] e)
    {
        int f = BigIntegerHelpers.LowestSetBit(d);
        if (e.Length != f * 2)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077784821), StringTable2.Lookup(-2077784785));
        }
        return new BigNumber[]
        {
            Wrap(d, e, 0, f),
            Wrap(d, e, f, f)
        };
    }

    public byte[] Join(BigNumber d, BigNumber e, BigNumber f)
    {
        int g = BigIntegerHelpers.LowestSetBit(d);
        byte[] x = new byte[g * 2];
        CopyTo(d, e, x, 0, g);
        CopyTo(d, f, x, g, g);
        return x;
    }

    public int ByteCount(BigNumber d)
    {
        return BigIntegerHelpers.LowestSetBit(d) * 2;
    }

    protected BigNumber Validate(BigNumber d, BigNumber e)
    {
        if (e.axjm() < 0 || e.CompareTo(d) >= 0)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077784796), StringTable2.Lookup(-2077784765));
        }
        return e;
    }

    protected BigNumber Wrap(BigNumber d, byte[] e, int f, int g)
    {
        return Validate(d, new BigNumber(1, e, f, g));
    }

    protected void CopyTo(BigNumber d, BigNumber e, byte[] f, int g, int h)
    {
        byte[] x = Validate(d, e).axjr();
        // Only the last h bytes of the encoding are kept and shorter encodings get leading zeros;
        // for example, with h = 4 a 2-byte value gives two zero bytes, then its bytes.
        int x1 = System.Math.Max(0, x.Length - h);
        int l = x.Length - x1;
        int v = h - l;
        ByteArrayHelper.achx(f, g, g + v, (byte)0);
        System.Array.Copy(x, x1, f, g + v, l);
    }
}
