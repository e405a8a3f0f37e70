/*
 * Reads a fixed block of two 32-bit words followed by four Record values. The first word packs
 * kind in bits 0–2, level 3–6, marked 7, group 8–12, slot 13–17, dirty 18 and tag 19–31. Each
 * setter masks its input to the field's width.
 */
using System.IO;

internal struct BlockDescriptor
{
	private uint bits;

	public uint SecondaryWord;

	public Record FirstRecord;

	public Record SecondRecord;

	public Record ThirdRecord;

	public Record FourthRecord;

	public uint GetKind()
	{
		return bits & 0x7;
	}

	public void SetKind(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFF8uL) | (value & 0x7));
	}

	public uint GetLevel()
	{
		return (bits & 0x78) >> 3;
	}

	public void SetLevel(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFF87uL) | ((value << 3) & 0x78));
	}

	public uint GetMarked()
	{
		return (bits & 0x80) >> 7;
	}

	public void SetMarked(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFF7FuL) | ((value << 7) & 0x80));
	}

	public uint GetGroup()
	{
		return (bits & 0x1F00) >> 8;
	}

	public void SetGroup(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFE0FFuL) | ((value << 8) & 0x1F00));
	}

	public uint GetSlot()
	{
		return (bits & 0x3E000) >> 13;
	}

	public void SetSlot(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFC1FFFuL) | ((value << 13) & 0x3E000));
	}

	public uint GetDirty()
	{
		return (bits & 0x40000) >> 18;
	}

	public void SetDirty(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFBFFFFuL) | ((value << 18) & 0x40000));
	}

	public uint GetTag()
	{
		return (uint)(bits & 0xFFFFFFFFFFF80000uL) >> 19;
	}

	public void SetTag(uint value)
	{
		// The tag holds 13 bits, and the uint shift drops anything higher: SetTag(0x2001) loses
		// bit 13 and reads back as 1.
		bits = (uint)((bits & 0x7FFFF) | ((value << 19) & 0xFFFFFFFFFFF80000uL));
	}

	public BlockDescriptor ReadFrom(BinaryReader reader)
	{
		// Fields are read in stream order: the packed word, SecondaryWord, then the four records.
		// Reordering these lines changes which bytes land in which field.
		bits = reader.ReadUInt32();
		SecondaryWord = reader.ReadUInt32();
		FirstRecord = default(Record).ReadFrom(reader);
		SecondRecord = default(Record).ReadFrom(reader);
		ThirdRecord = default(Record).ReadFrom(reader);
		FourthRecord = default(Record).ReadFrom(reader);
		// Returns a filled copy of the struct.
		return this;
	}
}
