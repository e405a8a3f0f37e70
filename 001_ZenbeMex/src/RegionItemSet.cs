/*
 * Distributes layout items among rectangular regions. Regions and items are each sorted top to
 * bottom, then left to right, so a single forward-moving start index can scan regions for each
 * item. Every item goes to the region with the best vertical overlap, copies go into buckets for
 * the other regions it touches, and items matching no region join the general item list. Flagged
 * items grow the matching bounds of the last region they reach, and later items are tested against
 * those grown bounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal class RegionItemSet : AbstractShapeSet
{
    internal RegionItemSet(IEnumerable<Item2> items, IEnumerable<RectangleF> regions)
    {
        this.buckets = new Dictionary<RectangleF, List<Item2>>();
        this.Populate(items, regions);
    }

    protected Dictionary<RectangleF, List<Item2>> GetBuckets()
    {
        return this.buckets;
    }

    public override IReadOnlyCollection<Item2> Query(RectangleF area)
    {
        return this.QueryBuckets(this.GetBuckets(), area);
    }

    protected override void Populate(IEnumerable<Item2> items, IEnumerable<RectangleF> regions)
    {
        List<RectangleF> regionList = regions.ToList<RectangleF>();
        regionList.Sort(delegate(RectangleF first, RectangleF second)
        {
            if (first.Y != second.Y)
            {
                return first.Y.CompareTo(second.Y);
            }
            return first.X.CompareTo(second.X);
        });
        // Each distinct region first maps to its own rectangle; spanning items enlarge these
        // matching bounds later, while regionList keeps the original rectangles.
        this.regionBounds = regionList.Distinct<RectangleF>().ToDictionary((RectangleF region) => region, (RectangleF region) => region);
        List<Item2> itemList = items.ToList<Item2>();
        itemList.Sort(delegate(Item2 first, Item2 second)
        {
            RectangleF firstBounds = first.GetBounds();
            RectangleF secondBounds = second.GetBounds();
            if (firstBounds.Y != secondBounds.Y)
            {
                return firstBounds.Y.CompareTo(secondBounds.Y);
            }
            return firstBounds.X.CompareTo(secondBounds.X);
        });
        if (itemList.Count == 0)
        {
            return;
        }
        // Without regions every item goes straight to the general list.
        if (regionList.Count == 0)
        {
            this.ItemList().AddRange(itemList);
            return;
        }
        int start = 0;
        foreach (Item2 item in itemList)
        {
            // Finds the first region from start that the item overlaps, using the possibly
            // enlarged bounds, or that Geometry.IsAbove reports the item to be above; -1 means no
            // such region.
            int last = regionList.FindIndex(start, delegate(RectangleF region)
            {
                if (!Geometry.Overlaps(item.GetBounds(), this.regionBounds[region]))
                {
                    return Geometry.IsAbove(item.GetBounds(), region);
                }
                return true;
            });
            if (last == -1)
            {
                this.ItemList().Add(item);
            }
            else
            {
                // Later items sort lower, so the scan never revisits regions before this one.
                start = last;
                if (last < regionList.Count - 1 && Geometry.Overlaps(item.GetBounds(), this.regionBounds[regionList[last + 1]]))
                {
                    item.SetLayoutFlag(LayoutFlag.Spanning);
                    // When the next region is overlapped too, the range extends to the last region
                    // in the whole list that the item is not above.
                    last = regionList.FindLastIndex((RectangleF region) => !Geometry.IsAbove(item.GetBounds(), region));
                }
                float bestOverlap = int.MinValue;
                int bestIndex = start;
                for (int i = start; i <= last; i++)
                {
                    RectangleF rectangleF = regionList[i];
                    float regionBottom = rectangleF.Bottom;
                    rectangleF = item.GetBounds();
                    float bottom = Math.Min(regionBottom, rectangleF.Bottom);
                    rectangleF = regionList[i];
                    float regionTop = rectangleF.Top;
                    rectangleF = item.GetBounds();
                    float overlap = bottom - Math.Max(regionTop, rectangleF.Top);
                    // A region wins if its overlap equals or beats the best so far, or exceeds
                    // half the smaller of the two heights, so ties go to the later region.
                    // Example: a region spanning 0–10 and an item spanning 4–20 overlap by 6,
                    // which is more than half of 10.
                    if (!(overlap >= bestOverlap))
                    {
                        rectangleF = regionList[i];
                        float height = rectangleF.Height;
                        rectangleF = item.GetBounds();
                        if (!(overlap > Math.Min(height, rectangleF.Height) * 0.5f))
                        {
                            continue;
                        }
                    }
                    bestOverlap = overlap;
                    bestIndex = i;
                }
                // Every other region in the range also records the item in its bucket.
                for (int j = start; j <= last; j++)
                {
                    if (j != bestIndex)
                    {
                        AddToBucket(this.GetBuckets(), regionList[j], item);
                    }
                }
                this.AddItem(regionList[bestIndex], item);
                // When item.HasLayoutFlag() is true, the last region's matching bounds grow to
                // include the item.
                if (item.HasLayoutFlag())
                {
                    this.regionBounds[regionList[last]] = RectangleF.Union(this.regionBounds[regionList[last]], item.GetBounds());
                }
            }
        }
    }

    private readonly Dictionary<RectangleF, List<Item2>> buckets;

    private Dictionary<RectangleF, RectangleF> regionBounds;
}
