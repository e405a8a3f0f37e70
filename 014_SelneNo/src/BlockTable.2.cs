/// <summary>
/// Plain holder for an array of ShortTriplet2 blocks and a short flags value; the getters and
/// setters hand the same array reference in and out, with no validation.
/// </summary>
internal sealed class BlockTable
{
    private ShortTriplet2[] blocks;

    private short flags;

    public BlockTable()
    {
    }

    public ShortTriplet2[] GetBlocks()
    {
        return blocks;
    }

    public void SetBlocks(ShortTriplet2[] value)
    {
        blocks = value;
    }

    public short GetFlags()
    {
        return flags;
    }

    public void SetFlags(short value)
    {
        flags = value;
    }
}
