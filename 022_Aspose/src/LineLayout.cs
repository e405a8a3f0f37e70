/*
 * Holds the items of one text line and derives that line's metrics. The margin and alignment
 * getters read the first item's style, with defaults for an empty list. Arrange scans the items
 * twice to compute layout bounds, text bounds and the indent, leading, spacing and line height
 * values. Until Arrange runs, those fields hold their zero defaults, so IsEmpty returns true. The
 * split methods regroup items into runs of blank and non-blank items, into single items, or into
 * two lines at an index.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.Text;
using Aspose.PSD.Exceptions;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
internal sealed class LineLayout
{
    private List<LayoutItem> items;

    /// <summary>
    /// When SplitAt splits a line, the head keeps this flag and the tail always gets false.
    /// </summary>
    private bool wrapped;

    private float indent;

    private LeadingType leading;

    private float spacing;

    private float lineHeight;

    private RectangleF layoutBounds;

    private RectangleF textBounds;
    public LineLayout(LayoutItem item, bool wrapped) : this(new LayoutItem[] { item }, wrapped)
    {
    }

    public LineLayout(LayoutItem[] items, bool wrapped)
    {
        // Copying into a new list keeps the line from sharing the caller's array.
        SetItems(new List<LayoutItem>());
        GetItems().AddRange(items);
        SetWrapped(wrapped);
    }

    public List<LayoutItem> GetItems()
    {
        return items;
    }

    private void SetItems(List<LayoutItem> value)
    {
        items = value;
    }

    /// <summary>
    /// The first item's style stands for the whole line's paragraph style.
    /// </summary>
    public StringAlignment GetAlignment()
    {
        if (GetItems() != null && GetItems().Count > 0)
        {
            return GetItems()[0].Style.Alignment;
        }

        return StringAlignment.Near;
    }

    public float GetMarginTop()
    {
        if (GetItems() != null && GetItems().Count > 0)
        {
            return GetItems()[0].Style.MarginTop;
        }

        return 0;
    }

    public float GetMarginRight()
    {
        if (GetItems() != null && GetItems().Count > 0)
        {
            return GetItems()[0].Style.MarginRight;
        }

        return 0;
    }

    public float GetMarginBottom()
    {
        if (GetItems() != null && GetItems().Count > 0)
        {
            return GetItems()[0].Style.MarginBottom;
        }

        return 0;
    }

    public float GetMarginLeft()
    {
        if (GetItems() != null && GetItems().Count > 0)
        {
            return GetItems()[0].Style.MarginLeft;
        }

        return 0;
    }

    public float GetMarginOffset()
    {
        if (GetItems() != null && GetItems().Count > 0)
        {
            return GetItems()[0].Style.MarginOffset;
        }

        return 0;
    }

    /// <summary>
    /// A line with zero text width or zero text height counts as empty.
    /// </summary>
    public bool IsEmpty()
    {
        return GetTextBounds().Width == 0 || GetTextBounds().Height == 0;
    }

    public bool IsWrapped()
    {
        return wrapped;
    }

    public void SetWrapped(bool value)
    {
        wrapped = value;
    }

    public float GetIndent()
    {
        return indent;
    }

    private void SetIndent(float value)
    {
        indent = value;
    }

    public LeadingType GetLeading()
    {
        return leading;
    }

    private void SetLeading(LeadingType value)
    {
        leading = value;
    }

    public float GetSpacing()
    {
        return spacing;
    }

    private void SetSpacing(float value)
    {
        spacing = value;
    }

    public float GetLineHeight()
    {
        return lineHeight;
    }

    private void SetLineHeight(float value)
    {
        lineHeight = value;
    }

    public RectangleF GetLayoutBounds()
    {
        return layoutBounds;
    }

    public void SetLayoutBounds(RectangleF value)
    {
        layoutBounds = value;
    }

    public RectangleF GetTextBounds()
    {
        return textBounds;
    }

    public void SetTextBounds(RectangleF value)
    {
        textBounds = value;
    }

    /// <summary>
    /// The first pass sums widths and collects maxima, and the second finds the visible extent
    /// after aligning baselines. Items [blank 5, A with Right 10, blank 3] give width 15 and a
    /// leading blank of 5. The trailing blank is never added because only a later visible item
    /// flushes pendingBlank.
    /// </summary>
    public void Arrange()
    {
        float width = 0;
        float top;
        float left;
        float pendingBlank = 0;
        float maxFontHeight = 0;
        float leadingBlank = 0;
        float maxShift = 0;
        float maxHeight = 0;
        float bottom;
        float maxLeading = 0;
        LeadingType leadingType = LeadingType.BottomToBottom;
        LayoutItem? lastItem = null;
        for (int i = 0; i < GetItems().Count; i++)
        {
            LayoutItem item = GetItems()[i];
            if (item.IsBlank)
            {
                pendingBlank += item.LayoutBounds.Right;
            }
            else
            {
                // Width adds each visible item's layout Right (X plus width), not only its width.
                width += item.LayoutBounds.Right;
                // True only for the first visible item when it is not at index 0, so leadingBlank
                // records the blank run before it.
                bool firstAfterBlanks = i > 0 && !lastItem.HasValue;
                leadingBlank = firstAfterBlanks ? pendingBlank : leadingBlank;
                width += pendingBlank;
                pendingBlank = 0;
                lastItem = item;
            }

            // These maxima include blank items as well as visible ones.
            maxFontHeight = maxFontHeight > item.FontHeight ? maxFontHeight : item.FontHeight;
            maxShift = maxShift > item.Style.BaselineShift ? maxShift : item.Style.BaselineShift;
            maxHeight = maxHeight > item.Size.Height ? maxHeight : item.Size.Height;
            // The leading type comes from the item with the strictly largest leading; ties keep
            // the earlier one, and if no leading is above 0 it stays BottomToBottom.
            if (item.Style.Leading > maxLeading)
            {
                maxLeading = item.Style.Leading;
                leadingType = item.Style.LeadingType;
            }
        }

        left = float.MaxValue;
        top = float.MaxValue;
        bottom = float.MinValue;
        for (int i = 0; i < GetItems().Count; i++)
        {
            LayoutItem item = GetItems()[i];
            if (!item.IsBlank)
            {
                RectangleF itemBounds = item.Bounds;
                // Moves each item down by how much shorter its font is than the tallest, less its
                // baseline shift; e.g. max font height 20, item 12 and shift 2 move Y by 6.
                itemBounds.Y += maxFontHeight - item.FontHeight + -item.Style.BaselineShift;
                left = itemBounds.X < left ? itemBounds.X : left;
                top = itemBounds.Y < top ? itemBounds.Y : top;
                bottom = itemBounds.Bottom > bottom ? itemBounds.Bottom : bottom;
            }
        }

        // With no non-blank item, the sentinels are reset to 0.
        left = left >= float.MaxValue ? 0 : left;
        top = top >= float.MaxValue ? 0 : top;
        bottom = bottom <= float.MinValue ? 0 : bottom;
        // Width is made relative to the leftmost visible edge, and the last visible item's
        // trailing width is removed.
        width -= left;
        width -= lastItem.HasValue ? lastItem.Value.Style.TrailingWidth : 0;
        // When the last item draws past its layout width, its X offset is added back.
        if (lastItem.HasValue && lastItem.Value.Bounds.Right > lastItem.Value.LayoutBounds.Width)
        {
            width += lastItem.Value.Bounds.X;
        }

        // Overflow of the last item's drawn width beyond its layout width is added, e.g. 14 drawn
        // against 10 laid out adds 4.
        if (lastItem.HasValue && lastItem.Value.Bounds.Width > lastItem.Value.LayoutBounds.Width)
        {
            width += lastItem.Value.Bounds.Width - lastItem.Value.LayoutBounds.Width;
        }

        float height = bottom - top;
        // Arrange needs at least one item, because an empty list throws at this index.
        float textLeft = GetItems()[0].Bounds.X;
        float layoutLeft = GetItems()[0].LayoutBounds.X;
        SetLayoutBounds(new RectangleF(layoutLeft, top, width + left - layoutLeft, maxHeight - top));
        // Text bounds start after the leading blank run and are narrowed by it.
        SetTextBounds(new RectangleF(textLeft + leadingBlank, top, width - leadingBlank, height));
        // Indent gets the largest leading, spacing gets the largest font height, and line height
        // gets the largest baseline shift.
        SetIndent(maxLeading);
        SetLeading(leadingType);
        SetSpacing(maxFontHeight);
        SetLineHeight(maxShift);
    }

    /// <summary>
    /// Groups consecutive items with the same IsBlank value; e.g. [A, B, blank, C] gives [A, B],
    /// [blank], [C]. The run count check prevents an empty first group even though blank starts as
    /// true.
    /// </summary>
    public LayoutMetrics[] SplitByDirection()
    {
        LayoutItem[] all = GetItems().ToArray();
        List<LayoutMetrics> result = new List<LayoutMetrics>();
        List<LayoutItem> run = new List<LayoutItem>();
        bool blank = true;
        for (int i = 0; i < all.Length; i++)
        {
            LayoutItem item = all[i];
            if (item.IsBlank != blank && run.Count != 0)
            {
                result.Add(new LayoutMetrics(run.ToArray()));
                run.Clear();
            }

            run.Add(item);
            blank = item.IsBlank;
        }

        if (run.Count != 0)
        {
            result.Add(new LayoutMetrics(run.ToArray()));
            run.Clear();
        }

        return result.ToArray();
    }

    public LayoutMetrics[] SplitIntoSingles()
    {
        LayoutItem[] all = GetItems().ToArray();
        List<LayoutMetrics> result = new List<LayoutMetrics>();
        for (int i = 0; i < all.Length; i++)
        {
            result.Add(new LayoutMetrics(new LayoutItem[] { all[i] }));
        }

        return result.ToArray();
    }

    /// <summary>
    /// The index must be between 0 and Count; e.g. index 2 of 5 items gives lines of 2 and 3 items.
    /// </summary>
    public LineLayout[] SplitAt(int index)
    {
        LayoutItem[] all = GetItems().ToArray();
        LayoutItem[] head = new LayoutItem[index];
        LayoutItem[] tail = new LayoutItem[all.Length - index];
        System.Array.Copy(all, head, head.Length);
        System.Array.Copy(all, index, tail, 0, tail.Length);
        return new LineLayout[] { new LineLayout(head, IsWrapped()), new LineLayout(tail, false) };
    }
}
