/// <summary>
/// Chooses the codec for an image; both overloads return PNG whatever image they are given.
/// </summary>
internal static class DefaultCodecs
  {
    public static CodecId DefaultCodec(ImageBase image)
    {
      return CodecId.Png;
    }

    public static CodecId DefaultCodec(object image)
    {
      return CodecId.Png;
    }
  }
