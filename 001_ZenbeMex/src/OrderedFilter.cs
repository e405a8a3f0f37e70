/// <summary>
/// Filter that accepts included items and orders them, falling back to their position.
/// </summary>
internal abstract class OrderedFilter : OverrideBase
{
    protected abstract bool IsIncluded(ElementNode2 item);

    protected OrderedFilter(ArgumentSpec[] arguments) : base(arguments)
    {
    }

    protected sealed override bool AcceptsItem(ElementNode2 item)
    {
        // Excluded items are rejected before fbna is consulted.
        if (!IsIncluded(item))
            return false;
        return fbna(item);
    }

    protected sealed override bool CompareItems(ElementNode2 first, ElementNode2 second)
    {
        // Gives a strict order. fbna decides when it separates the two items; otherwise the
        // position from bzcn breaks the tie, and an item never precedes itself.
        if (fbna(first, second))
            return true;
        if (fbna(second, first))
            return false;
        return first.bzcn() < second.bzcn();
    }
}
