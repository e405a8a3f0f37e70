/// <summary>
/// An R0 source that has more while czg is false. Its TryReadByte yields the top byte of each int
/// and refuses zero bytes once czg is set.
/// </summary>
internal sealed class SealedByteSource : R0
{
    internal SealedByteSource(int value, ImageSource2 source, bool flag) : base(value, source, flag)
    {
    }

    protected override bool HasMore
    {
        get
        {
            return !czg;
        }
    }

    protected override void Accept(ImageRegion region)
    {
        d(region);
    }

    protected sealed override bool TryReadByte(int value, out byte result)
    {
        result = (byte)(value >> 24);
        return !czg || result > 0;
    }
}
