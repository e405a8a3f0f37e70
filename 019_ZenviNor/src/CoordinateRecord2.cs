/*
 * Styled element that carries a float coordinate array and 16-bit flags, with kind byte 0x10 and
 * no drawing context. The copy constructor assigns the source's array reference, so the copy and
 * the source share one array.
 */
using System;

internal sealed class CoordinateRecord2 : StyledElement
{
	private float[] coordinates;

	private ushort flags;

	internal CoordinateRecord2(CoordinateRecord2 source)
		: base(source)
	{
		SetCoordinates(source.GetCoordinates());
		SetFlags(source.GetFlags());
	}

	internal float[] GetCoordinates()
	{
		return coordinates;
	}

	internal void SetCoordinates(float[] value)
	{
		coordinates = value;
	}

	internal ushort GetFlags()
	{
		return flags;
	}

	internal void SetFlags(ushort value)
	{
		flags = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override BoundedDrawable2 CreateContext()
	{
		return null;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override byte GetKind()
	{
		return Convert.ToByte('\u0010');
	}
}
