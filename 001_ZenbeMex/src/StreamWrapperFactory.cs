/// <summary>
/// CreateEncoderStream returns nsu and CreateDecoderStream returns wkv around the given stream when
/// corkstopBits is false, and gut or vj respectively when it is true.
/// </summary>
internal static class StreamWrapperFactory
{
	internal static System.IO.Stream CreateEncoderStream(System.IO.Stream stream, bool corkstopBits)
	{
		if (!corkstopBits)            return new nsu(stream);
		return new gut(stream);

	}

	internal static System.IO.Stream CreateDecoderStream(System.IO.Stream stream, bool corkstopBits)
	{
		if (!corkstopBits) return new wkv(stream);
		return new vj(stream);

	}
}
