/*
 * Computes the axis-aligned box around snap points, from one collection or from several merged
 * into a fresh collection. It returns null when there are no points, and otherwise a Margins3
 * built from the minimum corner plus width and height.
 */
using System.Collections.Generic;

internal sealed class BoundsCalculator6
{
    public static Margins3? UnionBounds(List<ItemCollection3> collections)
    {
        ItemCollection3 combined = new ItemCollection3();
        foreach (ItemCollection3 item in collections)
        {
            combined.GetItems().AddRange(item.GetItems());
        }

        return ComputeBounds(combined);
    }

    public static Margins3? ComputeBounds(ItemCollection3 collection)
    {
        // An empty collection has no first point to seed the extremes, so null is returned;
        // UnionBounds with an empty list or only empty collections ends here too.
        if (collection.ItemCount() == 0)
        {
            return null;
        }

        // The first point seeds all four extremes and the loop starts at index 1; e.g. points
        // (1,5) and (4,2) give minX 1, maxX 4, minY 2, maxY 5, and the result is Margins3(1, 2, 3,
        // 3).
        double minX = collection.GetItems()[0].GetX();
        double maxX = collection.GetItems()[0].GetX();
        double minY = collection.GetItems()[0].GetY();
        double maxY = collection.GetItems()[0].GetY();
        for (int i = 1; i < collection.ItemCount(); i++)
        {
            SnapPoint point = collection.GetItems()[i];
            if (point.GetX() < minX)
            {
                minX = point.GetX();
            }

            if (point.GetX() > maxX)
            {
                maxX = point.GetX();
            }

            if (point.GetY() < minY)
            {
                minY = point.GetY();
            }

            if (point.GetY() > maxY)
            {
                maxY = point.GetY();
            }
        }

        return new Margins3(minX, minY, maxX - minX, maxY - minY);
    }
}
