[TagAttribute]
internal sealed partial class ValueRecord : EntityWithChildren
{
    /// <summary>
    /// Sets a style reference, then registers one short column under Cad070. GetValue and SetValue
    /// read and write that column's Value.
    /// </summary>
    public ValueRecord()
    {
        SetStyleRef(ObjectType.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION);
        valueField = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312961646));
    }

    public short GetValue()
    {
        return valueField.Value;
    }

    public void SetValue(short value)
    {
        valueField.Value = value;
    }
}
