/// <summary>
/// Writes an attribute definition's text and geometry in a compact form. A leading flag byte gets
/// one bit for each optional field that is zero, and only fields whose bit is clear are written
/// after it. The start point, extrusion, thickness, height and default text are written every time.
/// The nested HandleMatcher picks out handle entries with code 4 that carry one expected handle.
/// </summary>
internal class AttribDefinitionWriter : AttribEntityWriter
{
	protected override void WriteOwnerRefs()
	{
		double num = 0.0;
		byte b = 0;
		if (num == 0.0)
		{
			b = (byte)(b | 1);
		}
		if (Attrib.AttribAlignmentPoint.X == 0.0 && Attrib.AttribAlignmentPoint.Y == 0.0)
		{
			b = (byte)(b | 2);
		}
		if (Attrib.ObliqueAngle == 0.0)
		{
			b = (byte)(b | 4);
		}
		if (Attrib.TextRotation == 0.0)
		{
			b = (byte)(b | 8);
		}
		if (Attrib.RelativeScale == 0.0)
		{
			b = (byte)(b | 0x10);
		}
		if (Attrib.TextFlags == 0)
		{
			b = (byte)(b | 0x20);
		}
		if (Attrib.TextJustH == 0)
		{
			b = (byte)(b | 0x40);
		}
		if (Attrib.TextJustV == 0)
		{
			b = (byte)(b | 0x80);
		}
		// The flag byte goes out before any value so a reader knows which optional values follow;
		// each bit checked below must match the bit set above for the same field.
		WriteByte(b);
		if ((b & 1) == 0)
		{
			WriteReal(num);
		}
		WriteReal(Attrib.TextStartPoint.X);
		WriteReal(Attrib.TextStartPoint.Y);
		if ((b & 2) == 0)
		{
			// Each alignment coordinate is written together with the matching start-point
			// coordinate, so the start point has to be known at this step.
			WriteDouble2D(Attrib.AttribAlignmentPoint.X, Attrib.TextStartPoint.X);
			WriteDouble2D(Attrib.AttribAlignmentPoint.Y, Attrib.TextStartPoint.Y);
		}
		WriteExtrusion(Attrib.ExtrusionDirection);
		WriteThickness(Attrib.Thickness);
		if ((b & 4) == 0)
		{
			// Angles are kept in degrees on the attribute and written in radians, so 90 is written
			// as about 1.5708.
			WriteReal(AngleConverter.DegreesToRadians(Attrib.ObliqueAngle));
		}
		if ((b & 8) == 0)
		{
			WriteReal(AngleConverter.DegreesToRadians(Attrib.TextRotation));
		}
		WriteReal(Attrib.TextHeight);
		if ((b & 0x10) == 0)
		{
			WriteReal(Attrib.RelativeScale);
		}
		WriteString(Attrib.DefaultText);
		if ((b & 0x20) == 0)
		{
			WriteSmallInt(Attrib.TextFlags);
		}
		if ((b & 0x40) == 0)
		{
			WriteSmallInt(Attrib.TextJustH);
		}
		if ((b & 0x80) == 0)
		{
			WriteSmallInt(Attrib.TextJustV);
		}
	}

	private sealed class HandleMatcher
	{
		public long ExpectedHandle;

		/// <summary>
		/// Returns true only when the entry's code is 4 and its handle equals ExpectedHandle; any
		/// other code gives false whatever the handle.
		/// </summary>
		internal bool Matches(HandleEntry handleItem)
		{
			if (handleItem.GetCode() == 4)
			{
				return handleItem.GetHandle() == ExpectedHandle;
			}
			return false;
		}
	}
}
