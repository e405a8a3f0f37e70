/// <summary>
/// Accepts layout nodes whose kind is Column or Cell and never accepts ranges. A line qualifies
/// only when it is a LayoutNode2 whose dhfg() is a FieldNode5 and the inherited current.dejv()
/// passes eeee and eeen but not eeeo. A qualifying line and its previous sibling are then passed to
/// base TrySelectRange.
/// </summary>
internal sealed class TableTrackingFilter : SelectionRuleBase
{
    public TableTrackingFilter()
    {
    }
    internal override bool Accepts(LayoutNode node)
    {
        return node.adfc() == LayoutElementKinds.Column || node.adfc() == LayoutElementKinds.Cell;
    }
    private bool IsTrackingActive()
    {
        return current.dejv().eeee() && current.dejv().eeen() && !current.dejv().eeeo();
    }
    internal override bool AcceptsLine(StyledNode line, bool extend)
    {
        LayoutNode2 node = line as LayoutNode2;
        if (node == null)
        {
            return false;
        }
        if (!this.IsTrackingActive())
        {
            return false;
        }
        if (!(node.dhfg() is FieldNode5))
        {
            return false;
        }
        StyledNode previous = node.GetPreviousSibling();
        return base.TrySelectRange(node, previous, extend);
    }
    internal override bool AcceptsRange(StyledNode range, bool extend)
    {
        return false;
    }
}
