/*
 * Finds the row and table around the current layout position by taking a paragraph from a call
 * chain and looking up its nearest Row ancestor.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class RowCursor : LayoutEntity
{
    public Row GetCurrentRow()
    {
        return (Row)this.ResolveParentNode();
    }
    
    public ZenbeMex.Tables.Table GetCurrentTable()
    {
        // A missing row gives a null table instead of a NullReferenceException.
        if (GetCurrentRow() == null)
            return null;

        return GetCurrentRow().ParentTable;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ZenbeMex.Node ResolveParentNode()
    {
        Paragraph paragraph = agvv().bwvr().upv().bwvr() != null ? agvv().bwvr().upv().bwvr().bjvu() : null;
        if (paragraph == null)
            return null;

        return paragraph.GetAncestor(NodeType.Row);
    }
}
