/// <summary>
/// Returns a new codec for the compressed, plain or encoded kind; any other CodecKind value yields
/// null, so callers must check the result.
/// </summary>
internal static class ImageCodecFactory
{
	public static IStreamCodec Create(CodecKind kind)
	{
		IStreamCodec codec = null;
		switch (kind)
		{
			case CodecKind.Compressed:
				codec = new CompressedStreamCodec();
				break;
			case CodecKind.Plain:
				codec = new ByteArrayConverter();
				break;
			case CodecKind.Encoded:
				codec = new EncodedStreamCodec();
				break;
		}
		return codec;
	}
}
