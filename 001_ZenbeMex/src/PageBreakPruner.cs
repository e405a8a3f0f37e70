/*
 * Drops layout items whose vertical gap to a neighbouring paragraph has been recorded at least
 * MinStackCount times. Apply resets the per-key histograms and takes the groups from the context,
 * then prunes each entry's item list in place. For each item it finds the matching group and page,
 * and measures a gap downwards or upwards depending on which half of the page the item's paragraph
 * starts in. The gap is recorded in a histogram shared by all items with the same key. Histograms
 * last for the whole Apply call, so later items see counts built up by earlier ones.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed partial class PageBreakPruner : IConsumer<ParseContext>
{
    #region Method: Removes items whose gap near a page edge was recorded often enough

    public void Apply(ParseContext context)
    {
        // Histograms are rebuilt on every call, so counts never carry over from a previous
        // context.
        mHistograms = new ConcurrentDictionary<int, GapHistogram>();
        mGroups = context.GetContext().GetGroups();

        foreach (ItemCollection3 collection in context.GetEntries())
            PruneItems(collection);
    }

    #endregion

    #region Process items

    private void PruneItems(ItemCollection3 collection)
    {
        // The loop that follows walks from the end, so RemoveAt can drop an item without shifting
        // the ones still to be checked.
        List<ILayoutItem> items = collection.Items();

        // Remove the item from the list if its gap was seen often enough.
        for (int i = items.Count - 1; i >= 0; i--)
            if (ShouldRemove(items[i]))
                items.RemoveAt(i);
    }

    private bool ShouldRemove(ILayoutItem item)
    {
        FirstRowFinder finder = new FirstRowFinder();
        finder.Row = item;
        // Single throws unless exactly one group matches the row; that group's owner is the page
        // used for measuring.
        GroupDescriptor group = mGroups.Single(finder.Matches);

        float? gap = MeasureGap(finder.Row, group.GetOwner());

        // An item with no neighbouring paragraph in the measured direction is always kept and
        // never recorded.
        if (!gap.HasValue)
            return false;

        // The histogram for the row's key is created on first use; the item is removed once the
        // value RecordGap returns is at least MinStackCount.
        return mHistograms.GetOrAdd(finder.Row.GetKey(), CreateHistogram)
            .RecordGap(finder.Row.GetParagraph(), gap.Value, group.GetOwner()) >= MinStackCount;
    }

    /// <summary>
    /// Items in the upper half of a page are measured downwards, all others upwards.
    /// </summary>
    private float? MeasureGap(ILayoutItem item, PageLayout2 page)
    {
        // A paragraph whose top is at or below half the page height is measured upwards; e.g. on
        // an 800-high page a top of 500 uses MeasureGapAbove and a top of 120 uses
        // MeasureGapBelow.
        if (!(item.GetParagraph().GetBounds().Top < page.GetHeight() / 2f))
            return MeasureGapAbove(item);

        return MeasureGapBelow(item);
    }

    /// <summary>
    /// Returns the gap between the item and the nearest paragraph below it, or null when there is none.
    /// </summary>
    private float? MeasureGapBelow(ILayoutItem item)
    {
        BottomFinder finder = new BottomFinder();
        finder.Row = item;
        float gap;
        RectangleF rect = finder.Row.GetParagraph().GetRectangle();
        float bottom = rect.Bottom;

        // Groups and their paragraph children are scanned in stored order and the first positive
        // gap wins; zero or negative gaps, from overlapping or higher paragraphs, are skipped.
        foreach (ParagraphBoundsGroup boundsGroup in mGroups.Single(finder.Matches).GetItems())
        {
            foreach (Paragraph2 paragraph in boundsGroup.GetChildren().OfType<Paragraph2>())
            {
                rect = paragraph.GetRectangle();
                gap = rect.Top - bottom;

                if (gap > 0f)
                    return gap;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the gap between the item and the nearest paragraph above it, or null when there is none.
    /// </summary>
    private float? MeasureGapAbove(ILayoutItem item)
    {
        TopFinder finder = new TopFinder();
        finder.Row = item;
        GroupDescriptor group;
        float gap;
        RectangleF rect = finder.Row.GetParagraph().GetRectangle();
        float top = rect.Top;
        group = mGroups.Single(finder.Matches);

        // Groups and their paragraphs are scanned from the end, so the first positive distance
        // from the item's top down to a paragraph's bottom is returned.
        for (int i = group.GetItems().Count - 1; i >= 0; i--)
        {
            foreach (Paragraph2 paragraph in group.GetItems()[i].GetChildren().OfType<Paragraph2>().Reverse())
            {
                rect = paragraph.GetRectangle();
                gap = top - rect.Bottom;

                if (gap > 0f)
                    return gap;
            }
        }

        return null;
    }

    private GapHistogram CreateHistogram(int key)
    {
        CounterFinder finder = new CounterFinder();
        finder.Key = key;
        // GetOrAdd factory: binds the new histogram to the single group matching the key.
        return new GapHistogram(mGroups.Single(finder.Matches));
    }

    #endregion

    #region Internals

    private sealed partial class FirstRowFinder
    {
        /// <summary>
        /// Set before Matches is passed to Single.
        /// </summary>
        public ILayoutItem Row;
    }

    private sealed partial class TopFinder
    {
        public ILayoutItem Row;
    }

    private sealed partial class CounterFinder
    {
        public int Key;
    }

    private sealed partial class BottomFinder
    {
        public ILayoutItem Row;
    }

    private ConcurrentDictionary<int, GapHistogram> mHistograms;
    private ICollection<GroupDescriptor> mGroups;

    /// <summary>
    /// Threshold compared with RecordGap's result; an item goes at five or more.
    /// </summary>
    private const uint MinStackCount = 5;

    #endregion
}
