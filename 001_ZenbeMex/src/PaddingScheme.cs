/*
 * Pads a block with one 0x80 byte followed by zeros to its end, and reads the pad length back by
 * locating that marker.
 */
using ZenbeMex.Crypto;

internal sealed class PaddingScheme : PaddingBase
{
	public PaddingScheme()
	{
	}

	public void Configure(RandomSource random)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string Name()
	{
		return StringTable.Get(1246152171);
	}

	public int WritePadding(byte[] block, int offset)
	{
		// The result is block.Length - offset; e.g. length 8 and offset 5 return 3. offset must be
		// below block.Length.
		int added = block.Length - offset;
		block[offset] = 128;
		while (++offset < block.Length)
		{
			block[offset] = 0;
		}
		return added;
	}

	public int ComputePaddingLength(byte[] block)
	{
		int position = -1;
		int stillZero = -1;
		int index = block.Length;
		while (--index >= 0)
		{
			int value = block[index];
			// Each mask is -1 for a zero byte or for the 0x80 marker. position takes an index only
			// while all later bytes were zero, so the last non-zero byte must be 0x80, and every
			// byte is read without a branch.
			int isZero = value - 1 >> 31;
			int isMarker = (value ^ 0x80) - 1 >> 31;
			position ^= (index ^ position) & stillZero & isMarker;
			stillZero &= isZero;
		}
		if (position < 0)
		{
			throw new ProcessingException4(StringTable.Get(1247080469));
		}
		return block.Length - position;
	}
}
