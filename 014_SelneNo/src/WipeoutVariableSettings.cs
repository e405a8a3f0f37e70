/// <summary>
/// Describes a wipeout-variables object with two columns. The constructor sets its type, then
/// registers an IntProperty for group code 090 and a ShortProperty for code 070 with ColumnFactory,
/// keeping both. The accessors hand out and replace the property objects themselves, not their
/// values.
/// </summary>
[TagAttribute]
internal sealed class WipeoutVariableSettings : EntityWithChildren
{
    private IntProperty displayIndexProperty;
    private ShortProperty displayCountProperty;

    public WipeoutVariableSettings()
    {
        this.SetStyleRef(ObjectType.WIPEOUTVARIABLES);
        this.displayIndexProperty = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, (DxfObject)this, StringDecoder.DecodeString(312963581));
        this.displayCountProperty = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, (DxfObject)this, StringDecoder.DecodeString(312963581));
    }

    public IntProperty GetDisplayIndex()
    {
        return this.displayIndexProperty;
    }

    public void SetDisplayIndex(IntProperty value)
    {
        this.displayIndexProperty = value;
    }

    public ShortProperty GetDisplayCount()
    {
        return this.displayCountProperty;
    }

    public void SetDisplayCount(ShortProperty value)
    {
        this.displayCountProperty = value;
    }
}
