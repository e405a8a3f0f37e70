/// <summary>
/// Writes a large radial jogged dimension. The base dimension data comes first, then the block
/// translation vector, center and chord points, one double, the override center and the jog point,
/// in this fixed order.
/// </summary>
internal class LargeRadialDimensionObject : DimensionRenderer
{
    private readonly ZenviNor.FileFormats.Cad.CadObjects.CadJoggedDimension dimension;

    public LargeRadialDimensionObject(BitWriter5 writer, ZenviNor.FileFormats.Cad.CadObjects.CadJoggedDimension dimension, DimensionData data) :
        base(writer, dimension, data, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LARGE_RADIAL_DIMENSION)
    {
        this.dimension = dimension;
    }

    protected override bool HasExtraData()
    {
        // The base result is ignored; this override always reports extra data.
        base.HasExtraData();
        FillPoint(dimension.BlockTranslationVector);
        WritePoint3D(dimension.CenterPoint);
        WritePoint3D(dimension.ChordPoint);
        WriteDouble(dimension.Unknown);
        WritePoint3D(dimension.OverrideCenter);
        WritePoint3D(dimension.JogPoint);

        return true;
    }
}
