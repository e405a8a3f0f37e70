/// <summary>
/// A Block built with fixed base arguments. Its FillTo passes eko and count to fcc.WriteBytes, and
/// its Reset does nothing.
/// </summary>
internal sealed class DefaultBlock : Block
{
    public DefaultBlock(IFlushable writer, int size) : base(writer, size, 0, (BlockFlags)1, 0, null, -1)
    {
    }

    protected override void FillTo(int count)
    {
        fcc.WriteBytes(eko, count);
    }

    protected override void Reset()
    {
    }
}
