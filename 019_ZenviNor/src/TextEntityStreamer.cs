/*
 * Moves the fields of an attribute definition between the entity and a bit stream. OnPreRead reads
 * them into GetAttDef(), and ReadHeader writes them back through reader in the same order, so
 * adding or moving a field in one needs the same change in the other. Oblique and rotation angles
 * are held in degrees and stored in radians, and AngleConverter converts them each way.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Reads and writes the body of an attribute definition text entity
/// </summary>
internal sealed class TextEntityStreamer : AttributeDefinitionEntity
{
	protected override void OnPreRead()
	{
		// Read and discarded; ReadHeader writes 0 in this slot.
		ReadDoubleField();
		GetAttDef().FirstAlignment.X = ReadDouble();
		GetAttDef().FirstAlignment.Y = ReadDouble();
		GetAttDef().SecondAlignment.X = ReadDouble();
		GetAttDef().SecondAlignment.Y = ReadDouble();
		// The point is read into a throwaway object, and ReadHeader writes a new default point in
		// its place.
		Read3DPointInto(new Cad3DPoint());
		GetAttDef().Thickness = ReadDoubleField();
		GetAttDef().ObliqueAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
		GetAttDef().RotationAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
		GetAttDef().TextHeight = ReadDoubleField();
		GetAttDef().ScaleX = ReadDoubleField();
		GetAttDef().DefaultString = ReadText();
		GetAttDef().GenerationFlag = ReadShort();
		GetAttDef().HorizontalAlignment = ReadShort();
		GetAttDef().VerticalJustification = ReadShort();
	}

	protected override void ReadHeader(BitWriter5 writer)
	{
		reader.WriteDouble(0d);
		reader.WriteReal(GetAttDef().FirstAlignment.X);
		reader.WriteReal(GetAttDef().FirstAlignment.Y);
		reader.WriteReal(GetAttDef().SecondAlignment.X);
		reader.WriteReal(GetAttDef().SecondAlignment.Y);
		reader.WritePoint3D(new Cad3DPoint());
		reader.WriteDouble(GetAttDef().Thickness);
		reader.WriteDouble(AngleConverter.DegreesToRadians(GetAttDef().ObliqueAngle));
		reader.WriteDouble(AngleConverter.DegreesToRadians(GetAttDef().RotationAngle));
		reader.WriteDouble(GetAttDef().TextHeight);
		reader.WriteDouble(GetAttDef().ScaleX);
		WriteText(GetAttDef().DefaultString);
		reader.WriteSmallInt(GetAttDef().GenerationFlag);
		reader.WriteSmallInt(GetAttDef().HorizontalAlignment);
		reader.WriteSmallInt(GetAttDef().VerticalJustification);
	}
}
