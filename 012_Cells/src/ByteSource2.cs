/*
 * Serves an in-memory byte array as a file source: each OpenStream call wraps the same array in a
 * new MemoryStream, and a null array counts as no content with length 0.
 */
using System.IO;

internal sealed class ByteSource2 : FileSourceBase
{
	private readonly byte[] data;

	public ByteSource2(byte[] data)
	{
		this.data = data;
	}

	public byte[] GetBytes()
	{
		return data;
	}

	public override Stream OpenStream()
	{
		return new MemoryStream(GetBytes());
	}

	public override int GetLength()
	{
		if (!HasContent())
		{
			return 0;
		}
		return GetBytes().Length;
	}

	public override bool HasContent()
	{
		return GetBytes() != null;
	}

	public override string ToString()
	{
		return StringPool.Lookup(-187840424) + data?.ToString() + StringPool.Lookup(-187794014);
	}
}
