/*
 * Holds a fixed-layout header: one packed 32-bit field, a 32-bit extent and three nested records,
 * filled in that order by ReadFrom from a BinaryReader. The get/set pairs read and write
 * sub-ranges of the packed field by masking and shifting, and each setter leaves all bits outside
 * its own range untouched.
 */
using System.IO;

internal struct RecordHeader5
{
	/// <summary>
	/// Packed layout: bits 0-3, 4-7, single bits 8-11, 12-15, bit 16, bits 17-18, single bits
	/// 19-28, and bits 29-31.
	/// </summary>
	private uint bits;

	public uint Extent;

	public Record Head;

	public Record Body;

	public Record Tail;

	public uint GetBits0To3()
	{
		return bits & 0xFu;
	}

	public void SetBits0To3(uint value)
	{
		// Clears the low nibble, then ORs in the value masked to four bits, so 0x1A stores only
		// 0xA.
		bits = (bits & ~0xFu) | (value & 0xFu);
	}

	public uint GetBits4To7()
	{
		return (bits & 0xF0u) >> 4;
	}

	public void SetBits4To7(uint value)
	{
		// The value is shifted into place before masking, so excess high bits are dropped; 0x13
		// becomes 0x130, masked to 0x30, and bits 4-7 read back as 3.
		bits = (bits & ~0xF0u) | ((value << 4) & 0xF0u);
	}

	public uint GetBit8()
	{
		return (bits & 0x100u) >> 8;
	}

	public void SetBit8(uint value)
	{
		// Single-bit setters keep only the lowest bit of value: 2 stores 0 and 3 stores 1.
		bits = (bits & ~0x100u) | ((value << 8) & 0x100u);
	}

	public uint GetBit9()
	{
		return (bits & 0x200u) >> 9;
	}

	public void SetBit9(uint value)
	{
		bits = (bits & ~0x200u) | ((value << 9) & 0x200u);
	}

	public uint GetBit10()
	{
		return (bits & 0x400u) >> 10;
	}

	public void SetBit10(uint value)
	{
		bits = (bits & ~0x400u) | ((value << 10) & 0x400u);
	}

	public uint GetBit11()
	{
		return (bits & 0x800u) >> 11;
	}

	public void SetBit11(uint value)
	{
		bits = (bits & ~0x800u) | ((value << 11) & 0x800u);
	}

	public uint GetBits12To15()
	{
		return (bits & 0xF000u) >> 12;
	}

	public void SetBits12To15(uint value)
	{
		bits = (bits & ~0xF000u) | ((value << 12) & 0xF000u);
	}

	public uint GetBit16()
	{
		return (bits & 0x10000u) >> 16;
	}

	public void SetBit16(uint value)
	{
		bits = (bits & ~0x10000u) | ((value << 16) & 0x10000u);
	}

	public uint GetBits17To18()
	{
		return (bits & 0x60000u) >> 17;
	}

	public void SetBits17To18(uint value)
	{
		// Two-bit field: 5 shifts to 0xA0000, masks to 0x20000, and reads back as 1.
		bits = (bits & ~0x60000u) | ((value << 17) & 0x60000u);
	}

	public uint GetBit19()
	{
		return (bits & 0x80000u) >> 19;
	}

	public void SetBit19(uint value)
	{
		bits = (bits & ~0x80000u) | ((value << 19) & 0x80000u);
	}

	public uint GetBit20()
	{
		return (bits & 0x100000u) >> 20;
	}

	public void SetBit20(uint value)
	{
		bits = (bits & ~0x100000u) | ((value << 20) & 0x100000u);
	}

	public uint GetBit21()
	{
		return (bits & 0x200000u) >> 21;
	}

	public void SetBit21(uint value)
	{
		bits = (bits & ~0x200000u) | ((value << 21) & 0x200000u);
	}

	public uint GetBit22()
	{
		return (bits & 0x400000u) >> 22;
	}

	public void SetBit22(uint value)
	{
		bits = (bits & ~0x400000u) | ((value << 22) & 0x400000u);
	}

	public uint GetBit23()
	{
		return (bits & 0x800000u) >> 23;
	}

	public void SetBit23(uint value)
	{
		bits = (bits & ~0x800000u) | ((value << 23) & 0x800000u);
	}

	public uint GetBit24()
	{
		return (bits & 0x1000000u) >> 24;
	}

	public void SetBit24(uint value)
	{
		bits = (bits & ~0x1000000u) | ((value << 24) & 0x1000000u);
	}

	public uint GetBit25()
	{
		return (bits & 0x2000000u) >> 25;
	}

	public void SetBit25(uint value)
	{
		bits = (bits & ~0x2000000u) | ((value << 25) & 0x2000000u);
	}

	public uint GetBit26()
	{
		return (bits & 0x4000000u) >> 26;
	}

	public void SetBit26(uint value)
	{
		bits = (bits & ~0x4000000u) | ((value << 26) & 0x4000000u);
	}

	public uint GetBit27()
	{
		return (bits & 0x8000000u) >> 27;
	}

	public void SetBit27(uint value)
	{
		bits = (bits & ~0x8000000u) | ((value << 27) & 0x8000000u);
	}

	public uint GetBit28()
	{
		return (bits & 0x10000000u) >> 28;
	}

	public void SetBit28(uint value)
	{
		bits = (bits & ~0x10000000u) | ((value << 28) & 0x10000000u);
	}

	public uint GetBits29To31()
	{
		return (bits & 0xE0000000u) >> 29;
	}

	public void SetBits29To31(uint value)
	{
		// 0x1FFFFFFF keeps bits 0-28; the shift itself already discards anything that would pass
		// bit 31.
		bits = (bits & 0x1FFFFFFFu) | ((value << 29) & 0xE0000000u);
	}

	public RecordHeader5 ReadFrom(BinaryReader reader)
	{
		// BinaryReader reads little-endian, so the packed bits and the extent each come from four
		// bytes in stream order, before Head, Body and Tail are parsed from fresh default Records.
		bits = reader.ReadUInt32();
		Extent = reader.ReadUInt32();
		Record record = default(Record);
		Head = record.ReadFrom(reader);
		record = default(Record);
		Body = record.ReadFrom(reader);
		record = default(Record);
		Tail = record.ReadFrom(reader);
		return this;
	}
}
