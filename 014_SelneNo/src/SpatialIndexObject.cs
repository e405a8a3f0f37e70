[TagAttribute]
internal sealed partial class SpatialIndexObject : EntityWithChildren
{
    public SpatialIndexObject()
    {
        SetStyleRef(ObjectType.SPATIAL_INDEX);
        // The cell size lives only in this double column under group code 40; the getter and
        // setter below read and write its Value.
        abse = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, StringDecoder.DecodeString(312963180));
    }

    public double GetCellSize()
    {
        return this.abse.Value;
    }

    public void SetCellSize(double value)
    {
        abse.Value = value;
    }
}
