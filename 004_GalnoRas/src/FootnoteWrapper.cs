/*
 * Finds the footnote that owns this node's line: GetNode climbs from the line layout entity
 * through its owner's node to the nearest Footnote ancestor.
 */
using ZenbeMex;
using ZenbeMex.Notes;
using ZenbeMex.Layout;

internal sealed class FootnoteWrapper : NodeBase
{
    public Footnote GetFootnote()
    {
        var retVal = (Footnote)GetNode();
        return retVal;
    }

    public override Node GetNode()
    {
        var retVal = base.GetLayoutEntity(LayoutEntityType.Line, true)
                         .GetOwner()
                         .GetNode()
                         .GetAncestor(NodeType.Footnote);
        return retVal;
    }
}
