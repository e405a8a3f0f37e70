/// <summary>
/// Splits rectangles into smaller axis-aligned pieces in two ways. SplitIntoTiles covers an area
/// row by row with tiles clipped at the right and bottom edges. SubtractRectangle returns the
/// pieces of a source rectangle left after removing a cut rectangle. It classifies the overlap by
/// how many corners of one rectangle lie in the other, then emits up to four strips.
/// RectangleCollector drops any strip of zero or negative size, so degenerate cases need no special
/// handling.
/// </summary>
internal sealed class RectangleSplitter
{
    /// <summary>
    /// Tiles are placed left to right, top to bottom, offset by area.X and area.Y. For example, a
    /// 10x5 area with 4x3 tiles gives (0,0,4,3), (4,0,4,3), (8,0,2,3), then (0,3,4,2), (4,3,4,2),
    /// (8,3,2,2).
    /// </summary>
    public static System.Collections.Generic.List<ZenviNor.Rectangle> SplitIntoTiles(ZenviNor.Rectangle area, ZenviNor.Rectangle tile)
    {
        int x;
        int y;
        int tileWidth;
        int tileHeight;
        int width;
        int height;
        int covered;
        System.Collections.Generic.List<ZenviNor.Rectangle> result = new System.Collections.Generic.List<ZenviNor.Rectangle>();
        covered = 0;
        width = area.Width;
        height = area.Height;
        bool rowDone;
        // The loop stops once the summed tile areas reach this count. In the 10x5 example:
        // 12+12+6+8+8+4 = 50. An empty area gives an empty list.
        int total = width * height;
        x = 0;
        y = 0;
        while (covered < total)
        {
            // The tile is capped at the area size, then clipped below so that it never extends
            // past the right or bottom edge.
            tileWidth = System.Math.Min(area.Width, tile.Width);
            tileHeight = System.Math.Min(area.Height, tile.Height);
            if (x + tileWidth > width)
            {
                tileWidth = width - x;
            }
            if (y + tileHeight > height)
            {
                tileHeight = height - y;
            }
            result.Add(new ZenviNor.Rectangle(x + area.X, y + area.Y, tileWidth, tileHeight));
            rowDone = false;
            // Reaching the right edge ends the row, and x returns to 0.
            if (x + tileWidth >= width)
            {
                tileWidth = width - x;
                x = 0;
                rowDone = true;
            }
            else
            {
                x += tileWidth;
            }
            // y advances only after a full row. It moves by that row's clipped height, so every
            // tile in a row shares the same top.
            if (rowDone)
            {
                if (y + tileHeight >= height)
                {
                    tileHeight = height - y;
                }
                y += tileHeight;
            }
            // covered grows only when both tile sides are positive, so the tile must have positive
            // width and height for the loop to end.
            covered += tileWidth * tileHeight;
        }
        return result;
    }

    public static System.Collections.Generic.List<ZenviNor.Rectangle> SubtractRectangle(ZenviNor.Rectangle source, ZenviNor.Rectangle cut)
    {
        RectangleSplitter.RectangleCollector collector = new RectangleSplitter.RectangleCollector();
        // An empty list means nothing remains: either source or cut is empty, they do not overlap,
        // or cut swallows source entirely.
        if (source.IsEmpty || (cut.IsEmpty || !source.IntersectsWith(cut) || cut.Contains(source)))
        {
            return collector.GetRectangles();
        }
        // The corners come in the order top-left, top-right, bottom-right, bottom-left, and the
        // index tests below rely on this order.
        ZenviNor.Point[] cutCorners = GetCorners(cut);
        ZenviNor.Point[] sourceCorners;
        int sourceCornersInside;
        int cutCornersInside = 0;
        foreach (ZenviNor.Point corner in cutCorners)
        {
            if (source.Contains(corner))
            {
                cutCornersInside++;
            }
        }
        switch (cutCornersInside)
        {
            // No cut corner lies inside source, so cut either crosses source as a band or covers
            // one whole side of it.
            case 0:
                sourceCorners = GetCorners(source);
                sourceCornersInside = 0;
                // Cut is widened by one to the right and downward before the source corners are
                // tested against it.
                ZenviNor.Rectangle expandedCut = new ZenviNor.Rectangle(cut.Left, cut.Top, cut.Width + 1, cut.Height + 1);
                foreach (ZenviNor.Point corner in sourceCorners)
                {
                    if (expandedCut.Contains(corner))
                    {
                        sourceCornersInside++;
                    }
                }
                switch (sourceCornersInside)
                {
                    // A band leaves two pieces. If it starts right of source.Left it is vertical,
                    // keeping left and right strips. Otherwise it is horizontal, keeping top and
                    // bottom strips.
                    case 0:
                        if (cut.Left > source.Left)
                        {
                            collector.AddRectangle(new ZenviNor.Rectangle(source.Left, source.Top, cut.Left - source.Left, source.Height));
                            collector.AddRectangle(new ZenviNor.Rectangle(cut.Right, source.Top, source.Right - cut.Right, source.Height));
                        }
                        else
                        {
                            collector.AddRectangle(new ZenviNor.Rectangle(source.Left, source.Top, source.Width, cut.Top - source.Top));
                            collector.AddRectangle(new ZenviNor.Rectangle(source.Left, cut.Bottom, source.Width, source.Bottom - cut.Bottom));
                        }
                        break;
                    // Two source corners are covered, so one side is covered. The corner pair
                    // picks the surviving strip: both top corners keep the bottom strip, top-left
                    // alone (with bottom-left) keeps the right strip, top-right keeps the left
                    // strip, and otherwise the top strip remains.
                    case 2:
                        if (expandedCut.Contains(sourceCorners[0]))
                        {
                            if (expandedCut.Contains(sourceCorners[1]))
                            {
                                collector.AddRectangle(new ZenviNor.Rectangle(source.Left, cut.Bottom, source.Width, source.Bottom - cut.Bottom));
                            }
                            else
                            {
                                collector.AddRectangle(new ZenviNor.Rectangle(cut.Right, source.Top, source.Right - cut.Right, source.Height));
                            }
                        }
                        else if (expandedCut.Contains(sourceCorners[1]))
                        {
                            collector.AddRectangle(new ZenviNor.Rectangle(source.Left, source.Top, cut.Left - source.Left, source.Height));
                        }
                        else
                        {
                            collector.AddRectangle(new ZenviNor.Rectangle(source.Left, source.Top, source.Width, cut.Top - source.Top));
                        }
                        break;
                    default:
                        // Any other count cannot come from two overlapping rectangles under these
                        // rules, so this throws with a message from ResourceStrings2.
                        throw new System.Exception(ResourceStrings2.GetString(-923744877));
                }
                break;
            // Exactly one cut corner is inside source, so cut covers one corner of source. Two
            // L-shaped pieces remain: a full-width strip on the uncovered side, plus a strip
            // beside cut.
            case 1:
                if (source.Contains(cutCorners[0]))
                {
                    collector.AddRectangle(new ZenviNor.Rectangle(source.Left, source.Top, source.Width, cut.Top - source.Top));
                    collector.AddRectangle(new ZenviNor.Rectangle(source.Left, cut.Top, cut.Left - source.Left, source.Bottom - cut.Top));
                }
                else if (source.Contains(cutCorners[1]))
                {
                    collector.AddRectangle(new ZenviNor.Rectangle(source.Left, source.Top, source.Width, cut.Top - source.Top));
                    collector.AddRectangle(new ZenviNor.Rectangle(cut.Right, cut.Top, source.Right - cut.Right, source.Bottom - cut.Top));
                }
                else if (source.Contains(cutCorners[2]))
                {
                    collector.AddRectangle(new ZenviNor.Rectangle(cut.Right, source.Top, source.Right - cut.Right, cut.Bottom - source.Top));
                    collector.AddRectangle(new ZenviNor.Rectangle(source.Left, cut.Bottom, source.Width, source.Bottom - cut.Bottom));
                }
                else
                {
                    collector.AddRectangle(new ZenviNor.Rectangle(source.Left, source.Top, cut.Left - source.Left, cut.Bottom - source.Top));
                    collector.AddRectangle(new ZenviNor.Rectangle(source.Left, cut.Bottom, source.Width, source.Bottom - cut.Bottom));
                }
                break;
            // Two cut corners are inside source, so cut is a notch through one edge. The pair of
            // corners picks which edge; three strips remain around the notch.
            case 2:
                if (source.Contains(cutCorners[0]))
                {
                    if (source.Contains(cutCorners[1]))
                    {
                        collector.AddRectangle(new ZenviNor.Rectangle(source.Left, source.Top, source.Width, cut.Top - source.Top));
                        collector.AddRectangle(new ZenviNor.Rectangle(source.Left, cut.Top, cut.Left - source.Left, source.Bottom - cut.Top));
                        collector.AddRectangle(new ZenviNor.Rectangle(cut.Right, cut.Top, source.Right - cut.Right, source.Bottom - cut.Top));
                    }
                    else
                    {
                        collector.AddRectangle(new ZenviNor.Rectangle(source.Left, source.Top, source.Width, cut.Top - source.Top));
                        collector.AddRectangle(new ZenviNor.Rectangle(source.Left, cut.Top, cut.Left - source.Left, cut.Height));
                        collector.AddRectangle(new ZenviNor.Rectangle(source.Left, cut.Bottom, source.Width, source.Bottom - cut.Bottom));
                    }
                }
                else if (source.Contains(cutCorners[1]))
                {
                    collector.AddRectangle(new ZenviNor.Rectangle(source.Left, source.Top, source.Width, cut.Top - source.Top));
                    collector.AddRectangle(new ZenviNor.Rectangle(cut.Right, cut.Top, source.Right - cut.Right, cut.Height));
                    collector.AddRectangle(new ZenviNor.Rectangle(source.Left, cut.Bottom, source.Width, source.Bottom - cut.Bottom));
                }
                else
                {
                    collector.AddRectangle(new ZenviNor.Rectangle(source.Left, source.Top, cut.Left - source.Left, cut.Bottom - source.Top));
                    collector.AddRectangle(new ZenviNor.Rectangle(cut.Right, source.Top, source.Right - cut.Right, cut.Bottom - source.Top));
                    collector.AddRectangle(new ZenviNor.Rectangle(source.Left, cut.Bottom, source.Width, source.Bottom - cut.Bottom));
                }
                break;
            // Cut lies wholly inside source, leaving a frame of four pieces. For example, source
            // (0,0,10,10) minus cut (3,3,4,4) gives (0,0,10,3), (0,3,3,4), (7,3,3,4) and
            // (0,7,10,3). Their areas total 84, which is 100 - 16.
            case 4:
                collector.AddRectangle(new ZenviNor.Rectangle(source.Left, source.Top, source.Width, cut.Top - source.Top));
                collector.AddRectangle(new ZenviNor.Rectangle(source.Left, cut.Top, cut.Left - source.Left, cut.Height));
                collector.AddRectangle(new ZenviNor.Rectangle(cut.Right, cut.Top, source.Right - cut.Right, cut.Height));
                collector.AddRectangle(new ZenviNor.Rectangle(source.Left, cut.Bottom, source.Width, source.Bottom - cut.Bottom));
                break;
            default:
                // Three corners inside cannot occur for axis-aligned rectangles.
                throw new System.Exception(ResourceStrings2.GetString(-923744877));
        }
        return collector.GetRectangles();
    }

    private static ZenviNor.Point[] GetCorners(ZenviNor.Rectangle rectangle)
    {
        return new ZenviNor.Point[] { new ZenviNor.Point(rectangle.Left, rectangle.Top), new ZenviNor.Point(rectangle.Right, rectangle.Top), new ZenviNor.Point(rectangle.Right, rectangle.Bottom), new ZenviNor.Point(rectangle.Left, rectangle.Bottom) };
    }

    private sealed class RectangleCollector
    {
        private readonly System.Collections.Generic.List<ZenviNor.Rectangle> rectangles = new System.Collections.Generic.List<ZenviNor.Rectangle>();

        public System.Collections.Generic.List<ZenviNor.Rectangle> GetRectangles()
        {
            return rectangles;
        }

        public void AddRectangle(ZenviNor.Rectangle rectangle)
        {
            // Zero or negative sizes arise when cut is flush with an edge of source, and those
            // pieces are dropped.
            if (rectangle.Width > 0 && rectangle.Height > 0)
            {
                rectangles.Add(rectangle);
            }
        }
    }
}
