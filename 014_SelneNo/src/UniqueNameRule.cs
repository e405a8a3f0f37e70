/// <summary>
/// Accepts an element only when no sibling element before it carries the same name.
/// </summary>
internal sealed class UniqueNameRule : LabeledValue
{
    public override bool IsMatch(IDocumentStore node, string name)
    {
        var parent = node.GetParent();
        // Root nodes and nodes under a non-element parent never match.
        if (parent == null || parent.GetKind() != NodeKind.Element)
        {
            return false;
        }

        // Only earlier siblings are compared, so the first of several same-named elements matches
        // and the later ones don't.
        for (BaseNode sibling = node.GetPreviousSibling(); sibling != null; sibling = sibling.GetPreviousSibling())
        {
            if (sibling.GetKind() == NodeKind.Element && ((IDocumentStore)sibling).GetName() == node.GetName())
            {
                return false;
            }
        }

        return true;
    }
}
