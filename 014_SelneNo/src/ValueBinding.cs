[Tag]
internal sealed partial class ValueBinding : EntityWithChildren
{
    /// <summary>
    /// Both columns are registered under the same decoded name but with group codes 280 and 1.
    /// </summary>
    public ValueBinding()
    {
        SetStyleRef(ObjectType.DICTIONARYVAR);
        auqc = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, (DxfObject)this, StringDecoder.DecodeString(312963418));
        auqb = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, (DxfObject)this, StringDecoder.DecodeString(312963418));
    }

    /// <summary>
    /// The accessors below read and write the registered column values directly, so no separate
    /// copy is kept here.
    /// </summary>
    public short GetShortValue()
    {
        return auqc.Value;
    }

    public void SetShortValue(short value)
    {
        auqc.Value = value;
    }

    public string GetStringValue()
    {
        return auqb.Value;
    }

    public void SetStringValue(string value)
    {
        auqb.Value = value;
    }
}
