/*
 * Layout node that accepts only ScaledNode children. It passes its scale factor, when present in
 * its context, to each child as the child is added. Visit first hands the visitor the optional
 * list context, then wraps the children in a begin/end context pair. VisitOov does a plain
 * pre-order walk.
 */
using System;

internal sealed class RunNode3 : LayoutNode
{
    private ListNode2 context;

    public RunNode3() : base(null)
    {
    }

    public ListNode2 GetContext2()
    {
        return context;
    }

    public void SetContext(ListNode2 value)
    {
        context = value;
    }

    public override void AddChild(LayoutNode child)
    {
        if (child is ScaledNode)
        {
            // The factor is copied once, when the child is added. If it is set in this node's
            // context later, children already added do not get it.
            if (GetContext().Contains(CacheKey4.ScaleFactor))
            {
                object value = GetContext()[CacheKey4.ScaleFactor];
                child.GetContext().Set(CacheKey4.ScaleFactor, value);
            }

            base.AddChild(child);
            return;
        }

        throw new ArgumentException(StringTable.GetString(1246910412));
    }

    public override void Visit(WriterVisitor visitor)
    {
        // A null list context is skipped, and the children are still visited.
        GetContext2()?.Visit(visitor);
        visitor.BeginContext(GetContext());
        foreach (LayoutNode child in GetChildren())
        {
            child.Visit(visitor);
        }

        visitor.EndContext();
    }

    /// <summary>
    /// This node goes before its children, with no begin or end context calls.
    /// </summary>
    public override void VisitOov(NodeVisitor4 visitor)
    {
        visitor.Visit(this);
        foreach (LayoutNode child in GetChildren())
        {
            child.VisitOov(visitor);
        }
    }
}
