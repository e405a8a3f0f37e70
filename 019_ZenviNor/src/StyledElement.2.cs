/*
 * Binary record layouts read through a BinaryReader. Two structs pack bit fields into one 32-bit
 * word with masked read and write accessors. A sample-buffer element holds float samples and a
 * channel byte, and a three-byte struct reads its bytes in order. Each ReadFrom fills the struct
 * in field order and returns the filled value, which matters when it is called on a temporary such
 * as new Record().
 */
using System;
using System.IO;


internal struct PackedFlags40
{
	/// <summary>
	/// Fields from bit 0: single bits 0, 1 and 2, then widths of 4, 13 and 12 bits.
	/// </summary>
	private uint bits;
	public uint Offset;
	public Record Extension;
	public uint ReadBit0()
	{
		return bits & 1;
	}
	public void WriteBit0(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFE) | (value & 1));
	}
	public uint ReadBit1()
	{
		return (bits & 2) >> 1;
	}
	public void WriteBit1(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFD) | ((value << 1) & 2));
	}
	public uint ReadBit2()
	{
		return (bits & 4) >> 2;
	}
	public void WriteBit2(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFB) | ((value << 2) & 4));
	}
	public uint ReadBits3To6()
	{
		return (bits & 0x78) >> 3;
	}
	public void WriteBits3To6(uint value)
	{
		// Writers clear the field, then OR in the value masked to its width; extra bits drop, e.g.
		// WriteBits3To6(0x1F) stores 0xF.
		bits = (uint)((bits & 0xFFFFFF87) | ((value << 3) & 0x78));
	}
	public uint ReadBits7To19()
	{
		return (bits & 0xFFF80) >> 7;
	}
	public void WriteBits7To19(uint value)
	{
		bits = (uint)((bits & 0xFFF0007F) | ((value << 7) & 0xFFF80));
	}
	public uint ReadBits20To31()
	{
		return ((bits & 0xFFF00000) >> 20) & 0xFFF;
	}
	public void WriteBits20To31(uint value)
	{
		bits = (uint)((bits & 0xFFFFF) | ((value & 0xFFF) << 20));
	}
	public PackedFlags40 ReadFrom(BinaryReader reader)
	{
		// The stream must hold the packed word, then Offset, then the Record, in that order.
		bits = reader.ReadUInt32();
		Offset = reader.ReadUInt32();
		Extension = new Record().ReadFrom(reader);
		return this;
	}
}
internal struct CompactFlags
{
	/// <summary>
	/// Widths from bit 0 are 2, 4, 8, 3, 8, 1 and 6, covering all 32 bits.
	/// </summary>
	private uint bits;
	public uint ReadBits0To1()
	{
		return bits & 3;
	}
	public void WriteBits0To1(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFC) | (value & 3));
	}
	public uint ReadBits2To5()
	{
		return (bits & 0x3C) >> 2;
	}
	public void WriteBits2To5(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFC3) | ((value << 2) & 0x3C));
	}
	public uint ReadBits6To13()
	{
		return (bits & 0x3FC0) >> 6;
	}
	public void WriteBits6To13(uint value)
	{
		// Example: WriteBits6To13(0x1AB) keeps only the low eight bits, so ReadBits6To13 returns
		// 0xAB.
		bits = (uint)((bits & 0xFFFFC03F) | ((value << 6) & 0x3FC0));
	}
	public uint ReadBits14To16()
	{
		return (bits & 0x1C000) >> 14;
	}
	public void WriteBits14To16(uint value)
	{
		bits = (uint)((bits & 0xFFFE3FFF) | ((value << 14) & 0x1C000));
	}
	public uint ReadBits17To24()
	{
		return (bits & 0x1FE0000) >> 17;
	}
	public void WriteBits17To24(uint value)
	{
		bits = (uint)((bits & 0xFE01FFFF) | ((value << 17) & 0x1FE0000));
	}
	public uint ReadBit25()
	{
		return (bits & 0x2000000) >> 25;
	}
	public void WriteBit25(uint value)
	{
		bits = (uint)((bits & 0xFDFFFFFF) | ((value << 25) & 0x2000000));
	}
	public uint ReadBits26To31()
	{
		return (bits & 0xFC000000) >> 26;
	}
	public void WriteBits26To31(uint value)
	{
		bits = (uint)((bits & 0x03FFFFFF) | ((value << 26) & 0xFC000000));
	}
	public CompactFlags ReadFrom(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		return this;
	}
}
internal class SampleBuffer5 : StyledElement
{
	/// <summary>
	/// SetSamples stores the caller's array reference itself, so later changes to that array show
	/// through GetSamples.
	/// </summary>
	private float[] samples;
	private byte channel;
	internal float[] GetSamples()
	{
		return samples;
	}
	internal void SetSamples(float[] value)
	{
		samples = value;
	}
	internal byte GetChannel()
	{
		return channel;
	}
	internal void SetChannel(byte value)
	{
		channel = value;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal override byte GetKind()
	{
		return Convert.ToByte('b');
	}
}
internal struct ByteTriplet
{
	public byte ByteOne;
	public byte ByteTwo;
	public byte ByteThree;
	public ByteTriplet ReadFrom(BinaryReader reader)
	{
		// ReadByte throws at end of stream, leaving the earlier fields already set on this struct.
		ByteOne = reader.ReadByte();
		ByteTwo = reader.ReadByte();
		ByteThree = reader.ReadByte();
		return this;
	}
}
