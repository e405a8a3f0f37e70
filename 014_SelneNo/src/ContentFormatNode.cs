/// <summary>
/// Record node whose constructor sets its style reference to CONTENTFORMAT and registers eleven
/// columns, one per listed group code. Accept dispatches the node to the visitor's VisitRecord117.
/// </summary>
[Tag]
internal sealed class ContentFormatNode : EntityWithChildren
{
    public ContentFormatNode()
    {
        this.SetStyleRef(ObjectType.CONTENTFORMAT);

        // One shared empty string is the initial value of every registered column.
        string empty = string.Empty;

        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, empty);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, this, empty);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad092, this, empty);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad093, this, empty);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad300, this, empty);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, empty);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad140, this, empty);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad094, this, empty);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad062, this, empty);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, this, empty);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad144, this, empty);
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord117(this);
    }
}
