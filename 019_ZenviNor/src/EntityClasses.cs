/// <summary>
/// Bit-packed header values stored in one uint, each read by masking and shifting and each written
/// by clearing its bits before merging the new value. In PackedHeader12, kind is bits 0–3, mode
/// bits 4–5, slot bits 6–7, level bits 8–10 and index bits 11 upward. Setters drop bits that do not
/// fit: SetMode(5) shifts to 80, the mask 48 keeps 16, and GetMode then returns 1. Read fills the
/// packed bits, Size and four Records from the reader, changes this instance and returns a copy of
/// it.
/// </summary>
internal struct PackedHeader12
{
	public uint GetKind()
	{
		return this.bits & 15u;
	}

	public void SetKind(uint value)
	{
		bits = (uint)(bits & 18446744073709551600uL | (ulong)(value & 15u));
	}

	public uint GetMode()
	{
		return (this.bits & 48u) >> 4;
	}

	public void SetMode(uint value)
	{
		bits = (uint)(bits & 18446744073709551567uL | (ulong)(value << 4 & 48u));
	}

	public uint GetSlot()
	{
		return (this.bits & 192u) >> 6;
	}

	public void SetSlot(uint value)
	{
		bits = (uint)(bits & 18446744073709551423uL | (ulong)(value << 6 & 192u));
	}

	public uint GetLevel()
	{
		return (this.bits & 1792u) >> 8;
	}

	public void SetLevel(uint value)
	{
		bits = (uint)(bits & 18446744073709549823uL | (ulong)(value << 8 & 1792u));
	}

	/// <summary>
	/// Example: bits = 0x1805 gives index 3 (0x1800 &gt;&gt; 11) and kind 5.
	/// </summary>
	public uint GetIndex()
	{
		return (uint)(bits & 18446744073709549568uL) >> 11;
	}

	public void SetIndex(uint value)
	{
		bits = (uint)(bits & 2047u | (ulong)(value << 11 & 18446744073709549568uL));
	}

	public PackedHeader12 Read(System.IO.BinaryReader reader)
	{
		this.bits = reader.ReadUInt32();
		this.Size = reader.ReadUInt32();
		this.FirstValue = default(Record).ReadFrom(reader);
		this.SecondValue = default(Record).ReadFrom(reader);
		this.ThirdValue = default(Record).ReadFrom(reader);
		this.FourthValue = default(Record).ReadFrom(reader);
		return this;
	}

	private uint bits;

	public uint Size;

	public Record FirstValue;

	public Record SecondValue;

	public Record ThirdValue;

	public Record FourthValue;
}
/// <summary>
/// Kind is in bits 0–3 and index fills bits 4–31, so SetIndex(2) stores 32 and leaves kind
/// untouched.
/// </summary>
internal struct CompactHeader
{
	public uint GetKind()
	{
		return this.bits & 15u;
	}

	public void SetKind(uint value)
	{
		bits = (uint)(bits & 18446744073709551600uL | (ulong)(value & 15u));
	}

	public uint GetIndex()
	{
		return (uint)(bits & 18446744073709551600uL) >> 4;
	}

	public void SetIndex(uint value)
	{
		bits = (uint)(bits & 15u | (ulong)(value << 4 & 18446744073709551600uL));
	}

	public CompactHeader Read(System.IO.BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		return this;
	}

	private uint bits;
}
/// <summary>
/// Flag A is bit 0, mode B bits 1–4, flag B bit 5 and index bits 6–31; SetModeB(3) stores 6 without
/// touching either flag.
/// </summary>
internal struct PackedFlags25
{
	public uint GetFlagA()
	{
		return this.bits & 1u;
	}

	public void SetFlagA(uint value)
	{
		bits = (uint)(bits & 18446744073709551614uL | (ulong)(value & 1u));
	}

	public uint GetModeB()
	{
		return (this.bits & 30u) >> 1;
	}

	public void SetModeB(uint value)
	{
		bits = (uint)(bits & 18446744073709551585uL | (ulong)(value << 1 & 30u));
	}

	public uint GetFlagB()
	{
		return (this.bits & 32u) >> 5;
	}

	public void SetFlagB(uint value)
	{
		bits = (uint)(bits & 18446744073709551583uL | (ulong)(value << 5 & 32u));
	}

	public uint GetIndex()
	{
		return (uint)(bits & 18446744073709551552uL) >> 6;
	}

	public void SetIndex(uint value)
	{
		bits = (uint)(bits & 63u | (ulong)(value << 6 & 18446744073709551552uL));
	}

	public PackedFlags25 Read(System.IO.BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		return this;
	}

	private uint bits;
}
