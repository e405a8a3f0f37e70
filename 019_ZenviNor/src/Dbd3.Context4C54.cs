/*
 * Writes an aligned dimension's record. HasExtraData stores the insertion point before the base
 * data, then writes the first and second definition points, the main definition point and a zero
 * double, and always reports true.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class AlignedDimensionHandler : DimensionRenderer
{
    private readonly CadAlignedDimension dimension;

    public AlignedDimensionHandler(BitWriter5 writer, CadAlignedDimension dimension, DimensionData data) : base(writer, dimension, data, AcDbObjectType.DIMENSION_ALIGNED)
    {
        this.dimension = dimension;
    }

    protected override bool HasExtraData()
    {
        StorePoint(dimension.InsertionPoint);
        base.HasExtraData();
        WritePoint3D(dimension.DefinitionPoint1);
        WritePoint3D(dimension.DefinitionPoint2);
        WritePoint3D(dimension.DefinitionPoint);
        WriteDouble(0.0);

        return true;
    }

    protected override void ApplyDimensionType()
    {
        // Masking with 65534 clears only the lowest bit; for example, type 33 gives style index
        // 32.
        styleIndex = dimension.DimensionType & 65534;
    }
}
