/*
 * Spatial index of positioned shapes that pairs each shape with a bounding rectangle taken from
 * the container's runs. The base constructor receives the shapes and a selector, cached in a
 * static field, that maps each FieldRun to its bounds. Populate keeps the shape sequence, looks up
 * each shape's rectangle and inserts the shape under it. A shape whose rectangle is empty is
 * recorded as unplaced. QueryIntersecting gathers candidates for a rectangle and returns the
 * stored shapes that QueryState accepts, in their original order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed partial class ShapeLayoutIndex : RectangleIndex
{
    private IEnumerable<PositionedShape> items;

    internal ShapeLayoutIndex(IEnumerable<PositionedShape> shapes, ComplexContainer container)
        : base(shapes, container.GetRuns().Select(RectangleSelectorCache.selector ?? (RectangleSelectorCache.selector = new Func<FieldRun, RectangleF>(RectangleSelectorCache.Instance.SelectBounds))))
    {
    }

    public override IReadOnlyCollection<PositionedShape> QueryIntersecting(RectangleF bounds)
    {
        QueryState state = new QueryState();
        state.bounds = bounds;
        state.matches = FindCandidates(state.bounds);
        // Filtering runs over items, not over the candidates, so the result follows the order of
        // the original shape sequence.
        return items.Where(state.IsMatch).ToList();
    }

    protected override void Populate(IEnumerable<PositionedShape> shapes, IEnumerable<RectangleF> bounds)
    {
        List<RectangleF> boundsList = bounds.ToList();
        // items holds the sequence as given; it is not copied, and QueryIntersecting enumerates it
        // again.
        items = shapes;
        foreach (PositionedShape current in items)
        {
            ItemState state = new ItemState();
            state.item = current;
            // Find returns RectangleF.Empty when no bounds match, so an unmatched shape and a
            // shape matched to an empty rectangle both end up unplaced.
            RectangleF found = boundsList.Find(state.MatchesItem);
            if (found == RectangleF.Empty)
            {
                GetUnplacedItems().Add(state.item);
            }
            else
            {
                Insert(found, state.item);
            }
        }
    }

    [Serializable]
    private sealed partial class RectangleSelectorCache
    {
        /// <summary>
        /// The constructor assigns this on first use and reuses it afterward.
        /// </summary>
        public static Func<FieldRun, RectangleF> selector;
        public static readonly RectangleSelectorCache Instance = new RectangleSelectorCache();
    }

    private sealed partial class ItemState
    {
        public PositionedShape item;
    }

    private sealed partial class QueryState
    {
        public RectangleF bounds;
        public IReadOnlyCollection<PositionedShape> matches;
    }
}
