/// <summary>
/// Matches an element whose parent is an element and that has no element sibling with the same
/// name, before or after it. For &lt;a&gt;&lt;b/&gt;&lt;c/&gt;&lt;b/&gt;&lt;/a&gt;, c matches and
/// neither b does. An element under a missing or non-element parent never matches.
/// </summary>
internal sealed class TopmostOfKindFilter : LabeledValue
{
    public override bool IsMatch(IDocumentStore element, string other)
    {
        if (element.GetParentNode() == null || element.GetParentNode().GetNodeKind() != NodeKind.Element)
            return false;

        BaseNode sibling = element.GetPreviousSibling();
        while (sibling != null)
        {
            if (sibling.GetNodeKind() == NodeKind.Element && ((IDocumentStore)sibling).GetName() == element.GetName())
                return false;

            sibling = sibling.GetPreviousSibling();
        }

        sibling = element.GetNextSibling();
        while (sibling != null)
        {
            if (sibling.GetNodeKind() == NodeKind.Element && ((IDocumentStore)sibling).GetName() == element.GetName())
                return false;

            sibling = sibling.GetNextSibling();
        }

        return true;
    }
}
