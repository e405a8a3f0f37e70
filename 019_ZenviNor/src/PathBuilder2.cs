/*
 * Turns relative steps into BoundingBox10 items, each scaled and then passed through
 * PointsToTwipsRounded, while keeping a running absolute position. SetPosition resets that
 * position. Runs of filled items collapse: a filled item that follows a filled last item is
 * dropped. The indexer returns null for an index out of range.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class PathBuilder2 : IEnumerable<BoundingBox10>
{
    private int currentX;
    private int currentY;

    private readonly List<BoundingBox10> items;
    private readonly float scale;

    public PathBuilder2(float scale)
    {
        this.items = new List<BoundingBox10>();
        this.scale = scale;
    }

    [IndexerName("Items")]
    public BoundingBox10 this[int index] =>
        index < 0 || index >= this.items.Count ? null : this.items[index];

    public void AddPoint(int dx, int dy, bool firstFlag, bool secondFlag)
    {
        // For example, scale 0.5 and dx 10 pass 5 points to the conversion.
        int scaledX = UnitConversion.PointsToTwipsRounded((dx * this.scale));
        int scaledY = UnitConversion.PointsToTwipsRounded((dy * this.scale));
        // The position advances even when the item built below is then dropped.
        this.currentX += scaledX;
        this.currentY += scaledY;
        BoundingBox10 item;
        item = new BoundingBox10(scaledX, scaledY, this.currentX, this.currentY, firstFlag, secondFlag);
        if (this.GetLastItem() != null)
        {
            if (this.GetLastItem().GetIsFilled() && item.GetIsFilled())
            {
                return;
            }
        }

        this.items.Add(item);
    }

    public int GetCount()
    {
        return this.items.Count;
    }

    private BoundingBox10 GetLastItem()
    {
        // On an empty list the index is -1 and the indexer yields null, so the first item is
        // always added.
        return this[this.items.Count - 1];
    }

    public void SetPosition(int x, int y)
    {
        this.currentX = x;
        this.currentY = y;
    }

    public IEnumerator<BoundingBox10> GetEnumerator()
    {
        return this.items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
