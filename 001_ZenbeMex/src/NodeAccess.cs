/*
 * Returns the direct children, of any node type, from a freshly constructed NodeQuery.
 */
using ZenbeMex;

internal static class NodeAccess
{
	internal static NodeCollection GetAllChildNodes()
	{
		NodeQuery query = new NodeQuery();
		return query.GetChildNodes(NodeType.Any, isDeep: false);
	}
}
