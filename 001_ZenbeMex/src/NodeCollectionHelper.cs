/*
 * Asks a newly created EmptyNodeContainer for its child nodes of any type, passing false, and
 * returns the collection.
 */
using ZenbeMex;

internal static class NodeCollectionHelper
{
    internal static NodeCollection GetAllChildNodes()
    {
        return new EmptyNodeContainer().GetChildNodes(NodeType.Any, false);
    }
}
