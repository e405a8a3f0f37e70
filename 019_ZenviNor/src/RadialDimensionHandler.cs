/*
 * Writes a radial dimension as a DIMENSION_RADIUS object, adding its own points and leader length
 * after the common dimension data.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class RadialDimensionHandler : DimensionRenderer
{
	protected CadRadialDimension radialDimension;

	public RadialDimensionHandler(BitWriter5 writer, CadRadialDimension dimension, DimensionData data) : base(writer, dimension, data, AcDbObjectType.DIMENSION_RADIUS)
	{
		radialDimension = dimension;
	}

	protected override bool HasExtraData()
	{
		// The base data is written first and its result is ignored; the four radial fields follow
		// in a fixed order that a reader must match.
		base.HasExtraData();
		FillPoint(radialDimension.BlockTranslationVector);
		WritePoint3D(radialDimension.DefinitionPoint);
		WritePoint3D(radialDimension.RadiusDefinitionPoint);
		WriteDouble(radialDimension.LeaderLength);
		return true;
	}

	protected override void __n95c61bfee17215a6f0db9191()
	{
		styleIndex = radialDimension.DimensionType;
	}
}
