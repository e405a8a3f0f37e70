/// <summary>
/// Casts its source to LayoutColumn, then calls visitor.aztd on itself, lays out each group column
/// as a new TableNode, and finishes with visitor.azte.
/// </summary>
internal sealed class AnnotationNode : LayoutElement
{
    internal AnnotationNode(LayoutEntity2 entity) : base(entity)
    {
    }

    internal override void Layout(DocumentVisitor4 visitor)
    {
        LayoutColumn column = (LayoutColumn)GetSource();
        visitor.aztd(this);
        foreach (LayoutColumn child in column.GetGroupColumns())
        {
            new TableNode(child).Layout(visitor);
        }

        visitor.azte(this);
    }
}
