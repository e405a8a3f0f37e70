/// <summary>
/// Matches a node that satisfies the second condition and has a related node satisfying the first one.
/// </summary>
internal sealed class ChildMatcher : PairNode
{
    public override int GetVersion()
    {
        return 13;
    }

    public override string GetLocation()
    {
        return GetFirst().GetLocation() + ResourceStrings2.GetString(-923506561) + GetSecond().GetLocation();
    }

    public override bool Verify(IDrawingDocument document, string name)
    {
        // The cheap test on the node itself runs first, so the sibling scan only happens for
        // candidates that match.
        if (!GetSecond().Verify(document, name))
            return false;

        // Only siblings that come after the document are checked, and only Element nodes count.
        for (IDocumentNode2 node = document.NextSibling(); node != null; node = node.NextSibling())
        {
            if (node.GetStyle() == NodeKind.Element && GetFirst().Verify((IDrawingDocument)node, null))
            {
                return true;
            }
        }

        return false;
    }
}
