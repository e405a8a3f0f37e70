/// <summary>
/// Returns a new array of the requested length, filled by the wrapped source's abjx.
/// </summary>
internal sealed class StreamByteReader : IRandomBytes {
	private readonly IRandomSource source;

	internal StreamByteReader(IRandomSource source)
	{
		this.source = source;
	}

	public byte[] NextBytes(int count)
	{
		byte[] bytes = new byte[count];
		source.abjx(bytes);
		return bytes;
	}
}
