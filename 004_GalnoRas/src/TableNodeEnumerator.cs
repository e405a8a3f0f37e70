/*
 * Walks the tables of a document, with the deep flag set on GetChildNodes. For each table, the
 * base cursor gets a TableCellSource built from the table, the cursor's position and the bounds
 * supplied.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class TableNodeEnumerator : SequenceCursor
{
    private readonly ForwardingEnumerator enumerator;

    internal TableNodeEnumerator(Document document)
    {
        enumerator = new ForwardingEnumerator(((CompositeNode)document).GetChildNodes(NodeType.Table, true).GetEnumerator());
    }

    protected override bool MoveNextCore()
    {
        var l = this;
        return l.enumerator.TryAdvance();
    }

    protected override DocumentTableRangeBase CreateItem(IRangeBounds bounds)
    {
        var l = this;
        // The current table is read here, so CreateItem depends on MoveNextCore having returned
        // true first.
        Table table = (Table)l.enumerator.CurrentValue();
        int position = GetPosition();
        IRangeBounds rangeBounds = bounds;
        return new TableCellSource(table, position, rangeBounds);
    }
}
