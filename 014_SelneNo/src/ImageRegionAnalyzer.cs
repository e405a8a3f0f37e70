/*
 * Builds point sets from rectangular regions of a raster image. SegmentRegions loads each region's
 * ARGB pixels and takes a threshold as a percent of the highest low byte. It then shortens the top
 * corners where neighbouring regions touch and collects corner overlaps with neighbours. From
 * these it traces below-threshold pixels downward from corner start points into edgePoints, adds
 * rectangles at corner edges that have no bright pixels, and traces four middle bands into
 * bodyPoints. AddBoundaryPoints works on its own, adding a thick vertical line for each region.
 * Helpers share one pixel array indexed as row × region.Width + column, relative to the region's
 * top-left corner.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class ImageRegionAnalyzer
{
    /// <summary>
    /// allRegions is the full set of regions used to find neighbours. A region equal to the current
    /// one is skipped wherever neighbours are checked. A percent below 1 is raised to 1.
    /// </summary>
    public static void SegmentRegions(Rectangle[] regions, RasterImage image, List<Rectangle> allRegions, List<Point> edgePoints, List<Point> bodyPoints, int percent)
    {
        int cornerHeight;
        int cornerWidth;
        // Corners are a quarter of the region's height and width; a region of 80 × 60 gets corners
        // of 20 × 15.
        var ratio = 0.25;
        int[] pixels;
        int maxValue;
        List<Rectangle> rightCorners;
        int rightHeight;
        int leftHeight;
        // A column's profile value must reach this for TraceFromPoint to keep walking outward.
        var minProfile = 30;

        if (percent < 1)
        {
            percent = 1;
        }

        foreach (var region in regions)
        {
            var leftPoint = Point.Empty;
            var rightPoint = Point.Empty;
            cornerHeight = (int)(region.Height * ratio);
            cornerWidth = (int)(region.Width * ratio);
            // This array is shared by every helper below, indexed by row × region.Width + column.
            pixels = image.LoadArgb32Pixels(region);

            maxValue = ScanlineAnalyzer.MaxLowByte(pixels);
            // With maxValue 200 and percent 40 the threshold is 80. Pixels are always compared by
            // their low byte (value & 255) against it.
            var threshold = (int)((maxValue * percent) / 100.0);
            // Both heights start at the full corner height and are lowered by FindNeighbourHeights
            // where another region reaches the edge.
            rightHeight = cornerHeight;
            leftHeight = cornerHeight;
            int[] firstProfile;
            int[] secondProfile;
            int[] columnProfile;
            ScanlineAnalyzer.ComputeProjection(image, region, ratio, threshold, out firstProfile, out secondProfile, out columnProfile);

            FindNeighbourHeights(allRegions, region, cornerHeight, ref leftHeight, ref rightHeight);
            var leftCorner = new Rectangle(region.X, region.Y, cornerWidth, leftHeight);
            // The right corner starts at Right - cornerWidth - 1. For X 0, width 80 and
            // cornerWidth 20 it covers columns 59 to 78.
            var rightCorner = new Rectangle(region.Right - cornerWidth - 1, region.Y, cornerWidth, rightHeight);
            // A full-width strip of corner height; only neighbours that intersect it are
            // considered for overlaps.
            var topBand = new Rectangle(region.X, region.Y, region.Width, cornerHeight);
            var leftCorners = new List<Rectangle>();
            rightCorners = new List<Rectangle>();
            CollectCornerOverlaps(leftCorners, rightCorners, allRegions, region, cornerWidth, cornerHeight, topBand, ratio);
            // The region's own corners are appended after any overlap rectangles, so TraceCorners
            // walks the overlaps first.
            rightCorners.Add(rightCorner);
            leftCorners.Add(leftCorner);
            TraceCorners(leftCorners, rightCorners, edgePoints, region, pixels, firstProfile, columnProfile, minProfile, maxValue, percent);
            FindFreeEdges(region, cornerWidth, leftHeight, rightHeight, pixels, percent, maxValue, ref leftPoint, ref rightPoint);
            AddEdgePoints(leftPoint, rightPoint, region, edgePoints);
            TraceBody(bodyPoints, percent, maxValue, region, pixels);
        }
    }
    
    /// <summary>
    /// Each region adds the points of one thick line. The line runs from the center of a neck
    /// rectangle near the top to a point stub/2 above the bottom edge, at the horizontal center.
    /// </summary>
    public static void AddBoundaryPoints(RasterImage image, Rectangle[] regions, List<Point> points)
    {
        var ratio = 0.25;

        foreach (var region in regions)
        {
            // Worked case, region (0, 0, 120, 100): stub 10, neckWidth 30, neckHeight 25, neckRect
            // (45, 10, 30, 25). The line runs from (60, 22) to (60, 95).
            var stub = region.Height / 10;
            var width = region.Width;
            var neckWidth = (int)(width * ratio);
            var halfNeckWidth = neckWidth / 2;
            var neckHeight = (int)(region.Height * ratio);
            var bodyCenter = region.X + (width / 2);
            var neckRect = new Rectangle(bodyCenter - halfNeckWidth, region.Y + stub, neckWidth, neckHeight);
            var top = new Point(region.X + (width / 2), region.Bottom - (stub / 2));
            var botton = new Point((neckRect.X + (neckRect.Width / 2)), (neckRect.Y + (neckRect.Height / 2)));
            // The last two arguments are width / 30 (4 for width 120) and the full region width.
            var line = PointGeometryUtils.EnumerateThickLinePoints(botton.X, botton.Y, top.X, top.Y, width / 30, width);
            points.AddRange(line);
        }
    }

    /// <summary>
    /// Turns the free-edge points into corner rectangles and adds their points. A point equal to
    /// Point.Empty, including a real (0, 0), adds nothing.
    /// </summary>
    private static void AddEdgePoints(Point leftPoint, Point rightPoint, Rectangle region, List<Point> points)
    {
        if (leftPoint != Point.Empty)
        {
            // Pulls the point back toward the left edge by a quarter of its distance. With
            // region.X 100 and point X 120 it moves to 115, and the rectangle is 15 wide and
            // reaches down to the point's Y.
            var leftShift = (leftPoint.X - region.X) / 4;
            leftPoint = new Point(leftPoint.X - leftShift, leftPoint.Y);
            var leftArea = new Rectangle(region.X, region.Y, leftPoint.X - region.X, leftPoint.Y - region.Y);
            points.AddRange(PointGeometryUtils.RectanglesToPoints(new[] { leftArea }));
        }

        if (rightPoint != Point.Empty)
        {
            // Mirror of the left case. With Right 200 and point X 180 the point moves to 185,
            // giving a rectangle from 185 to 200.
            var rightShift = (region.Right - rightPoint.X) / 4;
            rightPoint = new Point(rightPoint.X + rightShift, rightPoint.Y);
            var rightArea = new Rectangle(rightPoint.X, region.Y, region.Right - rightPoint.X, rightPoint.Y - region.Y);
            points.AddRange(PointGeometryUtils.RectanglesToPoints(new[] { rightArea }));
        }
    }

    /// <summary>
    /// Walks columns inward from both sides at once, up to cornerWidth. Each side ends at the first
    /// column with a low byte at or above the threshold within its corner height. A point is kept
    /// only for a side whose first column is clear; otherwise it stays Point.Empty.
    /// </summary>
    private static void FindFreeEdges(Rectangle region, int cornerWidth, int leftHeight, int rightHeight, int[] pixels, int percent, int maxValue, ref Point leftPoint, ref Point rightPoint)
    {
        int column;
        bool leftBlocked, rightBlocked;
        int leftRow, rightRow, width, top, threshold;
        var left = region.X;
        top = region.Y;
        width = region.Width;
        var right = region.Right;
        threshold = (int)((maxValue * percent) / 100.0);
        leftBlocked = false;
        rightBlocked = false;
        for (column = 0; column < cornerWidth; column++)
        {
            // Stops early once both sides have hit a bright column.
            if (leftBlocked && rightBlocked)
            {
                break;
            }

            var leftX = left + column;
            var rightX = right - 1 - column;
            if (!leftBlocked)
            {
                for (leftRow = 0; leftRow < leftHeight; leftRow++)
                {
                    var leftIndex = leftRow * width + column;
                    if ((pixels[leftIndex] & 255) >= threshold)
                    {
                        leftBlocked = true;
                        break;
                    }
                }
            }

            if (!rightBlocked)
            {
                for (rightRow = 0; rightRow < rightHeight; rightRow++)
                {
                    // The right side indexes columns from the right edge inward: width - 1 -
                    // column.
                    var rightIndex = (rightRow * width) + (width - 1 - column);
                    if ((pixels[rightIndex] & 255) >= threshold)
                    {
                        rightBlocked = true;
                        break;
                    }
                }
            }

            // Updated after every clear column, so the point ends at the innermost clear column.
            // If the left column 3 is the first bright one, the point's X is region.X + 2.
            if (!leftBlocked)
            {
                // Y is placed at the bottom of that side's corner height.
                leftPoint = new Point(leftX, top + leftHeight);
            }

            if (!rightBlocked)
            {
                rightPoint = new Point(rightX, top + rightHeight);
            }
        }
    }

    /// <summary>
    /// For rows 0 to cornerHeight - 1, tests the region's leftmost column and its Right - 1 column.
    /// The first row where another region contains that edge point becomes the side's height. With
    /// cornerHeight 10 and a neighbour covering the left edge from row 4, leftHeight becomes 4;
    /// sides with no hit keep their incoming value.
    /// </summary>
    private static void FindNeighbourHeights(List<Rectangle> allRegions, Rectangle region, int cornerHeight, ref int leftHeight, ref int rightHeight)
    {
        int row;
        var rightFound = false;
        var leftFound = false;
        var top = region.Y;
        var left = region.X;
        var right = region.Right - 1;
        for (row = 0; row < cornerHeight; row++)
        {
            var leftPoint = new Point(left, top + row);
            var rightPoint = new Point(right, top + row);
            if (!rightFound)
            {
                foreach (var other in allRegions)
                {
                    if (other == region)
                    {
                        continue;
                    }

                    if (other.Contains(rightPoint))
                    {
                        rightFound = true;
                        rightHeight = row;
                        break;
                    }
                }
            }

            if (!leftFound)
            {
                foreach (var other in allRegions)
                {
                    if (other == region)
                    {
                        continue;
                    }

                    if (other.Contains(leftPoint))
                    {
                        leftFound = true;
                        leftHeight = row;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Collects intersections of this region's top corners with the top corners of neighbours that
    /// cross the top band. A side that meets its stop test collects nothing; at most one overlap
    /// per neighbour corner is added.
    /// </summary>
    private static void CollectCornerOverlaps(List<Rectangle> leftCorners, List<Rectangle> rightCorners, List<Rectangle> allRegions, Rectangle region, int cornerWidth, int cornerHeight, Rectangle topBand, double ratio)
    {
        List<Rectangle> leftOverlaps, rightOverlaps;
        bool leftStop, rightStop;
        var left = region.X;
        int otherX, otherCornerWidth;
        Rectangle otherRightCorner, otherLeftCorner;
        var top = region.Y;
        int otherY, otherCornerHeight;
        // Uses the full corner height here, not the heights shortened by FindNeighbourHeights.
        var leftCorner = new Rectangle(left, top, cornerWidth, cornerHeight);

        var rightCorner = new Rectangle(region.Right - cornerWidth - 1, top, cornerWidth, cornerHeight);
        var leftTop = leftCorner.Y;
        var rightTop = rightCorner.Y;
        var leftCenter = leftCorner.X + (leftCorner.Width / 2);
        var rightCenter = rightCorner.X + (rightCorner.Width / 2);
        leftOverlaps = new List<Rectangle>();
        rightOverlaps = new List<Rectangle>();
        leftStop = false;
        rightStop = false;

        foreach (var other in allRegions)
        {
            if (other == region)
            {
                continue;
            }

            // Once both sides have stopped, no later neighbour can add anything.
            if (leftStop && rightStop)
            {
                break;
            }

            if (!other.IntersectsWith(topBand))
            {
                continue;
            }

            otherX = other.X;
            otherY = other.Y;
            // Neighbour corners use the same ratio, on the neighbour's own size.
            otherCornerHeight = (int)(other.Height * ratio);
            otherCornerWidth = (int)(other.Width * ratio);
            otherRightCorner = new Rectangle(other.Right - otherCornerWidth - 1, otherY, otherCornerWidth, otherCornerHeight);
            otherLeftCorner = new Rectangle(otherX, otherY, otherCornerWidth, otherCornerHeight);
            if (!leftStop)
            {
                // The left side stops when this region starts right of the neighbour and its left
                // corner's center lies left of the neighbour's right corner. It also stops when
                // this region's top lies below that corner's bottom.
                if ((left > otherX && leftCenter < otherRightCorner.X) || (leftTop > otherRightCorner.Bottom))
                {
                    leftStop = true;
                }
                else
                {
                    if (leftCorner.IntersectsWith(otherRightCorner))
                    {
                        Rectangle overlapRight = leftCorner;
                        overlapRight.Intersect(otherRightCorner);
                        leftOverlaps.Add(overlapRight);
                    }

                    if (leftCorner.IntersectsWith(otherLeftCorner))
                    {
                        Rectangle overlapLeft = leftCorner;
                        overlapLeft.Intersect(otherLeftCorner);
                        leftOverlaps.Add(overlapLeft);
                    }
                }
            }

            if (!rightStop)
            {
                // Like the left test, this compares the region's right edge with the other
                // region's right edge.
                if ((region.Right < other.Right && rightCenter > otherLeftCorner.Right) || (rightTop > otherLeftCorner.Bottom))
                {
                    rightStop = true;
                }
                else
                {
                    if (rightCorner.IntersectsWith(otherRightCorner))
                    {
                        var overlapRight = rightCorner;
                        overlapRight.Intersect(otherRightCorner);
                        rightOverlaps.Add(overlapRight);
                    }

                    if (rightCorner.IntersectsWith(otherLeftCorner))
                    {
                        var overlapLeft = rightCorner;
                        overlapLeft.Intersect(otherLeftCorner);
                        rightOverlaps.Add(overlapLeft);
                    }
                }
            }
        }

        // Stopping discards everything already collected for that side, including overlaps from
        // neighbours seen earlier.
        if (leftStop)
        {
            leftOverlaps.Clear();
        }

        if (rightStop)
        {
            rightOverlaps.Clear();
        }

        leftCorners.AddRange(leftOverlaps);
        rightCorners.AddRange(rightOverlaps);
    }

    /// <summary>
    /// Traces four stacked bands, each an eighth of the region high, starting at the middle minus
    /// one band. For height 80 the bands are rows 30–39, 40–49, 50–59 and 60–69 relative to Y. The
    /// calls per row grow from one to two, two and three, with offsets of 0, step and 2 × step.
    /// </summary>
    private static void TraceBody(List<Point> points, int percent, int maxValue, Rectangle region, int[] pixels)
    {
        int offset;
        var threshold = (int)((maxValue * percent) / 100.0);
        var band = region.Height / 8;
        offset = region.Height / 2 - band;
        // For width 64, step is 8, centerX is X + 32 and halfWidth is 31.
        var step = region.Width / 8;
        var centerX = region.X + (region.Width / 2);
        var firstStart = region.Y + offset;
        var end = firstStart + band;
        var halfWidth = (region.Width / 2) - 1;
        int firstRow;
        for (firstRow = firstStart; firstRow < end; firstRow++)
        {
            ScanlineAnalyzer.TraceBoundary(points, region, pixels, threshold, 0, centerX, halfWidth, firstRow, false);
        }

        offset += band;
        var secondStart = region.Y + offset;
        end = secondStart + band;
        int secondRow;
        for (secondRow = secondStart; secondRow < end; secondRow++)
        {
            var shift = 0;
            ScanlineAnalyzer.TraceBoundary(points, region, pixels, threshold, shift, centerX, halfWidth, secondRow, false);
            ScanlineAnalyzer.TraceBoundary(points, region, pixels, threshold, shift + step, centerX, halfWidth, secondRow, false);
        }

        offset += band;
        var thirdStart = region.Y + offset;
        end = thirdStart + band;
        for (var thirdRow = thirdStart; thirdRow < end; thirdRow++)
        {
            var shift = 0;
            ScanlineAnalyzer.TraceBoundary(points, region, pixels, threshold, shift, centerX, halfWidth, thirdRow, false);
            ScanlineAnalyzer.TraceBoundary(points, region, pixels, threshold, shift + step, centerX, halfWidth, thirdRow, false);
        }

        offset += band;
        var fourthStart = region.Y + offset;
        end = fourthStart + band;
        for (var fourthRow = fourthStart; fourthRow < end; fourthRow++)
        {
            var shift = 0;
            ScanlineAnalyzer.TraceBoundary(points, region, pixels, threshold, shift, centerX, halfWidth, fourthRow, false);
            ScanlineAnalyzer.TraceBoundary(points, region, pixels, threshold, shift + step, centerX, halfWidth, fourthRow, false);
            ScanlineAnalyzer.TraceBoundary(points, region, pixels, threshold, shift + step * 2, centerX, halfWidth, fourthRow, false);
        }
    }

    /// <summary>
    /// Each corner gets six downward traces. They start at its top middle and its outer top edge,
    /// both to the full depth, and at mid-height from the middle, the outer edge and the middle ± a
    /// quarter width, each to half depth.
    /// </summary>
    private static void TraceCorners(List<Rectangle> leftCorners, List<Rectangle> rightCorners, List<Point> points, Rectangle region, int[] pixels, int[] rowProfile, int[] columnProfile, int minProfile, int maxValue, int percent)
    {
        // The same threshold formula used by the other helpers.
        var threshold = (int)((maxValue * percent) / 100.0);
        int leftHeight, rightHeight, leftWidth, leftX, leftY, rightWidth, rightX, rightY;
        foreach (var corner in leftCorners)
        {
            leftHeight = corner.Height;
            leftWidth = corner.Width;
            leftX = corner.Left;
            leftY = corner.Y;
            TraceFromPoint(new Point(leftX + (leftWidth / 2), leftY), points, region, leftHeight, pixels, rowProfile, columnProfile, minProfile, threshold);
            TraceFromPoint(new Point(leftX + (leftWidth / 2), leftY + (leftHeight / 2)), points, region, leftHeight / 2, pixels, rowProfile, columnProfile, minProfile, threshold);
            TraceFromPoint(new Point(leftX, leftY), points, region, leftHeight, pixels, rowProfile, columnProfile, minProfile, threshold);
            TraceFromPoint(new Point(leftX, leftY + (leftHeight / 2)), points, region, leftHeight / 2, pixels, rowProfile, columnProfile, minProfile, threshold);
            TraceFromPoint(new Point((leftX + (leftWidth / 2)) - (leftWidth / 4), leftY + (leftHeight / 2)), points, region, leftHeight / 2, pixels, rowProfile, columnProfile, minProfile, threshold);
            TraceFromPoint(new Point((leftX + (leftWidth / 2)) + (leftWidth / 4), leftY + (leftHeight / 2)), points, region, leftHeight / 2, pixels, rowProfile, columnProfile, minProfile, threshold);
        }

        foreach (var corner in rightCorners)
        {
            rightHeight = corner.Height;
            rightWidth = corner.Width;
            // corner.Right is exclusive, so the edge traces start at rightX - 1.
            rightX = corner.Right;
            rightY = corner.Y;
            TraceFromPoint(new Point(rightX - (rightWidth / 2), rightY), points, region, rightHeight, pixels, rowProfile, columnProfile, minProfile, threshold);
            TraceFromPoint(new Point(rightX - (rightWidth / 2), rightY + (rightHeight / 2)), points, region, rightHeight / 2, pixels, rowProfile, columnProfile, minProfile, threshold);
            TraceFromPoint(new Point(rightX - 1, rightY), points, region, rightHeight, pixels, rowProfile, columnProfile, minProfile, threshold);
            TraceFromPoint(new Point(rightX - 1, rightY + (rightHeight / 2)), points, region, rightHeight / 2, pixels, rowProfile, columnProfile, minProfile, threshold);
            TraceFromPoint(new Point((rightX - (rightWidth / 2)) - (rightWidth / 4), rightY + (rightHeight / 2)), points, region, rightHeight / 2, pixels, rowProfile, columnProfile, minProfile, threshold);
            TraceFromPoint(new Point((rightX - (rightWidth / 2)) + (rightWidth / 4), rightY + (rightHeight / 2)), points, region, rightHeight / 2, pixels, rowProfile, columnProfile, minProfile, threshold);
        }
    }

    /// <summary>
    /// Steps outward one column at a time on both sides of start. At each column it adds points
    /// going down from start.Y until a pixel's low byte reaches the threshold or depth rows are
    /// done. A side ends when it leaves the region or meets a column whose profile is below
    /// minProfile.
    /// </summary>
    private static void TraceFromPoint(Point start, List<Point> points, Rectangle region, int depth, int[] pixels, int[] rowProfile, int[] columnProfile, int minProfile, int threshold)
    {
        int step;
        var startX = start.X;
        bool leftDone, rightDone;
        int rightRow, leftRow;
        var startY = start.Y;
        step = 0;
        leftDone = false;
        rightDone = false;
        var regionX = region.X;
        var regionY = region.Y;
        var width = region.Width;
        var right = region.Right;
        var left = region.Left;
        // At step 0 both sides examine the start column itself.
        while (!leftDone || !rightDone)
        {
            if (startX + step >= right)
            {
                rightDone = true;
            }

            if (startX - step < left)
            {
                leftDone = true;
            }

            if (leftDone & rightDone)
            {
                break;
            }

            if (!rightDone)
            {
                // Profile and pixel columns are taken relative to region.X, matching the row-major
                // pixel array.
                if (columnProfile[startX - regionX + step] >= minProfile)
                {
                    for (rightRow = 0; rightRow < depth; rightRow++)
                    {
                        var rightColumn = startX - regionX + step;
                        var rightIndex = ((startY - regionY + rightRow) * width) + rightColumn;
                        // A bright pixel ends only this column's downward run; the walk carries on
                        // to the next column.
                        if ((pixels[rightIndex] & 255) >= threshold)
                        {
                            break;
                        }

                        var pointX = startX + step;
                        var pointY = startY + rightRow;
                        points.Add(new Point(pointX, pointY));
                    }
                }
                else
                {
                    rightDone = true;
                }
            }

            if (!leftDone)
            {
                if (columnProfile[startX - regionX - step] >= minProfile)
                {
                    for (leftRow = 0; leftRow < depth; leftRow++)
                    {
                        var leftColumn = startX - regionX - step;
                        var leftIndex = ((startY - regionY + leftRow) * width) + leftColumn;
                        if ((pixels[leftIndex] & 255) >= threshold)
                        {
                            break;
                        }

                        var pointX = startX - step;
                        var pointY = startY + leftRow;
                        points.Add(new Point(pointX, pointY));
                    }
                }
                else
                {
                    leftDone = true;
                }
            }

            // One step widens the search by a column on each side that is still active.
            step++;
        }
    }
}
