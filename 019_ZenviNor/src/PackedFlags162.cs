/*
 * Splits a 16-bit word into bit 0, bit 1 and a 14-bit priority in bits 2–15; setters mask their
 * value so neighbouring bits are kept.
 */
using System.IO;

internal struct PackedFlags162
{
	private ushort bits;

	public ushort GetEnabled()
	{
		return (ushort)(bits & 1);
	}

	public void SetEnabled(ushort value)
	{
		bits = (ushort)((uint)(bits & 0xFFFE) | (uint)(value & 1));
	}

	public ushort GetVisible()
	{
		return (ushort)((uint)(bits & 2) >> 1);
	}

	public void SetVisible(ushort value)
	{
		bits = (ushort)((uint)(bits & 0xFFFD) | (uint)((value << 1) & 2));
	}

	public ushort GetPriority()
	{
		return (ushort)((uint)(bits & 0xFFFC) >> 2);
	}

	public void SetPriority(ushort value)
	{
		// Priority above 16383 loses its top bits: 16384 shifts to bit 16, the mask removes it,
		// and 0 is stored.
		bits = (ushort)((uint)(bits & 3) | (uint)((value << 2) & 0xFFFC));
	}

	public PackedFlags162 ReadBits(BinaryReader reader)
	{
		bits = reader.ReadUInt16();
		return this;
	}
}
