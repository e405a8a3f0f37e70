/*
 * Reads and writes a circle entity's fields inside the shared entity header. ReadBody and Process
 * only run the header routines, which call OnReadHeader and WriteHeader for the circle-specific
 * fields. ComputeHeaderFlags chooses which optional fields get stored: bit 1 when any extrusion
 * component is nonzero, and bit 2 when the center Z is nonzero.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CircleEntityCodec : CircleEntityConverter
{
	public override void ReadBody()
	{
		ReadEntityHeader();
	}

	public override void Process(BitWriter5 writer)
	{
		WriteEntityHeader(writer);
	}

	protected override bool OnReadHeader(byte flags, short headerFlags, double elevation, double thickness)
	{
		ReadPoint2DInto((Cad2DPoint)GetCircle().CenterPoint);
		// Z starts as the header elevation, and a stored value replaces it when flag bit 2 is set.
		GetCircle().CenterPoint.Z = elevation;
		GetCircle().Radius = ReadDouble();
		if ((headerFlags & 1) > 0)
		{
			ReadPoint3DInto(GetCircle().ExtrusionDirection);
		}
		if ((headerFlags & 2) > 0)
		{
			GetCircle().CenterPoint.Z = ReadDouble();
		}
		GetCircle().Thickness = thickness;
		return true;
	}

	protected override void ComputeHeaderFlags(ref byte flags, ref short headerFlags, ref double? elevation, ref double? thickness)
	{
		thickness = GetCircle().Thickness;
		elevation = GetCircle().CenterPoint.Z;
		headerFlags = 0;
		if (GetCircle().ExtrusionDirection.X != 0.0 || GetCircle().ExtrusionDirection.Y != 0.0 || GetCircle().ExtrusionDirection.Z != 0.0)
		{
			headerFlags = (short)(headerFlags | 1);
		}
		if (GetCircle().CenterPoint.Z != 0.0)
		{
			headerFlags = (short)(headerFlags | 2);
		}
	}

	protected override bool WriteHeader(BitWriter5 writer, byte flags, short headerFlags, double elevation, double thickness)
	{
		// Writes through the reader field in the order that OnReadHeader reads: center XY, radius,
		// then the optional extrusion and the optional Z.
		reader.WritePoint2DCoords(GetCircle().CenterPoint);
		reader.WriteReal(GetCircle().Radius);
		if ((headerFlags & 1) > 0)
		{
			reader.WritePoint3DCoords(GetCircle().ExtrusionDirection);
		}
		if ((headerFlags & 2) > 0)
		{
			reader.WriteReal(GetCircle().CenterPoint.Z);
		}
		return true;
	}
}
