/// <summary>
/// Payload writer that zero-fills a buffer from an offset to its end and returns how many bytes it
/// filled. ReduceMask counts trailing zero bytes by scanning every byte without an early exit, so
/// {7, 0, 0} gives 2.
/// </summary>
internal sealed class ZeroFiller : IPayloadWriter
{
	public ZeroFiller()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string Label()
	{
		return StringTable2.Lookup(-2077758256);
	}

	public void Label(RandomSource3 random)
	{
	}

	public int FillZeros(byte[] data, int offset)
	{
		int count = data.Length - offset;
		while (offset < data.Length)
		{
			data[offset++] = 0;
		}
		return count;
	}

	public int ReduceMask(byte[] data)
	{
		int count = 0;
		int mask = -1;
		int index = data.Length;
		while ((index = index - 1) >= 0)
		{
			int zeroMask = data[index] - 1 >> 31;
			mask &= zeroMask;
			count -= mask;
		}
		return count;
	}
}
