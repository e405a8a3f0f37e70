/*
 * Exposes a ByteSinkStream built over the given buffer. IsValid reports whether writing the stored
 * key bytes to that stream's sink succeeds.
 */
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class EncryptedStreamSource : IReadStream
{
	internal EncryptedStreamSource(IStreamBuffer buffer, byte[] key)
	{
		this.stream = new ByteSinkStream(buffer);
		this.key = key;
	}

	[SpecialName]
	public Stream ContentStream()
	{
		return this.stream;
	}

	public bool IsValid()
	{
		return this.stream.GetSink().TryWriteBytes(this.key);
	}

	private readonly ByteSinkStream stream;

	private readonly byte[] key;
}
