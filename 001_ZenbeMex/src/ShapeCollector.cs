/*
 * For each group on a page layout, gathers that group's paragraphs and stores them back on the
 * group as its extra layout items. A group's items are flattened into layout elements, narrowed to
 * Paragraph2 instances that the group's ItemHolder accepts as body items, and ordered by a float
 * key. Each result is then mapped to an ILayoutItem through the same holder. ItemHolder carries
 * the current group into the filter and mapping delegates. DelegateCache keeps the flattening and
 * ordering delegates in static fields, so they are built once and reused for every group and every
 * call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed partial class ShapeCollector : IConsumer<IPageLayout>
{
    public ShapeCollector()
    {
    }

    public void Apply(IPageLayout layout)
    {
        foreach (GroupDescriptor group in layout.GetGroups())
        {
            // A new holder for each group, so the filter and mapping delegates bound to it see
            // only this group.
            ItemHolder holder = new ItemHolder();
            holder.CurrentItem = group;

            // The select and order delegates are created on first use and reused afterwards; the
            // cast throws if GetItems does not yield ParagraphBoundsGroup items.
            IEnumerable<Paragraph2> paragraphs = ((IEnumerable<ParagraphBoundsGroup>)holder.CurrentItem.GetItems())
                .SelectMany(DelegateCache.selectCache ?? (DelegateCache.selectCache = new Func<ParagraphBoundsGroup, IEnumerable<LayoutElement2>>(DelegateCache.Instance.Project)))
                .OfType<Paragraph2>()
                .Where(new Func<Paragraph2, bool>(holder.IsBodyItem))
                .OrderBy(DelegateCache.orderCache ?? (DelegateCache.orderCache = new Func<Paragraph2, float>(DelegateCache.Instance.Project)));

            // The query is lazy, so ToArray runs the whole chain here and hands the group a fixed
            // snapshot rather than a live sequence.
            holder.CurrentItem.SetExtras((ICollection<ILayoutItem>)paragraphs
                .Select(new Func<Paragraph2, ILayoutItem>(holder.ToLayoutItem))
                .ToArray());
        }
    }

    /// <summary>
    /// The limit is a quarter of the owner's height: with height 800 it is 200, so a paragraph at
    /// top 150 and 40 high passes, while one at top 150 and 250 high does not.
    /// </summary>
    private static bool IsInTopQuarter(Paragraph2 paragraph, GroupDescriptor group)
    {
        float limit = 0.25f * group.GetOwner().GetHeight();
        RectangleF bounds = paragraph.EffectiveBounds();
        return bounds.Top < limit && bounds.Height < limit;
    }

    /// <summary>
    /// With owner height 800, the paragraph must start strictly below 600 and be under 200 high;
    /// top 620 and height 50 passes, while top 600 fails the strict test.
    /// </summary>
    private static bool IsInBottomQuarter(Paragraph2 paragraph, GroupDescriptor group)
    {
        float sizeLimit = 0.25f * group.GetOwner().GetHeight();
        float topLimit = 0.75f * group.GetOwner().GetHeight();
        RectangleF bounds = paragraph.EffectiveBounds();
        return bounds.Top > topLimit && bounds.Height < sizeLimit;
    }

    private sealed partial class DelegateCache
    {
        public static Func<ParagraphBoundsGroup, IEnumerable<LayoutElement2>> selectCache;

        public static Func<Paragraph2, float> orderCache;

        public static readonly DelegateCache Instance = new DelegateCache();

        public DelegateCache()
        {
        }
    }

    private sealed partial class ItemHolder
    {
        public GroupDescriptor CurrentItem;

        public ItemHolder()
        {
        }
    }
}
