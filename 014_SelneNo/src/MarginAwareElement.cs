/// <summary>
/// The entity takes the MARGIN style reference, and its constructor calls
/// ColumnFactory.CreateAndRegisterColumn for group codes Cad094 and Cad095, each with an empty
/// string. A visitor is passed on to its __neafa38c51a65be9cfe9e92f0 method.
/// </summary>
[TagAttribute]
internal sealed class MarginAwareElement : EntityWithChildren
{
    public MarginAwareElement()
    {
        SetStyleRef(ObjectType.MARGIN);
        string empty = string.Empty;
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad094, this, empty);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad095, this, empty);
    }

    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.__neafa38c51a65be9cfe9e92f0(this);
    }
}
