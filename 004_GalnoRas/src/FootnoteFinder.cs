/*
 * Resolves the Footnote that encloses this node through a chain of lookups that starts at its Line
 * layout entity and ends at the nearest Footnote ancestor.
 */
using ZenbeMex.Notes;

internal sealed class FootnoteFinder : NodeBase
{
    public Footnote GetFootnote()
    {
        return (Footnote)FindFootnoteAncestor();
    }

    public override global::ZenbeMex.Node FindFootnoteAncestor()
    {
        return (global::ZenbeMex.CompositeNode)cgrk(global::ZenbeMex.Layout.LayoutEntityType.Line, true).bwvr().FindFootnoteAncestor().GetAncestor(global::ZenbeMex.NodeType.Footnote);
    }
}
