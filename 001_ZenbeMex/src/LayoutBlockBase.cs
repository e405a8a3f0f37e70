/// <summary>
/// Algorithm base whose encoder is a FieldVector over itself; its maximum symbol count and its
/// padding size are both the maximum symbol plus the packed byte count.
/// </summary>
internal class LayoutBlockBase : AlgorithmImpl
{
    private protected LayoutBlockBase(int first, int second, int third, int fourth, int fifth)
        : base(first, second, third, fourth, fifth)
    {
    }

    internal override Encoder CreateEncoder()
    {
        return new FieldVector(this);
    }

    internal override int GetMaxSymbolCount()
    {
        return GetMaxSymbol() + GetPackedByteCount();
    }

    internal override int GetPaddingSize()
    {
        return GetMaxSymbol() + GetPackedByteCount();
    }

    /// <summary>
    /// Integer division: a palette size of 256 gives 30, sizes 16 to 23 give 0, and smaller sizes
    /// give negative values.
    /// </summary>
    internal int ComputeDataBytes()
    {
        return GetPaletteSize() / 8 - 2;
    }
}
