/*
 * Writes an arc-length dimension by adding the arc's points, partial flag, angles and leader
 * points after the base dimension's extra data, in a fixed order.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects;

internal class ArcLengthDimensionWriter2 : DimensionRenderer
{
	private readonly CadArcLengthDimension dimension;

	public ArcLengthDimensionWriter2(BitWriter5 writer, CadArcLengthDimension dimension, DimensionData data)
		: base(writer, dimension, data, AcDbObjectType.ARC_DIMENSION)
	{
		this.dimension = dimension;
	}

	protected override bool HasExtraData()
	{
		// The base data has to come first; its return value is ignored, and this method always
		// reports true.
		base.HasExtraData();
		FillPoint(dimension.BlockTranslationVector);
		WritePoint3D(dimension.DimLineArcPoint);
		WritePoint3D(dimension.ExtensionLine1Point);
		WritePoint3D(dimension.ExtensionLine2Point);
		WritePoint3D(dimension.ArcCenter);
		// Only the value 1 writes a set flag, and any other value writes it cleared.
		WriteFlag(dimension.IsPartial == 1);
		WriteDouble(dimension.StartAngle);
		WriteDouble(dimension.EndAngle);
		WriteFlag(dimension.HasLeader == 1);
		WritePoint3D(dimension.LeaderPoint1);
		WritePoint3D(dimension.LeaderPoint2);
		return true;
	}
}
