using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class LinearDimensionWriter : DimensionRenderer
{
    private readonly CadRotatedDimension rotatedDimension;

    public LinearDimensionWriter(BitWriter5 writer, CadRotatedDimension dimension, DimensionData data) : base(writer, dimension, data, AcDbObjectType.DIMENSION_LINEAR)
    {
        rotatedDimension = dimension;
    }

    /// <summary>
    /// Fields are written in a fixed order: insertion point, the base data, the three definition
    /// points, then the two angles.
    /// </summary>
    protected override bool HasExtraData()
    {
        StorePoint(rotatedDimension.InsertionPoint);
        base.HasExtraData();
        WritePoint3D(rotatedDimension.DefinitionPoint1);
        WritePoint3D(rotatedDimension.DefinitionPoint2);
        WritePoint3D(rotatedDimension.DefinitionPoint);
        // A missing extension line angle is written as 0.
        double extensionLineAngle = rotatedDimension.ExtensionLineAngle.GetValueOrDefault();
        {
            // Angles are held in degrees but written in radians.
            double radians = AngleConverter.DegreesToRadians(extensionLineAngle);
            WriteDouble(radians);
        }
        {
            double radians = AngleConverter.DegreesToRadians(rotatedDimension.RotationAngle);
            WriteDouble(radians);
        }

        return true;
    }

    protected override void __n95c61bfee17215a6f0db9191()
    {
        styleIndex = rotatedDimension.DimensionType;
    }
}
