/// <summary>
/// Reads and writes the aligned-dimension fields on top of DimensionObject. HasExtendedData and
/// HasExtraData mirror each other: base data, the insertion point, two definition points, the main
/// definition point, then one double. CaptureDimensionFlags saves the type bits that
/// HasExtendedData restores, and OnEntityAssigned retargets the typed field.
/// </summary>
internal class AlignedDimensionHandler2 : DimensionObject {
    private ZenviNor.FileFormats.Cad.CadObjects.CadAlignedDimension dimension;
    public AlignedDimensionHandler2(ZenviNor.FileFormats.Cad.CadObjects.CadAlignedDimension dimension, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData data) : base(dimension, objectType, data) {
        this.dimension = dimension;
    }
    protected ZenviNor.FileFormats.Cad.CadObjects.CadAlignedDimension GetDimension() {
        return dimension;
    }
    public override bool HasExtendedData() {
        base.HasExtendedData();
        ApplyPoint(dimension.InsertionPoint);
        Read3DPointInto(dimension.DefinitionPoint1);
        Read3DPointInto(dimension.DefinitionPoint2);
        Read3DPointInto(dimension.DefinitionPoint);
        // The double is read and discarded, so the position moves past it without storing it.
        ReadDoubleField();
        // Restores the saved bits with bit 0 set, so a saved value of 32 gives a DimensionType of
        // 33.
        dimension.DimensionType = (short)(dimensionFlags | 1);
        return true;
    }
    protected override void CaptureDimensionFlags() {
        // 65534 clears only bit 0, so a DimensionType of 33 is saved as 32.
        dimensionFlags = dimension.DimensionType & 65534;
    }
    protected override bool HasExtraData(BitWriter5 writer) {
        base.HasExtraData(writer);
        ApplyPoint(dimension.InsertionPoint);
        reader.WritePoint3D(dimension.DefinitionPoint1);
        reader.WritePoint3D(dimension.DefinitionPoint2);
        reader.WritePoint3D(dimension.DefinitionPoint);
        reader.WriteDouble(0d);
        return true;
    }
    protected override void OnEntityAssigned(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity) {
        base.OnEntityAssigned(entity);
        dimension = (ZenviNor.FileFormats.Cad.CadObjects.CadAlignedDimension)entity;
    }
}
