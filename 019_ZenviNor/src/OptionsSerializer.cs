/*
 * Writes a FillStyle4's optional parts, chosen by the flags given at construction: first the color
 * when value 1 is set, then the pattern when value 2 is set. With neither flag set it writes
 * nothing.
 */
using System.IO;

internal sealed class OptionsSerializer : BinaryWritableBase
{
	private readonly CustomLineCapDataFlags flags;

	internal OptionsSerializer(CustomLineCapDataFlags flags)
	{
		this.flags = flags;
	}

	internal override void WriteTo(KindedBase entity, BinaryWriter w)
	{
		FillStyle4 style = (FillStyle4)entity;
		if (((uint)flags & 1u) > 0)
		{
			new BrushDataWriter().WriteTo(style.GetColor(), w);
		}
		if (((uint)flags & 2u) > 0)
		{
			new ContentSerializer3().WriteTo(style.GetPattern(), w);
		}
	}
}
