/// <summary>
/// Matches a two-part pattern. Verify requires the second part to accept the given node, then
/// checks the first part against the nearest following sibling of kind Element, and fails if there
/// is none. GetLocation joins both parts' locations with a separator string, and GetVersion is
/// fixed at 12.
/// </summary>
internal sealed class CompositeTypeInfo : PairNode
{
    public override int GetVersion()
    {
        return 12;
    }

    public override string GetLocation()
    {
        return GetFirst().GetLocation() + ResourceStrings2.GetString(-923506543) + GetSecond().GetLocation();
    }

    public override bool Verify(IDrawingDocument document, string name)
    {
        if (!GetSecond().Verify(document, name))
        {
            return false;
        }

        for (IDocumentNode2 node = document.NextSibling(); node != null; node = node.NextSibling())
        {
            if (node.GetStyle() == NodeKind.Element)
            {
                return GetFirst().Verify((IDrawingDocument)node, null);
            }
        }

        return false;
    }
}
