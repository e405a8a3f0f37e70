using ZenbeMex;
using ZenbeMex.Layout;

/// <summary>
/// (Internal use only) Gives access to the document section of a layout entity.
/// </summary>
internal sealed class SectionAccessor : LayoutEntity2
{
    public Section GetSection()
    {
        return (Section)GetContentNode();
    }

    public override Node GetContentNode()
    {
        // Takes the first line laid out under the first child entity and walks up from its content
        // node to the enclosing Section.
        return GetEntities().GetFirst().FindChildrenByType(LayoutEntityType.Line, true).GetFirst().GetContentNode().GetAncestor(NodeType.Section);
    }
}
