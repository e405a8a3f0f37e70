/// <summary>
/// Matches only when the current node is an element and no node reached by walking GetPrevious or
/// GetNext from the store's position is an element. The value argument is ignored.
/// </summary>
internal sealed class SingleTypeRule : LabeledValue
{
    public override bool IsMatch(IDocumentStore store, string value)
    {
        if (store.GetCurrent() == null || store.GetCurrent().GetKind() != NodeKind.Element)
            return false;
        BaseNode c = store.GetPrevious();
        while (c != null)
        {
            if (c.GetKind() == NodeKind.Element)
                return false;
            c = c.GetPrevious();
        }
        c = store.GetNext();
        while (c != null)
        {
            if (c.GetKind() == NodeKind.Element)
                return false;
            c = c.GetNext();
        }
        return true;
    }
}
