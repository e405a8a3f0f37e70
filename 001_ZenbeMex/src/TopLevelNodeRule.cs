/// <summary>
/// A named filter rule whose HasNoGrandparent test is true when the element's parent has a first
/// child that has no parent element; with no parent it is false.
/// </summary>
internal sealed class TopLevelNodeRule : FilterBase
{
    public TopLevelNodeRule() { }
    internal override bool HasNoGrandparent(INode2 element, MatchContext doc)
    {
        var parent = element.Parent2();
        if (parent == null)
            return false;
        var grandParent = parent.FirstChild();
        return grandParent != null && grandParent.ParentElement() == null;
    }
    internal override string GetRuleName()
    {
        return StringTable2.Lookup(-2076432004);
    }
    protected override string GetRuleDescription()
    {
        return StringTable2.Lookup(-2076432030);
    }
}
