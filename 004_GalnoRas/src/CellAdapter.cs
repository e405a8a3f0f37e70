/*
 * Finds the nearest Cell ancestor of upv().bwvr().bjvu(), and returns null when either link in
 * that chain is null.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class CellAdapter : NodeBase
{
    public Cell GetCell()
    {
        return GetOwnerTable() as Cell;
    }

    public override Node GetOwnerTable()
    {
        if (upv().bwvr() == null)
			return null;

		if (upv().bwvr().bjvu() == null)
			return null;

		return upv().bwvr().bjvu().GetAncestor(NodeType.Cell);
    }
}
