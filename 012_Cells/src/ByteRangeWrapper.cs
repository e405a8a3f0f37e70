/// <summary>
/// Wraps another FunctionInfo2, forwarding InnerRoot, GetLeft and GetRight to it unchanged while
/// adding a byte range fixed at construction. UpperBound and LowerBound return the bytes as ints
/// from 0 to 255, and IsUniform is true when both bytes are equal.
/// </summary>
internal sealed class ByteRangeWrapper : CellFormatTable, FunctionInfo2
{
    private readonly FunctionInfo2 inner;
    private readonly byte minimum;
    private readonly byte maximum;

    public ByteRangeWrapper(FunctionInfo2 ctgt, byte minv, byte maxv)
    {
        inner = ctgt;
        minimum = minv;
        maximum = maxv;
    }

    public CellFlags InnerRoot
    {
        get
        {
            return inner.InnerRoot;
        }
    }

    public CellFlags GetLeft(int nn)
    {
        return inner.GetLeft(nn);
    }

    public CellFlags GetRight(int nn)
    {
        return inner.GetRight(nn);
    }

    public int UpperBound
    {
        get
        {
            return maximum & 0xFF;
        }
    }

    public int LowerBound
    {
        get
        {
            return minimum & 0xFF;
        }
    }

    public bool IsUniform
    {
        get
        {
            return (minimum == maximum);
        }
    }
}
