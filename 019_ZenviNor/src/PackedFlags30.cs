/// <summary>
/// Packs fields into one 32-bit value: bits 0–4 hold a mode (0–31), bits 5, 6 and 7 hold one flag
/// each, and bits 8–31 hold the high value. Setters mask their input, so extra bits are dropped;
/// for example, SetMode(33) stores 1. Read loads the value from the reader and returns a copy of
/// the struct.
/// </summary>
internal struct PackedFlags30
{
	/// <summary>
	/// The bits.
	/// </summary>
	private uint bits;

	public uint GetMode() // 0x0000001f =>0000 0000 0000 0000 0000 0000 0001 1111
	{
		return (this.bits & 0x0000001f);
	}

	public void SetMode(uint value)
	{
		this.bits = (this.bits & 0xffffffe0) | (value & 0x1f);
	}

	public uint GetFlagA()
	{
		return (this.bits & 0x00000020) >> 5;
	}

	public void SetFlagA(uint value)
	{
		this.bits = (this.bits & 0xffffffdf) | (value << 5 & 0x20);
	}

	public uint GetFlagB()
	{
		return (this.bits & 0x00000040) >> 6;
	}

	public void SetFlagB(uint value)
	{
		this.bits = (this.bits & 0xffffffbf) | (value << 6 & 0x40);
	}

	public uint GetFlagC()
	{
		return (this.bits & 0x00000080) >> 7;
	}

	public void SetFlagC(uint value)
	{
		this.bits = (this.bits & 0xffffff7f) | (value << 7 & 0x80);
	}

	public uint GetHighBits()
	{
		return (this.bits & 0xffffff00) >> 8;
	}

	public void SetHighBits(uint value)
	{
		this.bits = (this.bits & 0x000000ff) | (value << 8 & 0xffffff00);
	}

	/// <summary>
	/// Read the object from a BinaryReader
	/// </summary>
	/// <param name="reader">BinaryReader</param>
	public PackedFlags30 Read(System.IO.BinaryReader reader)
	{
		this.bits = reader.ReadUInt32();
		return this;
	}
}
