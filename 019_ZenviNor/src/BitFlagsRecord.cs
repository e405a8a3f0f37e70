/*
 * Packs ten bit fields into one 32-bit word, and reads that word, a second word and two Record
 * values from a binary stream in that order. Each getter masks its field and shifts it down to bit
 * 0. Each setter clears the field's bits, then ORs in the new value shifted into place and masked,
 * so bits outside the field are kept and extra high bits of the value are dropped.
 */
using System.IO;

internal struct BitFlagsRecord
{
	private uint flags;

	public uint data;

	public Record firstRange;

	public Record secondRange;

	public uint GetLayerType()
	{
		// Bits 0–2, range 0 to 7.
		return this.flags & 0x7u;
	}

	public void SetLayerType(uint value)
	{
		// Only the low three bits of value are kept, so SetLayerType(9) stores 1.
		this.flags = (this.flags & ~0x7u) | (value & 0x7u);
	}

	public uint GetVisible()
	{
		return (this.flags & 0x8u) >> 3;
	}

	public void SetVisible(uint value)
	{
		this.flags = (this.flags & ~0x8u) | ((value << 3) & 0x8u);
	}

	public uint GetLocked()
	{
		return (this.flags & 0x10u) >> 4;
	}

	public void SetLocked(uint value)
	{
		this.flags = (this.flags & ~0x10u) | ((value << 4) & 0x10u);
	}

	public uint GetPriority()
	{
		// Bits 5–19 form a 15-bit field with range 0 to 32767; for example, a priority of 5 is
		// stored as 0xA0 in flags.
		return (this.flags & 0xFFFE0u) >> 5;
	}

	public void SetPriority(uint value)
	{
		this.flags = (this.flags & ~0xFFFE0u) | ((value << 5) & 0xFFFE0u);
	}

	public uint GetFlagA()
	{
		return (this.flags & 0x100000u) >> 20;
	}

	public void SetFlagA(uint value)
	{
		this.flags = (this.flags & ~0x100000u) | ((value << 20) & 0x100000u);
	}

	public uint GetFlagB()
	{
		// Two-bit field at bits 21–22, range 0 to 3.
		return (this.flags & 0x600000u) >> 21;
	}

	public void SetFlagB(uint value)
	{
		this.flags = (this.flags & ~0x600000u) | ((value << 21) & 0x600000u);
	}

	public uint GetFlagC()
	{
		return (this.flags & 0x800000u) >> 23;
	}

	public void SetFlagC(uint value)
	{
		this.flags = (this.flags & ~0x800000u) | ((value << 23) & 0x800000u);
	}

	public uint GetFlagD()
	{
		// Two-bit field at bits 24–25, range 0 to 3.
		return (this.flags & 0x3000000u) >> 24;
	}

	public void SetFlagD(uint value)
	{
		this.flags = (this.flags & ~0x3000000u) | ((value << 24) & 0x3000000u);
	}

	public uint GetFlagE()
	{
		// Top six bits 26–31, range 0 to 63.
		return (this.flags & 0xFC000000u) >> 26;
	}

	public void SetFlagE(uint value)
	{
		// 0x3FFFFFF is the complement of the field mask, so bits 0–25 are kept.
		this.flags = (this.flags & 0x3FFFFFFu) | ((value << 26) & 0xFC000000u);
	}

	/// <summary>
	/// As a struct method, this fills the instance it is called on and returns a copy of it, so a
	/// caller reading into a temporary must use the returned value.
	/// </summary>
	public BitFlagsRecord Read(BinaryReader reader)
	{
		this.flags = reader.ReadUInt32();
		this.data = reader.ReadUInt32();
		this.firstRange = default(Record).ReadFrom(reader);
		this.secondRange = default(Record).ReadFrom(reader);
		return this;
	}
}
