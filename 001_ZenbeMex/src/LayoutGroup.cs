/*
 * Keeps a group of items, each placed at a rectangle, together with the union of those rectangles
 * as the group's bounds. The layout dictionary is shared with the caller, and each item finds its
 * layout by its dgmr() key. Scaling and finishing act on the layouts, while NormalizeOrigin and
 * AlignItems act on the item rectangles and pass their positions to the keys. PaintAll hands each
 * key and rectangle to a Painter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class LayoutGroup
{
    private readonly Dictionary<ItemKey, Layout2> layouts;
    private RectangleF bounds;
    private readonly List<LayoutItem> items = new List<LayoutItem>();

    public LayoutGroup(Dictionary<ItemKey, Layout2> layouts) { this.layouts = layouts; }

    public void AddItem(ItemKey key)
    {
        LayoutItem item = CreateItem(key);
        items.Add(item);
        // The first item sets the bounds directly; a union with the default empty rectangle would
        // wrongly stretch the bounds to reach the origin.
        bounds = items.Count == 1 ? item.dgms() : RectangleF.Union(this.bounds, item.dgms());
    }

    private LayoutItem CreateItem(ItemKey key)
    {
        LayoutItem item = new LayoutItem(key);
        // The position comes from the item's layout and the size from the key.
        item.dgmr(new RectangleF(GetLayout(item).avwp().Location, key.cpuy()));
        return item;
    }

    /// <summary>
    /// The Dictionary indexer throws KeyNotFoundException when an item's key has no layout.
    /// </summary>
    private Layout2 GetLayout(LayoutItem item) { return layouts[item.dgmr()]; }

    public bool FitsWithin(SizeF size) { return (MathUtil.efph(bounds.Width, size.Width) && MathUtil.efph(bounds.Height, size.Height)); }

    public void ScaleTo(SizeF size, bool keepAspectRatio)
    {
        // Factors only shrink: a width of 200 against a target of 100 gives 0.5, and against a
        // target of 300 gives 1.
        float scaleX = size.Width < bounds.Width ? size.Width / bounds.Width : 1;
        float scaleY = size.Height < bounds.Height ? size.Height / bounds.Height : 1;
        if (MathUtil.efpi(scaleX, 1f) && MathUtil.efpi(scaleY, 1f))
            return;

        if (keepAspectRatio)
        {
            // After this line scaleX already holds the minimum, so both factors end up equal; for
            // example, 0.5 and 0.8 both become 0.5.
            scaleX = Math.Min(scaleX, scaleY);
            scaleY = Math.Min(scaleX, scaleY);
        }

        Scale(scaleX, scaleY);
    }

    private void Scale(float scaleX, float scaleY)
    {
        foreach (LayoutItem item in items)
            GetLayout(item).avwn(scaleX, scaleY);
    }

    public void FinishAll()
    {
        foreach (LayoutItem item in items)
            GetLayout(item).avwr();
    }

    public void NormalizeOrigin()
    {
        // Moves every item by the negated top-left corner; bounds at (20, 30) shift items by (-20,
        // -30), and the bounds then start at (0, 0).
        SizeF offset = new SizeF(-bounds.Left, -bounds.Top);

        foreach (LayoutItem item in items)
            item.dgmr(new RectangleF(item.dgms().Location + offset, item.dgms().Size));

        bounds = new RectangleF(PointF.Empty, bounds.Size);
    }

    public void AlignItems()
    {
        foreach (LayoutItem item in items)
            item.dgmr().cpuj(item.dgms().Location);
    }

    public void PaintAll(Painter painter)
    {
        foreach (LayoutItem item in items)
            painter.anxq(item.dgmr(), item.dgms());
    }

    public RectangleF GetBounds() { return bounds; }
}
