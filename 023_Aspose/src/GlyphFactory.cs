/// <summary>
/// Decodes every tag into an AsciiEntry carrying that tag, whatever its value.
/// </summary>
internal sealed class GlyphFactory : IEntryDecoder
{
    public GlyphFactory()
    {
    }

    public IfdEntry Decode(ushort tag)
    {
        return new AsciiEntry(tag);
    }
}
