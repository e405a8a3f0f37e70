/*
 * Packs four bit fields into one 32-bit value, followed by a length and a nested Record read from
 * a stream.
 */
using System.IO;

internal struct PackedFlags27
{
	private uint bits;

	public uint Length;

	public Record Entry;

	/// <summary>
	/// Bits 0–2 hold the kind (0–7), bit 3 the flag, bits 4–5 the mode (0–3), and bits 6–31 the
	/// size.
	/// </summary>
	public uint GetKind()
	{
		return bits & 7u;
	}

	public void SetKind(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFF8uL) | (value & 7));
	}

	public uint GetFlag()
	{
		return (bits & 8u) >> 3;
	}

	public void SetFlag(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFF7uL) | ((value << 3) & 8u));
	}

	public uint GetMode()
	{
		return (bits & 0x30u) >> 4;
	}

	public void SetMode(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFCFuL) | ((value << 4) & 0x30));
	}

	public uint GetSize()
	{
		return (uint)((bits & 0xFFFFFFFFFFFFFFC0uL) >> 6);
	}

	/// <summary>
	/// The value is shifted left by 6, so SetSize(5) stores 320 in the word; any size bits beyond
	/// what fits in 26 bits are dropped.
	/// </summary>
	public void SetSize(uint value)
	{
		bits = (uint)((bits & 0x3F) | ((value << 6) & 0xFFFFFFFFFFFFFFC0uL));
	}

	public PackedFlags27 Read(BinaryReader stream)
	{
		bits = stream.ReadUInt32();
		Length = stream.ReadUInt32();
		Entry = new Record().ReadFrom(stream);
		return this;
	}
}
