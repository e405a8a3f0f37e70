/// <summary>
/// Writes a two-line angular dimension as a DIMENSION_ANG_2Ln object. The base class writes the
/// shared dimension data first, and HasExtraData then appends this type's points in a fixed order.
/// UpdateStyleIndex derives the style index from the dimension type.
/// </summary>
internal class AngularDimensionLoader : DimensionRenderer
{
    private readonly ZenviNor.FileFormats.Cad.CadObjects.Cad2LineAngularDimension dimension;

    public AngularDimensionLoader(BitWriter5 writer, ZenviNor.FileFormats.Cad.CadObjects.Cad2LineAngularDimension dimension, DimensionData data)
        : base(writer, dimension, data, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DIMENSION_ANG_2Ln)
    {
        this.dimension = dimension;
    }

    protected override bool HasExtraData()
    {
        // The base data must be written first, then these fields in this exact order; only X and Y
        // of the arc definition point are written.
        base.HasExtraData();
        FillPoint(dimension.BlockTranslationVector);
        WriteReal(dimension.AngularArcDefinitionPoint.X);
        WriteReal(dimension.AngularArcDefinitionPoint.Y);
        WritePoint3D(dimension.DefinitionPoint1);
        WritePoint3D(dimension.DefinitionPoint2);
        WritePoint3D(dimension.RadiusDefinitionPoint);
        WritePoint3D(dimension.DefinitionPoint);
        return true;
    }

    protected override void UpdateStyleIndex()
    {
        // 65532 is 0xFFFC, which clears the two lowest bits: a DimensionType of 7 gives a style
        // index of 4.
        styleIndex = dimension.DimensionType & 65532;
    }
}
