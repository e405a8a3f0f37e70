/// <summary>
/// Collects up to 32 input bytes in the inherited buffer. On Finish it computes a 32-byte block,
/// mixes it with the buffer into the output at the given offset, and resets for reuse.
/// </summary>
internal sealed class Digest32 : DigestBase
{
	public Digest32(DigestSource source)
	{
		Key = source.Key;
	}

	public string GetAlgorithmName()
	{
		return StringTable.GetString(1246113223);
	}

	public int GetDigestSize()
	{
		return 32;
	}

	public void WriteByte(byte value)
	{
		if (BufferLength > 31)
		{
			throw new System.ArgumentException(StringTable.GetString(1246041572));
		}
		Buffer[BufferLength++] = value;
	}

	public void WriteBytes(byte[] data, int offset, int count)
	{
		// The check is written as BufferLength > 32 - count: with 30 bytes buffered, a count of 3
		// fails because 30 > 29.
		if (BufferLength > 32 - count)
		{
			throw new System.ArgumentException(StringTable.GetString(1246041572));
		}
		System.Array.Copy(data, offset, Buffer, BufferLength, count);
		BufferLength += count;
	}

	public int Finish(byte[] output, int offset)
	{
		byte[] block = new byte[32];
		this.ComputeBlock(block);
		MixOutput(block, 0, Buffer, 0, output, offset, 32);
		this.Reset();
		return 32;
	}
}
