using ZenbeMex;
using ZenbeMex.Layout;

/// <summary>
/// Provides access to the body which encloses a node.
/// </summary>
internal sealed class BodyFinder : NodeBase
{
	/// <summary>
	/// Gets the <see cref="Body"/> node that encloses the node.
	/// </summary>
	public Body FindBody()
	{
		return (Body)GetEnclosingBody();
	}
	/// <summary>
	/// Gets the closest body ancestor of the first line of the node.
	/// </summary>
	public override Node GetEnclosingBody()
	{
		// Starts from the parent node of the node's first layout line. The result is null if no
		// Body ancestor exists.
		return FindEntity(LayoutEntityType.Line, true).GetParentNode().GetEnclosingBody().GetAncestor(NodeType.Body);
	}
}
