/// <summary>
/// Matches only when the document's parent is an Element node and no later Element sibling shares
/// its name. Earlier siblings are never compared, and a missing or non-element parent gives false.
/// </summary>
internal sealed class UniqueNameValidator2 : NamedObject
{
    public override bool Matches(IDrawingDocument document, string name)
    {
        if (document.GetParent() == null || document.GetParent().GetStyle() != NodeKind.Element)
        {
            return false;
        }

        for (IDocumentNode2 sibling = document.NextSibling(); sibling != null; sibling = sibling.NextSibling())
        {
            if (sibling.GetStyle() == NodeKind.Element && ((IDrawingDocument)sibling).GetName() == document.GetName())
            {
                return false;
            }
        }

        return true;
    }
}
