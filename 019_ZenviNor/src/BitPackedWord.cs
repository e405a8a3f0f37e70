/*
 * Packs seven fields into one 32-bit word read straight from a stream: mode in bits 0–2, width
 * 3–4, depth 5–9, rank 10–12, phase 13–14, flag 15 and payload 16–31. Each setter clears its own
 * field and masks the new value, so bits above the field's width are dropped.
 */
using System.IO;

internal struct BitPackedWord
{
	private uint bits;

	public uint GetMode()
	{
		return bits & 0x7;
	}

	public void SetMode(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFF8uL) | (value & 0x7));
	}

	public uint GetWidth()
	{
		return (bits & 0x18) >> 3;
	}

	public void SetWidth(uint value)
	{
		// Oversized values wrap: SetWidth(5) shifts to 0x28, the mask keeps 0x08, and width reads
		// back as 1.
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFE7uL) | ((value << 3) & 0x18));
	}

	public uint GetDepth()
	{
		return (bits & 0x3E0) >> 5;
	}

	public void SetDepth(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFC1FuL) | ((value << 5) & 0x3E0));
	}

	public uint GetRank()
	{
		return (bits & 0x1C00) >> 10;
	}

	public void SetRank(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFE3FFuL) | ((value << 10) & 0x1C00));
	}

	public uint GetPhase()
	{
		return (bits & 0x6000) >> 13;
	}

	public void SetPhase(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFF9FFFuL) | ((value << 13) & 0x6000));
	}

	public uint GetFlag()
	{
		return (bits & 0x8000) >> 15;
	}

	public void SetFlag(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFF7FFFuL) | ((value << 15) & 0x8000));
	}

    public uint GetPayload()
    {
        return (uint)(bits & 0xFFFFFFFFFFFF0000uL) >> 16;
    }

    public void SetPayload(uint value)
	{
		bits = (uint)((bits & 0xFFFFuL) | ((value << 16) & 0xFFFFFFFFFFFF0000uL));
	}

	public BitPackedWord ReadFrom(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		// The struct is returned by value, so callers must keep the result.
		return this;
	}
}
