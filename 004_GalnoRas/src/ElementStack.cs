/*
 * Tracks the combined transform while a visitor walks nested nodes. Entering a node with a
 * non-identity format pushes the product of the current top and that format, and leaving the node
 * pops it again. An identity matrix pushed at construction sits at the bottom, so PeekCurrent has
 * a value as long as Visit and Leave calls come in pairs. ResolveScope combines the top with one
 * extra format without changing the stack.
 */
using System.Collections.Generic;

internal sealed class ElementStack : DelegatingVisitor
{
    private readonly Stack<TransformMatrix> formats = new Stack<TransformMatrix>();

    public ElementStack()
    {
        this.formats.Push(new TransformMatrix());
    }

    public override void Visit(CloneableNode node)
    {
        base.Visit(node);
        this.Push(node.Format());
    }

    public override void Leave(CloneableNode node)
    {
        this.Pop(node.Format());
        base.Leave(node);
    }

    private void Push(TransformMatrix format)
    {
        // Null or identity formats push nothing, and Pop skips them by the same test, so pushes
        // and pops stay matched.
        if (TransformMatrix.IsNullOrIdentity(format))
        {
            return;
        }

        // The top is cloned so that multiplying does not change the parent entry that stays
        // beneath.
        TransformMatrix combined = this.PeekCurrent().Clone();
        combined.Multiply(format);
        this.formats.Push(combined);
    }

    private void Pop(TransformMatrix format)
    {
        if (!TransformMatrix.IsNullOrIdentity(format))
        {
            this.formats.Pop();
        }
    }

    public TransformMatrix ResolveScope(TransformMatrix format)
    {
        if (format == null)
        {
            return this.PeekCurrent();
        }

        TransformMatrix combined = this.PeekCurrent().Clone();
        combined.Multiply(format);
        return combined;
    }

    public TransformMatrix PeekCurrent()
    {
        return this.formats.Peek();
    }
}
