/*
 * Packs one 32-bit word into fields. Bit 0 is visible, bit 1 locked, bit 2 hidden, bit 3 archived,
 * bits 4–5 priority, bit 6 deleted, bit 7 reserved and bits 8–31 the payload size. Each setter
 * clears only its own field and then ORs in the masked value, so oversized input is truncated and
 * does not spill into other fields. ReadFrom loads the whole word from the reader and returns a
 * copy of the struct.
 */
using System.IO;

internal struct PackedFlags7
{
	private uint bits;

	public uint GetVisible()
	{
		return bits & 1;
	}

	public void SetVisible(uint value)
	{
		// The long mask -2 clears only bit 0. Setting 3 therefore stores 1, and every other flag
		// is kept.
		bits = (uint)((long)bits & -2L) | (value & 1);
	}

	public uint GetLocked()
	{
		return (bits & 2u) >> 1;
	}

	public void SetLocked(uint value)
	{
		bits = (uint)((long)bits & -3L) | ((value << 1) & 2);
	}

	public uint GetHidden()
	{
		return (bits & 4u) >> 2;
	}

	public void SetHidden(uint value)
	{
		bits = (uint)((long)bits & -5L) | ((value << 2) & 4);
	}

	public uint GetArchived()
	{
		return (bits & 8u) >> 3;
	}

	public void SetArchived(uint value)
	{
		bits = (uint)((long)bits & -9L) | ((value << 3) & 8);
	}

	public uint GetPriority()
	{
		return (bits & 0x30u) >> 4;
	}

	public void SetPriority(uint value)
	{
		// Priority holds 0 to 3. Setting 5 (binary 101) keeps only the low two bits, so 1 is
		// stored.
		bits = (uint)((long)bits & -49L) | ((value << 4) & 0x30);
	}

	public uint GetDeleted()
	{
		return (bits & 0x40u) >> 6;
	}

	public void SetDeleted(uint value)
	{
		bits = (uint)((long)bits & -65L) | ((value << 6) & 0x40);
	}

	public uint GetReserved()
	{
		return (bits & 0x80u) >> 7;
	}

	public void SetReserved(uint value)
	{
		bits = (uint)((long)bits & -129L) | ((value << 7) & 0x80);
	}

	public uint GetPayloadSize()
	{
		return (bits & 0xFFFFFF00u) >> 8;
	}

	public void SetPayloadSize(uint value)
	{
		// The low byte of flags is kept. A size above 0xFFFFFF loses its high bits, so 0x1000001
		// is stored as 1.
		bits = (bits & 0xFFu) | ((value << 8) & 0xFFFFFF00u);
	}

	public PackedFlags7 ReadFrom(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		return this;
	}
}
