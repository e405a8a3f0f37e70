/// <summary>
/// Decodes every tag as a new ByteEntry, whatever its value.
/// </summary>
internal sealed class ValueFactory : IEntryDecoder
{
    public ValueFactory()
    {
    }

    public IfdEntry Decode(ushort tag)
    {
        return new ByteEntry(tag);
    }
}
