/*
 * Serializable container node holding an arbitrary payload object, which lets a visitor into its
 * children only when enabled or the visitor reports IsLeaf.
 */
using System;

[Serializable]
internal class VisitableNode3 : ContainerElement
{
    private object payload;

    internal override void Visit(VisualNode visitor)
    {
        if (IsEnabled() || visitor.IsLeaf())
        {
            if (visitor.ShouldVisit(this))
            {
                base.Visit(visitor);
                // Runs only after the children were visited and only when ShouldVisit accepted
                // this node.
                visitor.AfterVisit(this);
            }
        }
    }

    public object GetPayload()
    {
        return payload;
    }

    public void SetPayload(object value)
    {
        payload = value;
    }
}
