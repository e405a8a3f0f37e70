/// <summary>
/// Creates a new ShortValue for the given tag on every Decode call.
/// </summary>
internal sealed class ShortValueDecoder : IEntryDecoder
{
    public IfdEntry Decode(ushort tag)
    {
        return new ShortValue(tag);
    }
}
