/// <summary>
/// Entity that registers three group-code columns with empty-string defaults on construction, holds
/// an optional TableEntity reference, and dispatches itself to a visitor through VisitRecord114.
/// </summary>
[Tag]
internal sealed class CadRegistration : EntityWithChildren
{
    private TableEntity registryEntry;

    public CadRegistration()
    {
        // The same empty default is given to all three columns.
        string defaultValue = string.Empty;
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, defaultValue);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, this, defaultValue);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad300, this, defaultValue);
    }

    public TableEntity GetRegistryEntry()
    {
        return registryEntry;
    }

    public void SetRegistryEntry(TableEntity value)
    {
        registryEntry = value;
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord114(this);
    }
}
