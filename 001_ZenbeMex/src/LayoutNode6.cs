/*
 * Base for layout nodes linked as siblings under an owning SourceDocument; each node renders to
 * text through AppendTo with a namespace scope stack. ResolveBreaks acts only when called on a
 * SourceDocument. It walks the tree with NodeWalker and calls every node's AppendBoundary on entry
 * and on exit, passing whether an enclosing breakable node is active. When AppendBoundary returns
 * false, that node's children are skipped.
 */
using System.Text;

internal abstract class LayoutNode6
{
    [ZenbeMex.XAttr.NoClone]
    private SourceDocument owner;
    [ZenbeMex.XAttr.NoClone]
    private LayoutNode6 previousSibling;
    [ZenbeMex.XAttr.NoClone]
    private LayoutNode6 nextSibling;

    internal abstract void AppendTo(StringBuilder builder, NamespaceScopeStack scopes);

    internal abstract bool IsBreakable();

    internal abstract bool IsEmptyNode();

    protected abstract bool AppendBoundary(bool isEntering, bool insideBreakable);

    protected LayoutNode6()
    {
    }

    internal string ToText()
    {
        NamespaceScopeStack scopes = new NamespaceScopeStack(this);
        StringBuilder builder = new StringBuilder();
        AppendTo(builder, scopes);
        return builder.ToString();
    }

    internal void ResolveBreaks()
    {
        SourceDocument document = this as SourceDocument;
        if (document == null)
        {
            return;
        }
        LayoutNode6 breakableNode = null;
        NodeWalker walker = new NodeWalker(document);
        while (walker.MoveNext())
        {
            // Only the outermost breakable node is tracked; once one is set, nested nodes whose
            // CanBreak is true do not replace it.
            if (walker.IsEntering() && breakableNode == null && walker.Current().CanBreak())
            {
                breakableNode = walker.Current();
            }
            bool insideBreakable = breakableNode != null;
            bool descend = walker.Current().AppendBoundary(walker.IsEntering(), insideBreakable);
            if (!descend)
            {
                walker.SkipChildren();
            }
            // The marker clears when its node is left, or right after entry if its children were
            // skipped. Nodes after it are therefore not treated as inside it.
            if (!walker.IsEntering() || !descend)
            {
                if (ReferenceEquals(walker.Current(), breakableNode))
                {
                    breakableNode = null;
                }
            }
        }
    }

    internal SourceDocument GetOwner()
    {
        return owner;
    }

    internal void SetOwner(SourceDocument value)
    {
        owner = value;
    }

    internal LayoutNode6 GetNextSibling()
    {
        return nextSibling;
    }

    internal void SetNextSibling(LayoutNode6 value)
    {
        nextSibling = value;
    }

    internal LayoutNode6 GetPreviousSibling()
    {
        return previousSibling;
    }

    internal void SetPreviousSibling(LayoutNode6 value)
    {
        previousSibling = value;
    }

    /// <summary>
    /// Defaults to false; ResolveBreaks asks only on entry, and only while no breakable node is
    /// active.
    /// </summary>
    protected virtual bool CanBreak()
    {
        return false;
    }
}
