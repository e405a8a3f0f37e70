/*
 * Rectangle helpers: one splits an area into tiles, the other finds what remains of a rectangle
 * after another is cut out. TileRectangles walks the area left to right and top to bottom,
 * clipping tiles at the right and bottom edges. SubtractRectangle classifies the overlap by how
 * many corners of each rectangle lie inside the other, then emits up to four strips through
 * RectangleCollector, which drops strips of zero width or height.
 */
using System;
using System.Collections.Generic;

internal sealed class RectangleUtils
{
    public RectangleUtils()
    {
    }

    /// <summary>
    /// A 10x7 area at (0,0) with 4x4 tiles gives (0,0,4,4), (4,0,4,4), (8,0,2,4), then (0,4,4,3),
    /// (4,4,4,3), (8,4,2,3); covered reaches 70 and the loop stops.
    /// </summary>
    public static List<IntRect> TileRectangles(IntRect area, IntRect tile)
    {
        int x, y, width, height, areaWidth, areaHeight, covered;
        List<IntRect> result = new List<IntRect>();
        covered = 0;
        areaWidth = area.GetWidth();
        areaHeight = area.GetHeight();
        bool rowDone;
        // The loop ends when the summed tile areas reach the area's cell count, so an empty area
        // returns no tiles.
        int total = areaWidth * areaHeight;
        x = 0;
        y = 0;
        while (covered < total)
        {
            width = Math.Min(area.GetWidth(), tile.GetWidth());
            height = Math.Min(area.GetHeight(), tile.GetHeight());
            if (x + width > areaWidth)
            {
                width = areaWidth - x;
            }
            if (y + height > areaHeight)
            {
                height = areaHeight - y;
            }
            result.Add(new IntRect(x + area.GetLeft(), y + area.GetTop(), width, height));
            rowDone = false;
            // Only at a row's end does x return to 0 and y move down by that row's height.
            if (x + width >= areaWidth)
            {
                width = areaWidth - x;
                x = 0;
                rowDone = true;
            }
            else
            {
                x += width;
            }
            if (rowDone)
            {
                if (y + height >= areaHeight)
                {
                    height = areaHeight - y;
                }
                y += height;
            }
            // Uses the clipped width and height, so the sum reaches the area's total exactly.
            covered += width * height;
        }
        return result;
    }

    public static List<IntRect> SubtractRectangle(IntRect source, IntRect cut)
    {
        RectangleCollector collector = new RectangleCollector();
        // The result is empty when either rectangle is empty, when they do not intersect, and when
        // cut contains source.
        if (source.IsEmpty || cut.IsEmpty || !source.IntersectsWith(cut) || cut.Contains(source))
        {
            return collector.GetRectangles();
        }

        PackedPoint[] cutCorners = GetCorners(cut);
        PackedPoint[] sourceCorners;
        int inside;
        int cornersInSource = 0;
        // Counts cut corners inside source: 4 means cut lies within source, 1 that it hangs over
        // one source corner, 2 that it crosses one side, 0 that it spans source in at least one
        // direction.
        foreach (PackedPoint corner in cutCorners)
        {
            if (source.ContainsPoint(corner))
            {
                cornersInSource++;
            }
        }

        switch (cornersInSource)
        {
            case 0:
                sourceCorners = GetCorners(source);
                inside = 0;
                // Grown by 1 on the right and bottom so that source corners up to one unit past
                // cut's right and bottom edges count as covered.
                IntRect grown = new IntRect(cut.Left, cut.Top, cut.GetWidth() + 1, cut.GetHeight() + 1);
                foreach (PackedPoint corner in sourceCorners)
                {
                    if (grown.ContainsPoint(corner))
                    {
                        inside++;
                    }
                }
                // No covered source corners means cut is a band across source; 2 means cut covers
                // one whole side; any other count throws.
                switch (inside)
                {
                    case 0:
                        // A cut starting right of source.Left is a vertical band, leaving left and
                        // right strips; otherwise it is horizontal, leaving top and bottom strips.
                        if (cut.Left > source.Left)
                        {
                            collector.AddIfNonEmpty(new IntRect(source.Left, source.Top, cut.Left - source.Left, source.GetHeight()));
                            collector.AddIfNonEmpty(new IntRect(cut.Right, source.Top, source.Right - cut.Right, source.GetHeight()));
                        }
                        else
                        {
                            collector.AddIfNonEmpty(new IntRect(source.Left, source.Top, source.GetWidth(), cut.Top - source.Top));
                            collector.AddIfNonEmpty(new IntRect(source.Left, cut.Bottom, source.GetWidth(), source.Bottom - cut.Bottom));
                        }
                        break;
                    case 2:
                        // Covered corners 0 and 1 mean the top side is cut away, keeping the
                        // bottom strip; 0 without 1 means the left side, keeping the right strip;
                        // 1 alone means the right side; otherwise the bottom side.
                        if (grown.ContainsPoint(sourceCorners[0]))
                        {
                            if (grown.ContainsPoint(sourceCorners[1]))
                            {
                                collector.AddIfNonEmpty(new IntRect(source.Left, cut.Bottom, source.GetWidth(), source.Bottom - cut.Bottom));
                            }
                            else
                            {
                                collector.AddIfNonEmpty(new IntRect(cut.Right, source.Top, source.Right - cut.Right, source.GetHeight()));
                            }
                        }
                        else if (grown.ContainsPoint(sourceCorners[1]))
                        {
                            collector.AddIfNonEmpty(new IntRect(source.Left, source.Top, cut.Left - source.Left, source.GetHeight()));
                        }
                        else
                        {
                            collector.AddIfNonEmpty(new IntRect(source.Left, source.Top, source.GetWidth(), cut.Top - source.Top));
                        }
                        break;
                    default:
                        throw new Exception(ResourceCache.Lookup(596796888));
                }
                break;
            case 1:
                // Source keeps a full-width strip on the open side plus a side strip beside cut.
                // Source (0,0,10,10) with cut (6,6,8,8) has only cut's top-left inside and leaves
                // (0,0,10,6) and (0,6,6,4).
                if (source.ContainsPoint(cutCorners[0]))
                {
                    collector.AddIfNonEmpty(new IntRect(source.Left, source.Top, source.GetWidth(), cut.Top - source.Top));
                    collector.AddIfNonEmpty(new IntRect(source.Left, cut.Top, cut.Left - source.Left, source.Bottom - cut.Top));
                }
                else if (source.ContainsPoint(cutCorners[1]))
                {
                    collector.AddIfNonEmpty(new IntRect(source.Left, source.Top, source.GetWidth(), cut.Top - source.Top));
                    collector.AddIfNonEmpty(new IntRect(cut.Right, cut.Top, source.Right - cut.Right, source.Bottom - cut.Top));
                }
                else if (source.ContainsPoint(cutCorners[2]))
                {
                    collector.AddIfNonEmpty(new IntRect(cut.Right, source.Top, source.Right - cut.Right, cut.Bottom - source.Top));
                    collector.AddIfNonEmpty(new IntRect(source.Left, cut.Bottom, source.GetWidth(), source.Bottom - cut.Bottom));
                }
                else
                {
                    collector.AddIfNonEmpty(new IntRect(source.Left, source.Top, cut.Left - source.Left, cut.Bottom - source.Top));
                    collector.AddIfNonEmpty(new IntRect(source.Left, cut.Bottom, source.GetWidth(), source.Bottom - cut.Bottom));
                }
                break;
            case 2:
                // Three strips frame the part of cut inside source: corners 0 and 1 inside mean
                // cut sticks out below, 0 and 3 to the right, 1 and 2 to the left, otherwise 2 and
                // 3 above.
                if (source.ContainsPoint(cutCorners[0]))
                {
                    if (source.ContainsPoint(cutCorners[1]))
                    {
                        collector.AddIfNonEmpty(new IntRect(source.Left, source.Top, source.GetWidth(), cut.Top - source.Top));
                        collector.AddIfNonEmpty(new IntRect(source.Left, cut.Top, cut.Left - source.Left, source.Bottom - cut.Top));
                        collector.AddIfNonEmpty(new IntRect(cut.Right, cut.Top, source.Right - cut.Right, source.Bottom - cut.Top));
                    }
                    else
                    {
                        collector.AddIfNonEmpty(new IntRect(source.Left, source.Top, source.GetWidth(), cut.Top - source.Top));
                        collector.AddIfNonEmpty(new IntRect(source.Left, cut.Top, cut.Left - source.Left, cut.GetHeight()));
                        collector.AddIfNonEmpty(new IntRect(source.Left, cut.Bottom, source.GetWidth(), source.Bottom - cut.Bottom));
                    }
                }
                else if (source.ContainsPoint(cutCorners[1]))
                {
                    collector.AddIfNonEmpty(new IntRect(source.Left, source.Top, source.GetWidth(), cut.Top - source.Top));
                    collector.AddIfNonEmpty(new IntRect(cut.Right, cut.Top, source.Right - cut.Right, cut.GetHeight()));
                    collector.AddIfNonEmpty(new IntRect(source.Left, cut.Bottom, source.GetWidth(), source.Bottom - cut.Bottom));
                }
                else
                {
                    collector.AddIfNonEmpty(new IntRect(source.Left, source.Top, cut.Left - source.Left, cut.Bottom - source.Top));
                    collector.AddIfNonEmpty(new IntRect(cut.Right, source.Top, source.Right - cut.Right, cut.Bottom - source.Top));
                    collector.AddIfNonEmpty(new IntRect(source.Left, cut.Bottom, source.GetWidth(), source.Bottom - cut.Bottom));
                }
                break;
            // Top and bottom strips span the full width, the side strips only cut's height: source
            // (0,0,10,10) minus cut (3,3,4,4) gives (0,0,10,3), (0,3,3,4), (7,3,3,4) and
            // (0,7,10,3), 84 cells in all.
            case 4:
                collector.AddIfNonEmpty(new IntRect(source.Left, source.Top, source.GetWidth(), cut.Top - source.Top));
                collector.AddIfNonEmpty(new IntRect(source.Left, cut.Top, cut.Left - source.Left, cut.GetHeight()));
                collector.AddIfNonEmpty(new IntRect(cut.Right, cut.Top, source.Right - cut.Right, cut.GetHeight()));
                collector.AddIfNonEmpty(new IntRect(source.Left, cut.Bottom, source.GetWidth(), source.Bottom - cut.Bottom));
                break;
            default:
                throw new Exception(ResourceCache.Lookup(596796888));
        }
        return collector.GetRectangles();
    }

    /// <summary>
    /// Corners in the order top-left, top-right, bottom-right, bottom-left, using Right and Bottom;
    /// the case analysis above relies on these indexes.
    /// </summary>
    private static PackedPoint[] GetCorners(IntRect rect)
    {
        return new PackedPoint[]
        {
            new PackedPoint(rect.Left, rect.Top),
            new PackedPoint(rect.Right, rect.Top),
            new PackedPoint(rect.Right, rect.Bottom),
            new PackedPoint(rect.Left, rect.Bottom)
        };
    }

    private sealed class RectangleCollector
    {
        private readonly List<IntRect> rectangles = new List<IntRect>();

        public RectangleCollector()
        {
        }

        public List<IntRect> GetRectangles()
        {
            return rectangles;
        }

        /// <summary>
        /// Strips of zero or negative size, as when cut shares an edge with source, are dropped.
        /// </summary>
        public void AddIfNonEmpty(IntRect rect)
        {
            if (rect.GetWidth() > 0 && rect.GetHeight() > 0)
            {
                rectangles.Add(rect);
            }
        }
    }
}
