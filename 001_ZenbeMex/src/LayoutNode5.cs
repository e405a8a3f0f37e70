/*
 * Base for layout nodes with a parent link. Notifications bubble up the parent chain, and the
 * layout document is reached through a layout source that is null unless a subclass supplies one.
 * Style lookups search ancestors by node kind starting at the parent.
 */
using System;

internal abstract class LayoutNode5
{
    private DocumentNode parent;

    internal abstract bool GetVisible();

    internal abstract void SetVisible(bool value);

    protected LayoutNode5()
    {
    }

    internal virtual DocumentStore GetLayoutDocument()
    {
        if (GetLayoutSource() != null)
        {
            return GetLayoutSource().GetLayoutDocument();
        }

        return null;
    }

    internal virtual DocumentContext2 GetLayoutSource()
    {
        return null;
    }

    internal virtual void SetLayoutSource(DocumentContext2 source)
    {
    }

    internal virtual void Notify(object sender, LayoutArgs args)
    {
        if (GetParent() != null)
        {
            GetParent().Notify(sender, args);
        }
    }

    /// <summary>
    /// The base always throws NotSupportedException, so nodes that receive processing must override
    /// it.
    /// </summary>
    internal virtual void Process(object sender, LayoutArgs args)
    {
        throw new NotSupportedException(StringTable.GetString(1246952390));
    }

    internal virtual DocumentNode GetParent()
    {
        return parent;
    }

    internal virtual void SetParent(DocumentNode node)
    {
        parent = node;
    }

    /// <summary>
    /// GetMetrics, SetMetrics and GetDocumentNode dereference GetLayoutDocument directly, so they
    /// need a node with a layout source.
    /// </summary>
    internal virtual LayoutOptions2 GetMetrics()
    {
        return GetLayoutDocument().GetMetrics();
    }

    internal virtual void SetMetrics(LayoutOptions2 metrics)
    {
        GetLayoutDocument().SetMetrics(metrics);
    }

    internal LayoutSettings GetDocumentNode()
    {
        return (LayoutSettings)GetLayoutDocument().GetLayoutOptions().GetSettings();
    }

    internal static void Dispatch(LayoutNode5 node, ZenbeMex.Layout.PageLayoutEvent layoutEvent)
    {
        // Does nothing when the node is null or has no layout document.
        if (node != null && node.GetLayoutDocument() != null)
        {
            node.GetLayoutDocument().RaiseLayoutEvent(node, layoutEvent);
        }
    }

    internal bool IsDescendantOf(DocumentNode ancestor)
    {
        // The walk starts at the parent, so a node is never its own descendant, and matches by
        // reference.
        for (DocumentNode current = GetParent(); current != null; current = current.GetParent())
        {
            if (ReferenceEquals(current, ancestor))
            {
                return true;
            }
        }

        return false;
    }

    internal virtual ParagraphStyle GetParagraphStyle()
    {
        if (GetParent() == null)
        {
            return null;
        }

        // The found ancestor is cast directly; a null result stays null.
        return (ParagraphStyle)GetParent().FindAncestor(NodeOwnerKind.Paragraph);
    }

    internal virtual CellContext GetTableStyle()
    {
        if (GetParent() == null)
        {
            return null;
        }

        return (CellContext)GetParent().FindAncestor(NodeOwnerKind.Row);
    }

    internal virtual TableCell GetListStyle()
    {
        if (GetParent() == null)
        {
            return null;
        }

        return (TableCell)GetParent().FindAncestor(NodeOwnerKind.Cell);
    }
}
