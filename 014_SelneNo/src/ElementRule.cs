/// <summary>
/// Matches only when the element's owner is an element and, walking back through GetPrevious, no
/// earlier element node has the same name. The rule therefore holds for the first element with that
/// name.
/// </summary>
internal sealed class ElementRule : NamedDicomElementBase
{
    public ElementRule() : base(StringTable.GetString(1522945956))
    {
    }

    public override bool Matches(IScopedConfig element, string value)
    {
        if (element.GetOwner() == null || element.GetOwner().GetParent() != NodeKind2.Element)
        {
            return false;
        }
        var node = element.GetPrevious();
        while (node != null)
        {
            if (node.GetParent() == NodeKind2.Element && ((IScopedConfig)node).GetName6() == element.GetName6())
            {
                return false;
            }
            node = node.GetPrevious();
        }
        return true;
    }
}
