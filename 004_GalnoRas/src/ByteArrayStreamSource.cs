/*
 * Serves a held byte array as content: OpenStream wraps it read-only without copying, CopyTo
 * writes it whole, and Clone returns a copy of the array.
 */
using System.IO;

internal sealed class ByteArrayStreamSource : ContentSourceBase, ContentReader2
{
	private readonly byte[] data;

	public ByteArrayStreamSource(byte[] data)
	{
		this.data = data;
	}

	public Stream OpenStream()
	{
		return new MemoryStream(data, writable: false);
	}

	public void CopyTo(Stream destination)
	{
		destination.Write(data, 0, data.Length);
	}

	public object Clone()
	{
		return data.Clone();
	}
}
