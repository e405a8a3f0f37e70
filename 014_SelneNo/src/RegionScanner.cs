/*
 * Derives point sets from rectangular regions of a raster image by comparing pixel values against
 * a threshold, which is a percentage of each region's highest value. SplitRegions drives the work
 * per region: it loads the region's pixels once, shortens its top corner strips where other
 * regions begin, gathers corner overlaps with neighbours, and traces downward runs of dim pixels
 * from fixed start points. It also finds clear corner columns and samples rows across the lower
 * middle. Corner and trace points go to one list and the middle-row samples to another.
 * CollectGuidePoints is separate and uses only region geometry.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class RegionScanner
{
    /// <summary>
    /// Each region is processed on its own, but allRegions must contain its neighbours so depth
    /// shortening and overlap collection can see them. percent below 1 is raised to 1: maxValue 200
    /// with percent 10 gives threshold 20, while percent 0 becomes 1 and gives 2.
    /// </summary>
    public static void SplitRegions(Rectangle[] regions, RasterImage image, List<Rectangle> allRegions, List<Point> points, List<Point> bottomPoints, int percent)
    {
        int marginHeight;
        int marginWidth;
        // A quarter of each side sets the corner and top margins; searchDepth is passed on as the
        // minimum columnMask value a column needs before it is traced.
        double ratio = 0.25;
        int searchDepth = 30;
        if (percent < 1)
            percent = 1;
        foreach (Rectangle region in regions)
        {
            Point leftCorner = Point.Empty;
            Point rightCorner = Point.Empty;
            marginHeight = (int)(region.Height * ratio);
            marginWidth = (int)(region.Width * ratio);
            // The helpers index this array as row * region.Width + column, relative to the
            // region's top-left corner.
            int[] pixels = image.LoadArgb32Pixels(region);
            int maxValue = ImageProfileAnalyzer.MaxByteValue(pixels);
            int threshold = (int)(maxValue * percent / 100d);
            // Both depths start at the margin height and only ScanNeighborDepths can shorten them;
            // a 200×120 region gives margins 50 wide and 30 tall.
            int rightDepth = marginHeight;
            int leftDepth = marginHeight;
            int[] rowMask, columnMask;
            Rectangle leftArea;
            Rectangle rightArea;
            Rectangle topArea;
            int[] extraMask;
            // The threshold computed above feeds only this call; the helpers recompute the same
            // value from maxValue and percent.
            ImageProfileAnalyzer.ComputeHistogramDeviation(image, region, ratio, threshold, out rowMask, out extraMask, out columnMask);
            ScanNeighborDepths(allRegions, region, marginHeight, ref leftDepth, ref rightDepth);
            leftArea = new Rectangle(region.X, region.Y, marginWidth, leftDepth);
            // The right strip starts one pixel left of region.Right - marginWidth, the same
            // position as the right corner square built in CollectOverlaps.
            rightArea = new Rectangle(region.Right - marginWidth - 1, region.Y, marginWidth, rightDepth);
            topArea = new Rectangle(region.X, region.Y, region.Width, marginHeight);
            List<Rectangle> leftAreas = new List<Rectangle>();
            List<Rectangle> rightAreas = new List<Rectangle>();
            // Neighbour overlaps are collected first, so the region's own corner strips are
            // appended after them and traced last.
            CollectOverlaps(leftAreas, rightAreas, allRegions, region, marginWidth, marginHeight, topArea, ratio);
            rightAreas.Add(rightArea);
            leftAreas.Add(leftArea);
            TraceAreas(leftAreas, rightAreas, points, region, pixels, rowMask, columnMask, searchDepth, maxValue, percent);
            // Corners are searched within the same, possibly shortened, depths used for the corner
            // strips.
            FindClearCorners(region, marginWidth, leftDepth, rightDepth, pixels, percent, maxValue, ref leftCorner, ref rightCorner);
            AddCornerPoints(leftCorner, rightCorner, region, points);
            // Middle-band samples go to bottomPoints, not to points.
            TraceCenterColumns(bottomPoints, percent, maxValue, region, pixels);
        }
    }

    /// <summary>
    /// Uses no pixels. For a region at (0,0) sized 300×200, offset is 20, the box is (113,20,75,50)
    /// with centre (150,45), and the bottom point is (150,190). The centre, the bottom point,
    /// width/30 = 10 and the width 300 are passed to GeometryHelpers3.qws, and whatever it yields
    /// is appended.
    /// </summary>
    public static void CollectGuidePoints(RasterImage image, Rectangle[] regions, List<Point> points)
    {
        double ratio = 0.25;
        foreach (Rectangle region in regions)
        {
            int offset = region.Height / 10;
            int width = region.Width;
            int boxWidth = (int)(width * ratio);
            int halfBoxWidth = boxWidth / 2;
            int boxHeight = (int)(region.Height * ratio);
            int centerX = region.X + width / 2;
            Rectangle box = new Rectangle(centerX - halfBoxWidth, region.Y + offset, boxWidth, boxHeight);
            Point bottom = new Point(region.X + width / 2, region.Bottom - offset / 2);
            Point center = new Point(box.X + box.Width / 2, box.Y + box.Height / 2);
            IEnumerable<Point> line = GeometryHelpers3.qws(center.X, center.Y, bottom.X, bottom.Y, width / 30, width);
            points.AddRange(line);
        }
    }

    /// <summary>
    /// Point.Empty, which is (0,0), means no corner was found on that side. A found corner is moved
    /// a quarter of its distance back toward the region's outer edge: region.X 100 and corner X 140
    /// give shift 10 and X 130. The rectangle from the region's top between that edge and the
    /// corner goes to GeometryHelpers3.qwj.
    /// </summary>
    private static void AddCornerPoints(Point leftCorner, Point rightCorner, Rectangle region, List<Point> points)
    {
        if (leftCorner != Point.Empty)
        {
            int shift = (leftCorner.X - region.X) / 4;
            leftCorner = new Point(leftCorner.X - shift, leftCorner.Y);
            Rectangle leftArea = new Rectangle(region.X, region.Y, leftCorner.X - region.X, leftCorner.Y - region.Y);
            points.AddRange(GeometryHelpers3.qwj(new Rectangle[] { leftArea }));
        }
        if (rightCorner != Point.Empty)
        {
            int shift = (region.Right - rightCorner.X) / 4;
            rightCorner = new Point(rightCorner.X + shift, rightCorner.Y);
            Rectangle rightArea = new Rectangle(rightCorner.X, region.Y, region.Right - rightCorner.X, rightCorner.Y - region.Y);
            points.AddRange(GeometryHelpers3.qwj(new Rectangle[] { rightArea }));
        }
    }

    /// <summary>
    /// Moves inward from both outer edges one column at a time, for at most marginWidth columns. A
    /// column counts as clear when none of its first leftDepth (or rightDepth) pixels has a lowest
    /// byte at or above the threshold. Each corner records the last clear column before the first
    /// non-clear one, at the depth's row: if columns 0 to 11 are clear and column 12 is not,
    /// leftCorner becomes (left + 11, top + leftDepth). If the outermost column is already not
    /// clear, the corner stays Point.Empty. With a depth of 0, every column counts as clear.
    /// </summary>
    private static void FindClearCorners(Rectangle region, int marginWidth, int leftDepth, int rightDepth, int[] pixels, int percent, int maxValue, ref Point leftCorner, ref Point rightCorner)
    {
        int column, leftRow, rightRow;
        bool leftFound, rightFound;
        int threshold = (int)(maxValue * percent / 100d);
        int left = region.X;
        int top = region.Y;
        int width = region.Width;
        int right = region.Right;
        leftFound = false;
        rightFound = false;
        for (column = 0; column < marginWidth; column++)
        {
            // Stops once both sides have reached a non-clear column; until then each side keeps
            // its own progress.
            if (leftFound && rightFound) break;
            int leftX = left + column;
            int rightX = right - 1 - column;
            if (!leftFound)
            {
                for (leftRow = 0; leftRow < leftDepth; leftRow++)
                {
                    int index = leftRow * width + column;
                    if ((pixels[index] & 0xFF) >= threshold)
                    {
                        leftFound = true;
                        break;
                    }
                }
            }
            if (!rightFound)
            {
                for (rightRow = 0; rightRow < rightDepth; rightRow++)
                {
                    // Right-side columns are counted inward from the region's last column, width -
                    // 1.
                    int index = rightRow * width + (width - 1 - column);
                    if ((pixels[index] & 0xFF) >= threshold)
                    {
                        rightFound = true;
                        break;
                    }
                }
            }
            if (!leftFound)
                leftCorner = new Point(leftX, top + leftDepth);
            if (!rightFound)
                rightCorner = new Point(rightX, top + rightDepth);
        }
    }

    /// <summary>
    /// Walks down the region's left column and its last column (Right - 1) for maxDepth rows. On
    /// each side, the first row whose point lies inside another rectangle of allRegions becomes
    /// that side's depth; rectangles equal in value to region are skipped. A side with no hit keeps
    /// its incoming depth. For example, a neighbour covering the left column from row 7 gives
    /// leftDepth 7, and one covering row 0 gives 0.
    /// </summary>
    private static void ScanNeighborDepths(List<Rectangle> allRegions, Rectangle region, int maxDepth, ref int leftDepth, ref int rightDepth)
    {
        int row;
        bool rightFound = false;
        bool leftFound = false;
        int top = region.Y;
        int left = region.X;
        int right = region.Right - 1;
        for (row = 0; row < maxDepth; row++)
        {
            Point leftPoint = new Point(left, top + row);
            Point rightPoint = new Point(right, top + row);
            if (!rightFound)
            {
                foreach (var other in allRegions)
                {
                    if (other == region) continue;
                    else if (other.Contains(rightPoint))
                    {
                        rightFound = true;
                        rightDepth = row;
                        break;
                    }
                }
            }
            if (!leftFound)
            {
                foreach (var other in allRegions)
                {
                    if (other == region) continue;
                    else if (other.Contains(leftPoint))
                    {
                        leftFound = true;
                        leftDepth = row;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the region's top-left and top-right corner squares. For each other region that
    /// touches the top strip, it intersects them with that region's own corner squares, sized by
    /// the same ratio. The left side becomes blocked when the region starts right of the other and
    /// the left square's centre lies left of the other's top-right square, or when the region's top
    /// is below that square's bottom; the right side mirrors this using the other's top-left
    /// square. A blocked side discards every overlap it gathered, including those from earlier
    /// regions. The loop ends once both sides are blocked.
    /// </summary>
    private static void CollectOverlaps(List<Rectangle> leftAreas, List<Rectangle> rightAreas, List<Rectangle> allRegions, Rectangle region, int marginWidth, int marginHeight, Rectangle topArea, double ratio)
    {
        int regionX = region.X;
        int regionY = region.Y;
        Rectangle leftCornerArea = new Rectangle(regionX, regionY, marginWidth, marginHeight);
        Rectangle rightCornerArea = new Rectangle(region.Right - marginWidth - 1, regionY, marginWidth, marginHeight);
        int leftTop = leftCornerArea.Y;
        int rightTop = rightCornerArea.Y;
        int leftCenterX = leftCornerArea.X + leftCornerArea.Width / 2;
        int rightCenterX = rightCornerArea.X + rightCornerArea.Width / 2;
        List<Rectangle> leftOverlaps = new List<Rectangle>();
        List<Rectangle> rightOverlaps = new List<Rectangle>();
        bool leftBlocked = false;
        bool rightBlocked = false;
        foreach (var other in allRegions)
        {
            if (other == region) continue;
            else if (leftBlocked && rightBlocked) break;
            else if (other.IntersectsWith(topArea))
            {
                int otherX = other.X;
                int otherY = other.Y;
                int otherMarginHeight = (int)(other.Height * ratio);
                int otherMarginWidth = (int)(other.Width * ratio);
                Rectangle otherRightArea = new Rectangle(other.Right - otherMarginWidth - 1, otherY, otherMarginWidth, otherMarginHeight);
                Rectangle otherLeftArea = new Rectangle(otherX, otherY, otherMarginWidth, otherMarginHeight);
                if (!leftBlocked)
                {
                    if ((regionX > otherX && leftCenterX < otherRightArea.X) || leftTop > otherRightArea.Bottom) leftBlocked = true;
                    else
                    {
                        if (leftCornerArea.IntersectsWith(otherRightArea))
                        {
                            Rectangle overlap = leftCornerArea;
                            overlap.Intersect(otherRightArea);
                            leftOverlaps.Add(overlap);
                        }
                        if (leftCornerArea.IntersectsWith(otherLeftArea))
                        {
                            Rectangle overlap = leftCornerArea;
                            overlap.Intersect(otherLeftArea);
                            leftOverlaps.Add(overlap);
                        }
                    }
                }
                if (!rightBlocked)
                {
                    if ((region.Right < other.Right && rightCenterX > otherLeftArea.Right) || rightTop > otherLeftArea.Bottom) rightBlocked = true;
                    else
                    {
                        if (rightCornerArea.IntersectsWith(otherRightArea))
                        {
                            Rectangle overlap = rightCornerArea;
                            overlap.Intersect(otherRightArea);
                            rightOverlaps.Add(overlap);
                        }
                        if (rightCornerArea.IntersectsWith(otherLeftArea))
                        {
                            Rectangle overlap = rightCornerArea;
                            overlap.Intersect(otherLeftArea);
                            rightOverlaps.Add(overlap);
                        }
                    }
                }
            }
        }
        if (leftBlocked) leftOverlaps.Clear();
        if (rightBlocked) rightOverlaps.Clear();
        leftAreas.AddRange(leftOverlaps);
        rightAreas.AddRange(rightOverlaps);
    }

    /// <summary>
    /// Samples four horizontal bands, each height/8 rows, starting 3/8 of the way down; height 80
    /// gives rows 30–39, 40–49, 50–59 and 60–69 below region.Y. The first band passes shift 0 to
    /// ImageProfileAnalyzer.TraceEdgePoints, the next two add a call shifted by width/8, and the
    /// last adds a third shifted by twice that. A region under 8 pixels tall has step 0 and traces
    /// nothing.
    /// </summary>
    private static void TraceCenterColumns(List<Point> points, int percent, int maxValue, Rectangle region, int[] pixels)
    {
        int threshold = (int)(maxValue * percent / 100d);
        int step = region.Height / 8;
        int offset = region.Height / 2 - step;
        int columnStep = region.Width / 8;
        int centerX = region.X + region.Width / 2;
        int halfWidth = region.Width / 2 - 1;
        int start = region.Y + offset;
        int end = start + step;
        for (int y = start; y < end; y++)
            ImageProfileAnalyzer.TraceEdgePoints(points, region, pixels, threshold, 0, centerX, halfWidth, y, false);
        offset += step;
        start = region.Y + offset;
        end = start + step;
        for (int y = start; y < end; y++)
        {
            int shift = 0;
            ImageProfileAnalyzer.TraceEdgePoints(points, region, pixels, threshold, shift, centerX, halfWidth, y, false);
            ImageProfileAnalyzer.TraceEdgePoints(points, region, pixels, threshold, shift + columnStep, centerX, halfWidth, y, false);
        }
        offset += step;
        start = region.Y + offset;
        end = start + step;
        for (int y = start; y < end; y++)
        {
            int shift = 0;
            ImageProfileAnalyzer.TraceEdgePoints(points, region, pixels, threshold, shift, centerX, halfWidth, y, false);
            ImageProfileAnalyzer.TraceEdgePoints(points, region, pixels, threshold, shift + columnStep, centerX, halfWidth, y, false);
        }
        offset += step;
        start = region.Y + offset;
        end = start + step;
        for (int y = start; y < end; y++)
        {
            int shift = 0;
            ImageProfileAnalyzer.TraceEdgePoints(points, region, pixels, threshold, shift, centerX, halfWidth, y, false);
            ImageProfileAnalyzer.TraceEdgePoints(points, region, pixels, threshold, shift + columnStep, centerX, halfWidth, y, false);
            ImageProfileAnalyzer.TraceEdgePoints(points, region, pixels, threshold, shift + columnStep * 2, centerX, halfWidth, y, false);
        }
    }

    /// <summary>
    /// Starts six traces per area: at the top and at half height of its middle column, at the top
    /// and at half height of its outer column, and at half height a quarter of the width either
    /// side of the middle. Traces starting at the top search the whole area height; the others
    /// search half of it. Right areas mirror this from Right - 1, their last column. minColumnValue
    /// is the caller's searchDepth of 30.
    /// </summary>
    private static void TraceAreas(List<Rectangle> leftAreas, List<Rectangle> rightAreas, List<Point> points, Rectangle region, int[] pixels, int[] rowMask, int[] columnMask, int minColumnValue, int maxValue, int percent)
    {
        int threshold = (int)(maxValue * percent / 100d);
        foreach (Rectangle area in leftAreas)
        {
            int height = area.Height;
            int width = area.Width;
            int left = area.Left;
            int top = area.Y;
            TraceFromPoint(new Point(left + width / 2, top), points, region, height, pixels, rowMask, columnMask, minColumnValue, threshold);
            TraceFromPoint(new Point(left + width / 2, top + height / 2), points, region, height / 2, pixels, rowMask, columnMask, minColumnValue, threshold);
            TraceFromPoint(new Point(left, top), points, region, height, pixels, rowMask, columnMask, minColumnValue, threshold);
            TraceFromPoint(new Point(left, top + height / 2), points, region, height / 2, pixels, rowMask, columnMask, minColumnValue, threshold);
            TraceFromPoint(new Point(left + width / 2 - width / 4, top + height / 2), points, region, height / 2, pixels, rowMask, columnMask, minColumnValue, threshold);
            TraceFromPoint(new Point(left + width / 2 + width / 4, top + height / 2), points, region, height / 2, pixels, rowMask, columnMask, minColumnValue, threshold);
        }
        foreach (Rectangle area in rightAreas)
        {
            int height = area.Height;
            int width = area.Width;
            int right = area.Right;
            int top = area.Y;
            TraceFromPoint(new Point(right - width / 2, top), points, region, height, pixels, rowMask, columnMask, minColumnValue, threshold);
            TraceFromPoint(new Point(right - width / 2, top + height / 2), points, region, height / 2, pixels, rowMask, columnMask, minColumnValue, threshold);
            TraceFromPoint(new Point(right - 1, top), points, region, height, pixels, rowMask, columnMask, minColumnValue, threshold);
            TraceFromPoint(new Point(right - 1, top + height / 2), points, region, height / 2, pixels, rowMask, columnMask, minColumnValue, threshold);
            TraceFromPoint(new Point(right - width / 2 - width / 4, top + height / 2), points, region, height / 2, pixels, rowMask, columnMask, minColumnValue, threshold);
            TraceFromPoint(new Point(right - width / 2 + width / 4, top + height / 2), points, region, height / 2, pixels, rowMask, columnMask, minColumnValue, threshold);
        }
    }

    /// <summary>
    /// Spreads outward from start, one column per step on each side. A side stops when it leaves
    /// the region or meets a column whose columnMask entry, indexed relative to region.X, is below
    /// minColumnValue. Otherwise the column is walked down from start.Y for up to depth rows,
    /// adding each point until the first pixel whose lowest byte reaches the threshold. At offset 0
    /// both sides handle the start column, so its points can be added twice.
    /// </summary>
    private static void TraceFromPoint(Point start, List<Point> points, Rectangle region, int depth, int[] pixels, int[] rowMask, int[] columnMask, int minColumnValue, int threshold)
    {
        int startX = start.X;
        int startY = start.Y;
        int offset = 0;
        bool leftDone = false;
        bool rightDone = false;
        int left = region.X;
        int top = region.Y;
        int width = region.Width;
        int right = region.Right;
        while (!leftDone || !rightDone)
        {
            // Right is exclusive, so a column equal to it is already outside the region.
            if (startX + offset >= right)
                rightDone = true;
            if (startX - offset < left)
                leftDone = true;
            if (leftDone && rightDone)
                break;
            if (!rightDone)
            {
                if (columnMask[startX - left + offset] >= minColumnValue)
                {
                    for (int row = 0; row < depth; row++)
                    {
                        int column = startX - left + offset;
                        int index = (startY - top + row) * width + column;
                        if ((pixels[index] & 0xFF) >= threshold)
                            break;
                        points.Add(new Point(startX + offset, startY + row));
                    }
                }
                else rightDone = true;
            }
            if (!leftDone)
            {
                if (columnMask[startX - left - offset] >= minColumnValue)
                {
                    for (int row = 0; row < depth; row++)
                    {
                        int column = startX - left - offset;
                        int index = (startY - top + row) * width + column;
                        if ((pixels[index] & 0xFF) >= threshold)
                            break;
                        points.Add(new Point(startX - offset, startY + row));
                    }
                }
                else leftDone = true;
            }
            offset++;
        }
    }
}
