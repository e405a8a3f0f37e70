/*
 * Packs six bit fields into one 32-bit word and reads that word, a count and a payload record from
 * a binary stream.
 */
using System.IO;

internal struct EntryHeader
{
	/// <summary>
	/// Bits 0–5 hold the type code, 6–25 the length, 26–27 the priority, 28–29 the category, 30 the
	/// lock flag and 31 the sign flag.
	/// </summary>
	private uint bits;
	public uint Count;
	public Record Payload;

	public uint GetTypeCode()
	{
		return bits & 0x3Fu;
	}

	public void SetTypeCode(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFC0uL) | (value & 0x3F));
	}

	public uint GetLengthBits()
	{
		return (bits & 0x3FFFFC0) >> 6;
	}

	public void SetLengthBits(uint value)
	{
		// Each setter clears its field and ORs in the shifted value masked to its width, so
		// SetLengthBits(5) stores 0x140 and any high bits of value beyond the field are lost.
		bits = (uint)((bits & 0xFFFFFFFFFC00003FuL) | ((value << 6) & 0x3FFFFC0));
	}

	public uint GetPriorityBits()
	{
		return (bits & 0xC000000) >> 26;
	}

	public void SetPriorityBits(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFCF3FFFFFFuL) | ((value << 26) & 0xC000000));
	}

	public uint GetCategoryBits()
	{
		return (bits & 0x30000000) >> 28;
	}

	public void SetCategoryBits(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFCFFFFFFFuL) | ((value << 28) & 0x30000000));
	}

	public uint GetLockFlag()
	{
		return (bits & 0x40000000) >> 30;
	}

	public void SetLockFlag(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFBFFFFFFFuL) | ((value << 30) & 0x40000000));
	}

	public uint GetSignFlag()
	{
		return (uint)(bits & 0xFFFFFFFF80000000uL) >> 31;
	}

	public void SetSignFlag(uint value)
	{
		bits = (uint)((bits & 0x7FFFFFFF) | ((value << 31) & 0xFFFFFFFF80000000uL));
	}

	public EntryHeader ReadFrom(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		Count = reader.ReadUInt32();
		Payload = default(Record).ReadFrom(reader);
		// Being a struct, it returns a copy of itself after reading.
		return this;
	}
}
