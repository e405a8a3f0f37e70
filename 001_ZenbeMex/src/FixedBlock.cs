/// <summary>
/// Holds a block of exactly 56 bytes. It can be filled from an array whose length must be 56, from
/// 56 bytes at an offset in a larger array, or from a stream. The stream constructor throws
/// EndOfStreamException unless CheckBuffer reports exactly 56 bytes. CopyTo writes the block into a
/// target at an offset, and ToArray returns it through achy.
/// </summary>
internal sealed class FixedBlock : CipherBase4
{
	public FixedBlock(byte[] data) : this(CheckLength(data), 0)
	{
	}

	public FixedBlock(byte[] data, int offset) : base(false)
	{
		System.Array.Copy(data, offset, buffer, 0, BlockLength);
	}

	public FixedBlock(System.IO.Stream stream) : base(false)
	{
		if (BlockLength != Guard.CheckBuffer(stream, buffer))
		{
			throw new System.IO.EndOfStreamException(StringTable2.Lookup(-2077780070));
		}
	}

	public static readonly int BlockLength = 56;

	private readonly byte[] buffer = new byte[BlockLength];

	public void CopyTo(byte[] target, int offset)
	{
		System.Array.Copy(buffer, 0, target, offset, BlockLength);
		return;
	}

	public byte[] ToArray()
	{
		return ByteArrayHelper.achy(buffer);
	}

	private static byte[] CheckLength(byte[] data)
	{
		if (data.Length != BlockLength)
		{
			throw new System.ArgumentException(StringTable2.Lookup(-2077760819) + BlockLength.ToString(), StringTable2.Lookup(-2077780049));
		}
		return data;
	}
}
