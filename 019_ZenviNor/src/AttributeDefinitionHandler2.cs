/// <summary>
/// Represents a DXF handler for entity which has AcDbAttributeDefinition as base class marker.
/// </summary>
internal class AttributeDefinitionHandler2 : CadTextStyler
{
	/// <summary>
	/// Reads the attribute definition body in a fixed order. A leading flag byte decides which
	/// optional fields are present: a set bit means the field is absent from the stream, and the
	/// property keeps its current value.
	/// </summary>
	protected override void ReadAttributeFields()
	{
		// Bit meanings: 1 elevation, 2 second alignment point, 4 oblique angle, 8 rotation, 16
		// ScaleX, 32 generation flag, 64 horizontal justification and 128 vertical justification.
		byte b = this.ReadByteValue();
		if ((b & 1) == 0)
		{
			this.GetText().Elevation = this.ReadDouble();
		}
		this.GetText().FirstAlignment.X = this.ReadDouble();
		this.GetText().FirstAlignment.Y = this.ReadDouble();
		if ((b & 2) == 0)
		{
			// Each coordinate read is given the matching FirstAlignment coordinate, so the first
			// alignment point must already have been read at this step.
			this.GetText().SecondAlignmentPoint.X = this.ReadThickness(this.GetText().FirstAlignment.X);
			this.GetText().SecondAlignmentPoint.Y = this.ReadThickness(this.GetText().FirstAlignment.Y);
		}
		this.ReadBitExtrusion(this.GetText().ExtrusionDirection);
		this.GetText().Thickness = this.ReadBitThickness();
		if ((b & 4) == 0)
		{
			// Angles are stored in radians in the stream and kept in degrees on the entity.
			this.GetText().ObliqueAngle = AngleConverter.RadiansToDegrees(this.ReadDouble());
		}
		if ((b & 8) == 0)
		{
			this.GetText().TextRotation = AngleConverter.RadiansToDegrees(this.ReadDouble());
		}
		this.GetText().TextHeight = this.ReadDouble();
		if ((b & 16) == 0)
		{
			this.GetText().ScaleX = this.ReadDouble();
		}
		this.GetText().DefaultValue = this.ReadText();
		if ((b & 32) == 0)
		{
			this.GetText().GenerationFlag = this.ReadShort();
		}
		if ((b & 64) == 0)
		{
			this.GetText().HorizontalJustification = this.ReadShort();
		}
		if ((b & 128) == 0)
		{
			this.GetText().VerticalJustification = this.ReadShort();
		}
	}

	/// <summary>
	/// Writes the same layout that ReadAttributeFields reads. It first derives the flag byte from
	/// which fields hold default values, then writes the byte and the fields in the same order as
	/// the reader.
	/// </summary>
	protected override void OnEntryEnd()
	{
		byte b = 0;
		// This condition is never true, so bit 0 stays clear and the elevation is always
		// written.
		if (0.0 != 0.0)
		{
			b |= 1;
		}
		// A set bit here skips the field on read, so such a field must hold its default.
		if (this.GetText().SecondAlignmentPoint.X == 0.0 && this.GetText().SecondAlignmentPoint.Y == 0.0)
		{
			b |= 2;
		}
		if (this.GetText().ObliqueAngle == 0.0)
		{
			b |= 4;
		}
		if (this.GetText().TextRotation == 0.0)
		{
			b |= 8;
		}
		if (this.GetText().ScaleX == 0.0 || this.GetText().ScaleX == 1.0)
		{
			b |= 16;
		}
		if (this.GetText().GenerationFlag == 0)
		{
			b |= 32;
		}
		if (this.GetText().HorizontalJustification == 0)
		{
			b |= 64;
		}
		if (this.GetText().VerticalJustification == 0)
		{
			b |= 128;
		}
		// For example, rotation 0, ScaleX 1 and a zero second alignment point give b = 2 | 8 | 16
		// = 26, so those three fields are left out of the stream.
		this.reader.WriteByte(b);
		if ((b & 1) == 0)
		{
			this.reader.WriteReal(this.GetText().Elevation);
		}
		this.reader.WriteReal(this.GetText().FirstAlignment.X);
		this.reader.WriteReal(this.GetText().FirstAlignment.Y);
		if ((b & 2) == 0)
		{
			// Each coordinate is paired with its FirstAlignment coordinate, just as on read; both
			// sides must stay in step.
			this.reader.WriteDouble2D(this.GetText().SecondAlignmentPoint.X, this.GetText().FirstAlignment.X);
			this.reader.WriteDouble2D(this.GetText().SecondAlignmentPoint.Y, this.GetText().FirstAlignment.Y);
		}
		this.reader.WriteExtrusion(this.GetText().ExtrusionDirection);
		this.reader.WriteThickness(this.GetText().Thickness);
		if ((b & 4) == 0)
		{
			this.reader.WriteReal(AngleConverter.DegreesToRadians(this.GetText().ObliqueAngle));
		}
		if ((b & 8) == 0)
		{
			this.reader.WriteReal(AngleConverter.DegreesToRadians(this.GetText().TextRotation));
		}
		this.reader.WriteReal(this.GetText().TextHeight);
		if ((b & 16) == 0)
		{
			this.reader.WriteReal(this.GetText().ScaleX);
		}
		this.WriteText(this.GetText().DefaultValue);
		if ((b & 32) == 0)
		{
			this.reader.WriteSmallInt(this.GetText().GenerationFlag);
		}
		if ((b & 64) == 0)
		{
			this.reader.WriteSmallInt(this.GetText().HorizontalJustification);
		}
		if ((b & 128) == 0)
		{
			this.reader.WriteSmallInt(this.GetText().VerticalJustification);
		}
	}
}
