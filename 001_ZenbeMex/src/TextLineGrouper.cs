/*
 * Sorts render items into inline and floating sets. When a LineBuilder is given, it builds lines
 * from those sets and splits the lines' vertical extent into row segments. Items of any other run
 * kind are dropped. With null items both sets stay null unless the built lines contain items, and
 * without a builder the lines and segments stay null.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed partial class TextLineGrouper : LayoutElement
{
    private readonly IEnumerable<RenderOptions3> mInlineItems;
    private readonly IEnumerable<RenderOptions3> mFloatingItems;
    private readonly IReadOnlyList<ValueRange> mLineSegments;
    private readonly IEnumerable<Item> mLines;

    public TextLineGrouper(RectangleF bounds, IEnumerable<RenderOptions3> items, LineBuilder lineBuilder) : base(bounds)
    {
        SetBounds(bounds);
        List<RenderOptions3> floatingItems = new List<RenderOptions3>();
        List<RenderOptions3> inlineItems = new List<RenderOptions3>();
        if (items != null)
        {
            foreach (RenderOptions3 item in items)
            {
                RunKind2 kind = item.GetRunKind();
                if (kind == RunKind2.Inline)
                    inlineItems.Add(item);
                else if (kind == RunKind2.Floating)
                    floatingItems.Add(item);
            }

            floatingItems.Sort(CompareFloatingItems);
            inlineItems.Sort(CompareInlineItems);
            mFloatingItems = floatingItems;
            mInlineItems = inlineItems;
        }

        if (lineBuilder != null)
        {
            mLines = lineBuilder.BuildLines(floatingItems, inlineItems);
            // ToList makes a new list, so the sorting inside BuildSegments does not reorder
            // mLines.
            mLineSegments = BuildSegments(GetLines().ToList());
            // When the built lines contain items, both sets are replaced by HashSets of those
            // items. They lose the sorted order, and items placed on no line drop out.
            IEnumerable<RenderOptions3> lineItems = GetLines().SelectMany(GetLineItems);
            if (lineItems.Any())
            {
                mFloatingItems = new HashSet<RenderOptions3>(lineItems.Where(IsFloating));
                mInlineItems = new HashSet<RenderOptions3>(lineItems.Where(IsInline));
            }
        }
    }

    public override ElementKind GetDefaultKind()
    {
        return ElementKind.TextLines;
    }

    public IEnumerable<RenderOptions3> GetInlineItems()
    {
        return mInlineItems;
    }

    public IEnumerable<RenderOptions3> GetFloatingItems()
    {
        return mFloatingItems;
    }

    public IReadOnlyList<ValueRange> GetLineSegments()
    {
        return mLineSegments;
    }

    public IEnumerable<Item> GetLines()
    {
        return mLines;
    }

    /// <summary>
    /// Edges start at the first item's top. A top exceeding the last edge by more than 2 starts a
    /// new row, and the last item's bottom closes the list. Example: tops 10, 11 and 25 with a last
    /// bottom of 40 give edges 10, 25 and 40.
    /// </summary>
    private static List<float> GetRowEdges(List<Item> items)
    {
        List<float> edges = new List<float>();
        if (items.Count == 0)
            return edges;

        edges.Add(items[0].GetBounds().Y);
        foreach (Item item in items)
        {
            if (item.GetBounds().Y - edges.Last() > 2f)
                edges.Add(item.GetBounds().Y);
        }

        edges.Add(items.Last().GetBounds().Bottom);
        return edges;
    }

    private IReadOnlyList<ValueRange> BuildSegments(List<Item> items)
    {
        List<ValueRange> segments = new List<ValueRange>();
        if (items != null && ByteComparer.HasItems(items))
        {
            // Sorted before edges are taken, because GetRowEdges compares each top only with the
            // last edge.
            items.Sort(CompareLineTops);
            List<float> edges = GetRowEdges(items);
            if (edges.Count < 2)
                return segments;

            for (int i = 0; i < edges.Count - 1; i++)
                segments.Add(new ValueRange(edges[i], edges[i + 1]));

            // Re-sorted so that each segment receives its items in CompareLineOrder order.
            items.Sort(CompareLineOrder);
            foreach (Item item in items)
            {
                for (int i = 0; i < segments.Count; i++)
                {
                    RectangleF itemBounds = item.GetBounds();
                    float center = segments[i].GetCenter();
                    // An item joins every segment whose center lies strictly between its top and
                    // bottom, so a tall item can join several rows and a thin one none. Example:
                    // for a segment whose GetCenter is 17.5, an item from 10 to 24 joins it but
                    // one from 18 to 30 does not.
                    if (itemBounds.Top < center && center < itemBounds.Bottom)
                        segments[i].Add(item);
                }
            }
        }

        return segments;
    }
}
