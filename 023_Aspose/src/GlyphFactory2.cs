/// <summary>
/// Decode wraps each given tag in a new Ifd8Header, keeping no state.
/// </summary>
internal sealed class GlyphFactory2 : IEntryDecoder
{
  public GlyphFactory2()
  {
  }
  public IfdEntry Decode(ushort tag)
  {
    return new Ifd8Header(tag);
  }
}
