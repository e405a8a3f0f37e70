internal sealed class ElementNode : NodeContainer
{
    /// <summary>
    /// Visits the node
    /// </summary>
    /// <param name="visitor"> The visitor </param>
    public override void __n4147f3fc868007add1018fed(ElementVisitor2 visitor)
    {
        // Enter before the children and Leave after them, so a visitor sees each element bracket
        // its whole subtree.
        visitor.EnterNode(this);
        base.__n4147f3fc868007add1018fed(visitor);
        visitor.LeaveNode(this);
    }
}
