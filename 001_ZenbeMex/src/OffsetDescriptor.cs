/*
 * An AdjusterBase of kind HueOffset. It splits a colour with DateTimeSplitter, adds cbnz() to the
 * dckx component, and rebuilds the colour from dicf() and the adjusted components.
 */
using System.Runtime.CompilerServices;

internal sealed class OffsetDescriptor : AdjusterBase
{
	internal OffsetDescriptor()
	{
	}

	internal OffsetDescriptor(double offset)
	{
		cbny(offset);
	}

	public override ColorValue2 OffsetPoint(ColorValue2 color)
	{
		DateTimeSplitter components = new DateTimeSplitter(color);
		components.dckv(components.dckx() + cbnz());
		return new ColorValue2(color.dicf(), components.dckt());
	}

	[SpecialName]
	public override BlendMode Kind()
	{
		return BlendMode.HueOffset;
	}

	protected override AdjusterBase CreateInstance()
	{
		return new OffsetDescriptor();
	}

	public override void WriteValue(string name, IDocumentContext2 context)
	{
		// Written under the name background-color, together with the cbnz() amount.
		cbny("background-color", name, cbnz(), context);
	}
}
