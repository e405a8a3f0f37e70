/*
 * Decodes a 48-byte record: a 32-bit flag word split into a layer mode, a style index and
 * single-bit flags, then an index and five doubles for origin, extent and scale.
 */
using System.IO;

internal struct FlagsHeader
{
	/// <summary>
	/// Bits 0–1 hold the layer mode, 2–4 the style index, 5 visible, 6 locked, 7 plottable, 8
	/// shadow, 9 hidden, 10 frozen and 11–31 the reserved value.
	/// </summary>
	private uint bits;
	public int Index;
	public double OriginX;
	public double OriginY;
	public double ExtentX;
	public double ExtentY;
	public double Scale;

	public uint GetLayerMode()
	{
		return bits & 3u;
	}

	public void SetLayerMode(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFFCuL) | (value & 3));
	}

	public uint GetStyleIndex()
	{
		// For bits 0x2D the layer mode is 1, the style index (0x2D & 0x1C) >> 2 is 3 and the
		// visible flag is 1.
		return (bits & 0x1C) >> 2;
	}

	public void SetStyleIndex(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFE3uL) | ((value << 2) & 0x1C));
	}

	public uint GetVisibleFlag()
	{
		return (bits & 0x20) >> 5;
	}

	public void SetVisibleFlag(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFDFuL) | ((value << 5) & 0x20));
	}

	public uint GetLockedFlag()
	{
		return (bits & 0x40) >> 6;
	}

	public void SetLockedFlag(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFBFuL) | ((value << 6) & 0x40));
	}

	public uint GetPlottableFlag()
	{
		return (bits & 0x80) >> 7;
	}

	public void SetPlottableFlag(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFF7FuL) | ((value << 7) & 0x80));
	}

	public uint GetShadowFlag()
	{
		return (bits & 0x100) >> 8;
	}

	public void SetShadowFlag(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFEFFuL) | ((value << 8) & 0x100));
	}

	public uint GetHiddenFlag()
	{
		return (bits & 0x200) >> 9;
	}

	public void SetHiddenFlag(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFDFFuL) | ((value << 9) & 0x200));
	}

	public uint GetFrozenFlag()
	{
		return (bits & 0x400) >> 10;
	}

	public void SetFrozenFlag(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFBFFuL) | ((value << 10) & 0x400));
	}

	public uint GetReservedBits()
	{
		return (uint)(bits & 0xFFFFFFFFFFFFF800uL) >> 11;
	}

	public void SetReservedBits(uint value)
	{
		// Only the low 21 bits of value survive the shift into bits 11–31.
		bits = (uint)((bits & 0x7FF) | ((value << 11) & 0xFFFFFFFFFFFFF800uL));
	}

	public FlagsHeader ReadFrom(BinaryReader reader)
	{
		// Fields are read in declaration order, each little-endian as BinaryReader reads them.
		bits = reader.ReadUInt32();
		Index = reader.ReadInt32();
		OriginX = reader.ReadDouble();
		OriginY = reader.ReadDouble();
		ExtentX = reader.ReadDouble();
		ExtentY = reader.ReadDouble();
		Scale = reader.ReadDouble();
		return this;
	}
}
