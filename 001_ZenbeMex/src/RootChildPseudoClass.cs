/// <summary>
/// Matches a node whose parent element has a parent with no owner. Nodes lacking a parent element
/// or a grandparent never match, and the name and text come from string-table entries.
/// </summary>
internal sealed class RootChildPseudoClass : CssPseudoClass
{
    internal override bool Matches(CssNode node, SelectorMatchContext context)
    {
        CssNode parent = node.GetParentElement();
        if (parent == null)
        {
            return false;
        }
        CssNode grandParent = parent.GetParent();
        return grandParent != null && grandParent.GetOwner() == null;
    }

    internal override string GetName()
    {
        return StringTable.Get(-612476782);
    }

    protected override string GetText()
    {
        return StringTable.Get(-612476796);
    }
}
