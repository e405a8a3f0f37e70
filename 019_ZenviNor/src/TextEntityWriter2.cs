/*
 * Writes a CAD text entity. Close writes the body. The header always writes the first alignment
 * point, the height and the default value, and then adds optional fields in a fixed order, each
 * only when its bit is set in flags.
 */
#nullable disable
internal sealed class TextEntityWriter2 : CadTextConverter2
{
	public override void Close()
	{
		WriteEntityBody();
	}

	protected override bool WriteEntityHeader(BitWriter5 property, byte groupCode, short flags, double timer, double progress)
	{
		WritePoint2DCoords(cadText.FirstAlignment);
		WriteReal(cadText.TextHeight);
		WriteName(cadText.DefaultValue);
		// Bits 1, 2 and 4 add rotation, x-scale and oblique angle, with both angles converted from
		// degrees to radians. Bits 16, 32, 64 and 256 add the generation flag, horizontal
		// justification, second alignment point and vertical justification.
		if ((flags & 1) > 0)
			WriteReal(AngleConverter.DegreesToRadians(cadText.TextRotation));
		if ((flags & 2) > 0)
			WriteReal(cadText.ScaleX);
		if ((flags & 4) > 0)
			WriteReal(AngleConverter.DegreesToRadians(cadText.ObliqueAngle));
		if ((flags & 16) > 0)
			WriteByte((byte)cadText.GenerationFlag);
		if ((flags & 32) > 0)
			WriteByte((byte)cadText.HorizontalJustification);
		if ((flags & 64) > 0)
			WritePoint2DCoords(cadText.SecondAlignmentPoint);
		if ((flags & 256) > 0)
			WriteByte((byte)cadText.VerticalJustification);
		return true;
	}
}
