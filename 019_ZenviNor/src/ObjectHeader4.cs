/*
 * Packs six bit fields into one 32-bit flags word and reads the header from a binary stream as
 * flags, tag and two doubles, in that order (24 bytes). Mode uses bits 0–5, locked bit 6, hidden
 * bit 7, level bits 8–10, layer bits 11–13 and style bits 14–31. Each setter clears its own bits
 * and masks the new value, so neighbouring fields are untouched.
 */
using System.IO;

/// <summary>
/// Represents a DWG Entity Header
/// </summary>
internal struct ObjectHeader4
{
	public uint GetMode()
	{
		return this.flags & 63u;
	}

	public void SetMode(uint value)
	{
		this.flags = (this.flags & 4294967232u) | (value & 63u);
	}

	public uint GetLocked()
	{
		return (this.flags & 64u) >> 6;
	}

	public void SetLocked(uint value)
	{
		this.flags = (this.flags & 4294967231u) | ((value << 6) & 64u);
	}

	public uint GetHidden()
	{
		return (this.flags & 128u) >> 7;
	}

	public void SetHidden(uint value)
	{
		this.flags = (this.flags & 4294967167u) | ((value << 7) & 128u);
	}

	public uint GetLevel()
	{
		return (this.flags & 1792u) >> 8;
	}

	public void SetLevel(uint value)
	{
		this.flags = (this.flags & 4294965503u) | ((value << 8) & 1792u);
	}

	public uint GetLayer()
	{
		return (this.flags & 14336u) >> 11;
	}

	public void SetLayer(uint value)
	{
		this.flags = (this.flags & 4294952959u) | ((value << 11) & 14336u);
	}

	public uint GetStyle()
	{
		return (this.flags & 4294950912u) >> 14;
	}

	public void SetStyle(uint value)
	{
		this.flags = (this.flags & 16383u) | ((value << 14) & 4294950912u);
	}

	public ObjectHeader4 ReadFrom(BinaryReader stream)
	{
		this.flags = stream.ReadUInt32();
		this.tag = stream.ReadUInt32();
		this.weight = stream.ReadDouble();
		this.factor = stream.ReadDouble();
		// Returns a copy of the filled struct, since this is a value type.
		return this;
	}

	private uint flags;

	public uint tag;

	public double weight;

	public double factor;
}
