/// <summary>
/// Wraps a 16-bit value whose bits are numbered from the most significant end, so bit 0 is 0x8000.
/// GetBits(start, end) returns bits start through end inclusive; e.g. GetHighBits on 0x00AB shifts
/// to 0xAB00 and then right by 8, giving 0xAB.
/// </summary>
internal sealed class PackedFlags
{
	private ushort value;

	public PackedFlags()
	{
	}

	internal PackedFlags(ushort value)
	{
		this.value = value;
	}

	public void ReadFrom(IRecordStream stream)
	{
		value = stream.ReadUInt16();
	}

	public int GetHighBits()
	{
		return GetBits(8, 15);
	}

	public bool GetBit(int index)
	{
		return BitUtils.AnyBitSet(value, (ushort)(1 << 15 - index));
	}

	public int GetBits(int start, int end)
	{
		return (value << start & 0xFFFF) >> 15 - (end - start);
	}

	public bool IsFlag3Set()
	{
		return GetBit(3);
	}

	public bool IsFlag4Set()
	{
		return GetBit(4);
	}

	public bool IsFlag1Set()
	{
		return GetBit(1);
	}

	public int GetValue()
	{
		return value;
	}
}
