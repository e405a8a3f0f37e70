/*
 * Finds the comment that contains this node by walking from its line layout entity, through that
 * entity's parent, up to the nearest Comment ancestor node.
 */
using ZenbeMex;
using ZenbeMex.Layout;

internal sealed class NodeLookup : NodeBase
{
    public new Comment GetComment()
    {
        return (Comment)GetAncestorNode();
    }

    public override Node GetAncestorNode()
    {
        return FindLayoutEntity(LayoutEntityType.Line, true).GetParentEntity().GetAncestorNode().GetAncestor(NodeType.Comment);
    }
}
