/*
 * Finds the table Cell that encloses the context's current node by walking up its ancestors. It
 * returns null when there is no current entry or no node.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class CellLocator : NodeProvider
{
	public Cell GetCell()
	{
		return (Cell)GetParentNode();
	}

	public override Node GetParentNode()
	{
		if (GetContext().GetCurrent() == null)
		{
			return null;
		}
		if (GetContext().GetCurrent().GetNode() == null)
		{
			return null;
		}
		return ((Node)GetContext().GetCurrent().GetNode()).GetAncestor(NodeType.Cell);
	}
}
