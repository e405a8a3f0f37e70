/*
 * Rebuilds a write item as a flat list. BeginTracking records the source, makes an empty result
 * with the same owner and format, and resets all state. EndTracking visits the source only if that
 * has not happened yet, then returns the result. Text and Item2 items go into the result only
 * outside a group. Floating shapes always go in, and pending nodes are collected only inside a
 * group. Leaving a group appends a trailing item built from the source. Leaving the item trims
 * that trailing item when needed, attaches the pending nodes to the first line and marks the pass
 * finished.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed partial class ParagraphListTracker : NodeVisitor5
{
    private readonly List<RegionShape> shapes;
    private readonly List<PendingNode> pendingNodes;
    private IWriteItem source;
    private IWriteItem result;
    private TextItem trailingItem;
    private bool finished;
    private bool insideGroup;

    internal ParagraphListTracker()
    {
        pendingNodes = new List<PendingNode>();
        shapes = new List<RegionShape>();
    }

    public override void Leave(IWriteItem item)
    {
        // The trailing item is removed once at least two items exist, unless a left-placed
        // floating shape lies wholly left of the second item.
        if (trailingItem != null && result.GetItems().Count > 1 && !shapes.Any(IsLeftOfSecondItem))
            result.RemoveItem(trailingItem);

        if (result.GetLines().Count > 0 && pendingNodes.Count > 0)
        {
            // Iterates a snapshot array, so changes to pendingNodes during AttachPending cannot
            // disturb the loop.
            foreach (PendingNode node in pendingNodes.ToArray())
                result.GetLines()[0].AttachPending(node);
        }

        // Lets EndTracking skip a second visit when the traversal already ran through this
        // visitor.
        finished = true;
        base.Leave(item);
    }

    public override void Visit(TextItem item)
    {
        if (!insideGroup)
            result.AddItem(item);

        base.Visit(item);
    }

    public override void Visit(Item2 item)
    {
        if (!insideGroup)
            result.AddItem(item);

        base.Visit(item);
    }

    public override void Visit(RegionShape shape)
    {
        // A non-floating shape returns before base.Visit, so it and anything beneath it are not
        // visited at all.
        if (shape.GetSource().GetRegionType() != RegionType.Floating)
            return;

        shapes.Add(shape);
        result.AddItem(shape);
        base.Visit(shape);
    }

    public override void Visit(PendingNode node)
    {
        if (insideGroup)
            pendingNodes.Add(node);

        base.Visit(node);
    }

    public override void Visit(GroupItem group)
    {
        insideGroup = true;
        base.Visit(group);
    }

    public override void Leave(GroupItem group)
    {
        base.Leave(group);
        // Cleared only after base.Leave, so anything reached while leaving the group still counts
        // as inside it.
        insideGroup = false;
        trailingItem = BuildTrailingItem(source);
        result.AddItem(trailingItem);
    }

    internal void BeginTracking(IWriteItem item)
    {
        source = item;

        IWriteItem copy = new IWriteItem(null);
        copy.SetOwner(item.GetOwner());
        copy.SetFormat(item.GetFormat());
        result = copy;

        finished = false;
        pendingNodes.Clear();
        shapes.Clear();
        trailingItem = null;
    }

    internal IWriteItem EndTracking()
    {
        if (!finished)
            source.Accept(this);

        return result;
    }

    /// <summary>
    /// Only left-placed shapes count, and only when their right edge is strictly less than the
    /// second result item's left edge. Callers must ensure that second item exists.
    /// </summary>
    private bool IsLeftOfSecondItem(RegionShape shape)
    {
        if (shape.GetSource().GetPlacement() == HorizontalPlacement.Left)
            return shape.GetBounds().Right < result.GetItems()[1].GetBounds().Left;

        return false;
    }
}
