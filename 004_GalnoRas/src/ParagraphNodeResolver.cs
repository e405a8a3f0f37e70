using ZenbeMex;
using ZenbeMex.Layout;

/// <summary>
/// Resolves the document node that holds the first line of a layout entity.
/// </summary>
internal sealed class ParagraphNodeResolver : NodeProvider
{
    public override Node ParentNode
    {
        get
        {
            // Lines of this entity; only the first one is used.
            ItemCollection5<LayoutEntity2> lines = this.FindChildrenByType(LayoutEntityType.Line, true);
            Node shape = lines.GetFirst().GetContentNode.GetAncestor(NodeType.Shape);
            // The result is the Shape enclosing the first line's content node, or null when there
            // is none.
            if (shape != null)
            {
                return shape;
            }

            return lines.GetFirst().GetContentNode.GetAncestor(NodeType.Shape);
        }
    }
}
