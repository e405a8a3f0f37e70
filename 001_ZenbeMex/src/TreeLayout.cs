/*
 * Arranges layout boxes as a tree based on their Bottom level values. The constructor stores a
 * copy ordered level by level and gives each box its position as Margin. It then computes width,
 * parent, first and last child, and a shared digit width over the list it was given. Parents and
 * children are linked through Margin numbers stored in Border, so the ordering must run before the
 * layout pass.
 */
using System;
using System.Collections.Generic;

internal sealed class TreeLayout
{
    internal TreeLayout(List<LayoutBox> items, int width)
    {
        SetItems(OrderByLevels(items));
        CalculateLayout(items, width);
    }

    internal List<LayoutBox> Items()
    {
        return items;
    }

    private void SetItems(List<LayoutBox> value)
    {
        items = value;
    }

    internal bool HasItems()
    {
        return this.Items().Count > 0;
    }

    static private List<LayoutBox> OrderByLevels(List<LayoutBox> items)
    {
        List<LayoutBox> itemsByLayers = new List<LayoutBox>();
        int layer = 1;
        bool wasAdded;
        do
        {
            // Levels are scanned from 1 upward and stop at the first level with no box, so boxes
            // below level 1 or past a gap never enter the ordered list.
            wasAdded = false;
            foreach (LayoutBox item in items)
                if (item.Bottom() == layer)
                {
                    item.Margin(itemsByLayers.Count);
                    itemsByLayers.Add(item);
                    wasAdded = true;
                }
            ++layer;
        } while (wasAdded);

        return itemsByLayers;
    }

    static private void CalculateLayout(List<LayoutBox> items, int width)
    {
        for (int index = 0; index < items.Count; index++)
        {
            items[index].Padding(CalculateWidth(items, index, width));
            items[index].Border(FindParentIndex(items, index));
        }

        for (int index = 0; index < items.Count; index++)
        {
            LayoutBox item = items[index];

            // Children are matched by Border, which exists only after the first loop has run over
            // every item.
            item.Gap(FindFirstChild(items, index));
            item.Offset(FindLastChild(items, index));
        }

        // Spacing is the length of the text FormatHelper.FormatIntFixed gives for the highest
        // index, but never less than DigitCountLimit.
        int k = FormatHelper.FormatIntFixed(items.Count - 1).Length;
        k = Math.Max(DigitCountLimit, k);
        foreach (var item in items)
        {
            item.Spacing(k);
        }
    }

    static private int CalculateWidth(List<LayoutBox> items, int itemIndex, int width)
    {
        LayoutBox item = items[itemIndex];
        int z = width;

        for (int i = itemIndex + 1; i < items.Count; i++)
        {
            LayoutBox itemToCheck = items[i];
            // Width runs to the nearest later box that starts further right at the same or a
            // higher level. For width 80, Left 10 and such a box at Left 30 the result is 20, or
            // 70 if there is none.
            if (itemToCheck.Bottom() <= item.Bottom() && itemToCheck.Left() > item.Left())
                z = Math.Min(z, itemToCheck.Left());
        }

        return z - item.Left();
    }

    static private int FindParentIndex(List<LayoutBox> items, int itemIndex)
    {
        // The parent is the closest earlier box one level up, and a box at level 1 gets -1.
        int numberToSearch = items[itemIndex].Bottom() - 1;
        for (int i = itemIndex - 1; i >= 0; --i)
        {
            LayoutBox item = items[i];
            if (item.Bottom() == numberToSearch)
                return item.Margin();
        }

        return -1;
    }

    static private int FindFirstChild(List<LayoutBox> items, int itemIndex)
    {
        int next = items[itemIndex].Margin();
        for (int i = itemIndex + 1; i < items.Count; i++)
        {
            LayoutBox item = items[i];
            if (item.Border() == next)
                return item.Margin();
        }

        return -1;
    }

    static private int FindLastChild(List<LayoutBox> items, int itemIndex)
    {
        int next = items[itemIndex].Margin();
        // Scanning from the end finds the last child, while FindFirstChild scans forward; both
        // return -1 for a box with no children.
        for (int i = items.Count - 1; i > itemIndex; i--)
        {
            LayoutBox item = items[i];
            if (item.Border() == next)
                return item.Margin();
        }

        return -1;
    }

    private List<LayoutBox> items;

    private const int DigitCountLimit = 2;
}
