/// <summary>
/// Decodes every entry code, whatever its value, into a new RationalEntry.
/// </summary>
internal sealed class BlockFactory4 : IEntryDecoder
{
    public BlockFactory4() 
    {
    }

    public IfdEntry Decode(ushort v)
    {
        return new RationalEntry(v);
    }
}
