/*
 * Serves a byte array as a stream source; each open wraps the same array in a new MemoryStream,
 * and clones share it.
 */
using System.IO;

internal sealed class ByteArrayStreamSource : StreamSource2
{
	private byte[] data;

	private ByteArrayStreamSource()
	{
	}

	public ByteArrayStreamSource(byte[] data)
	{
		this.data = data;
	}

	public override Stream OpenStream()
	{
		return new MemoryStream(this.data);
	}

	public override object Clone()
	{
		return new ByteArrayStreamSource(this.data);
	}
}
