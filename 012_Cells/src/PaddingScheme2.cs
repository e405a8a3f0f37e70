/// <summary>
/// Pads a block from offset to its end with 0x00 or 0xFF, picking the byte whose low bit differs
/// from that of the last data byte, and ReadBytes counts the trailing run of equal bytes. For
/// example, data ending in 0x02 at offset 5 of 8 gets three 0xFF bytes, and ReadBytes returns 3.
/// </summary>
internal sealed class PaddingScheme2 : IStringWriter
{
	[System.Runtime.CompilerServices.SpecialName]
	public string ReadText()
	{
		return StringPool.Lookup(-188373548);
	}

	public void Write(RandomSource3 random)
	{
	}

	public int WriteBytes(byte[] block, int offset)
	{
		int result = block.Length - offset;
		byte padding;
		if (offset > 0)
		{
			padding = (byte)(((block[offset - 1] & 1) != 0) ? 0 : 255);
		}
		else
		{
			padding = (byte)(((block[block.Length - 1] & 1) != 0) ? 0 : 255);
		}
		while (offset < block.Length)
		{
			block[offset] = padding;
			offset++;
		}
		return result;
	}

	public int ReadBytes(byte[] block)
	{
		byte b = block[block.Length - 1];
		int num;
		for (num = block.Length - 1; num > 0 && block[num - 1] == b; num--)
		{
		}
		return block.Length - num;
	}
}
