/*
 * Reads and writes the fields specific to a rotated dimension once the base dimension fields are
 * done. These are the insertion point, three definition points, an optional extension line angle
 * and the rotation angle. Angles are stored in radians and held in degrees.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class RotatedDimensionHandler : DimensionObject
{
	private readonly CadRotatedDimension rotatedDimension;

	public RotatedDimensionHandler(CadRotatedDimension dimension, AcDbObjectType objectType, DimensionData data)
		: base(dimension, objectType, data)
	{
		rotatedDimension = dimension;
	}

	protected CadRotatedDimension GetDimension()
	{
		return rotatedDimension;
	}

	public override bool HasExtendedData()
	{
		base.HasExtendedData();
		base.ApplyPoint(rotatedDimension.InsertionPoint);
		base.Read3DPointInto(rotatedDimension.DefinitionPoint1);
		base.Read3DPointInto(rotatedDimension.DefinitionPoint2);
		base.Read3DPointInto(rotatedDimension.DefinitionPoint);
		double angle = base.ReadDoubleField();
		// A zero angle leaves ExtensionLineAngle as it was, instead of setting it to 0 degrees.
		if (angle != 0.0)
		{
			rotatedDimension.ExtensionLineAngle = AngleConverter.RadiansToDegrees(angle);
		}
		rotatedDimension.RotationAngle = AngleConverter.RadiansToDegrees(base.ReadDoubleField());
		rotatedDimension.DimensionType = (short)ezrk;
		return true;
	}

	protected override void __n95c61bfee17215a6f0db9191()
	{
		// This copies DimensionType into ezrk, and HasExtendedData later copies ezrk back into
		// DimensionType.
		ezrk = rotatedDimension.DimensionType;
	}

	protected override bool HasExtraData(BitWriter5 writer)
	{
		base.HasExtraData(writer);
		base.ApplyPoint(rotatedDimension.InsertionPoint);
		reader.WritePoint3D(rotatedDimension.DefinitionPoint1);
		reader.WritePoint3D(rotatedDimension.DefinitionPoint2);
		reader.WritePoint3D(rotatedDimension.DefinitionPoint);
		// A null extension angle counts as 0, and a zero result writes no value.
		double angle = AngleConverter.DegreesToRadians(rotatedDimension.ExtensionLineAngle.GetValueOrDefault());
		if (angle != 0.0)
		{
			reader.WriteDouble(angle);
		}
		reader.WriteDouble(AngleConverter.DegreesToRadians(rotatedDimension.RotationAngle));
		return true;
	}
}
