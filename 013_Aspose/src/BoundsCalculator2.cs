/*
 * Finds the axis-aligned box around a set of items, using lso() as the x value and v() as the y
 * value, and returns it as a corner plus width and height; an empty set yields null. For items at
 * (1, 5) and (4, 2), the result is Insets(1, 2, 3, 3).
 */
using System;
using System.Collections.Generic;

internal sealed class BoundsCalculator2
{
    public static Insets? ComputeBoundsOfGroups(List<ItemList2> groups)
    {
        // Items from every group are merged into one list first, so no groups, or only empty ones,
        // gives null.
        ItemList2 combined = new ItemList2();
        foreach (ItemList2 group in groups)
        {
            combined.Items().AddRange(group.Items());
        }
        return ComputeBounds(combined);
    }

    public static Insets? ComputeBounds(ItemList2 list)
    {
        if (list.Count() == 0)
        {
            return default(Insets?);
        }
        double minX = list.Items()[0].lso();
        double maxX = list.Items()[0].lso();
        double minY = list.Items()[0].v();
        double maxY = list.Items()[0].v();
        for (int i = 1; i < list.Count(); i++)
        {
            Item item = list.Items()[i];
            if (item.lso() < minX)
            {
                minX = item.lso();
            }
            if (item.lso() > maxX)
            {
                maxX = item.lso();
            }
            if (item.v() < minY)
            {
                minY = item.v();
            }
            if (item.v() > maxY)
            {
                maxY = item.v();
            }
        }
        return new Insets(minX, minY, maxX - minX, maxY - minY);
    }
}
