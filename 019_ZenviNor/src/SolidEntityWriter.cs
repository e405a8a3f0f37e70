/*
 * Writes a CAD solid entity: its thickness, the first corner's Z as one double, the X and Y of all
 * four corners in order, and then the extrusion direction.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class SolidEntityWriter : EntityHandlerBase
{
	protected readonly CadSolid solid;

	public SolidEntityWriter(BitWriter5 writer, CadSolid entity, DimensionData document)
		: base(writer, entity, AcDbObjectType.SOLID, document)
	{
		solid = entity;
	}

	protected override bool HasExtraData()
	{
		WriteThickness(solid.Thickness);
		// Only the first corner's Z is written; each corner contributes just X and Y.
		double z = solid.FirstCorner.Z;
		WriteDouble(z);
		WriteCorner(solid.FirstCorner);
		WriteCorner(solid.SecondCorner);
		WriteCorner(solid.ThirdCorner);
		WriteCorner(solid.FourthCorner);
		WriteExtrusion(solid.ExtrusionDirection);
		return true;
	}

	public override void WriteString(string value)
	{
		WriteStringField(value);
	}

	private void WriteCorner(Cad3DPoint point)
	{
		WriteReal(point.X);
		WriteReal(point.Y);
	}
}
