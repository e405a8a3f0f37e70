/// <summary>
/// Maps a CodecKind to a new instance of the matching codec and returns null for any other kind.
/// </summary>
internal static class CodecFactory
{
  public static BlockCodec CreateCodec(CodecKind kind)
  {
    BlockCodec codec = null;
    switch (kind)
    {
      case CodecKind.Rle:
        codec = new RleCodec();
        break;
      case CodecKind.Passthrough:
        codec = new PassthroughCodec();
        break;
      case CodecKind.Payload:
        codec = new PayloadCodec();
        break;
    }
    return codec;
  }
}
