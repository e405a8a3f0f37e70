/// <summary>
/// Seeds the default strokes and object rectangle of graph-cut auto-masking options from an earlier
/// masking result, where pixels equal to the empty color count as empty. For each of the result's
/// foreground and background images, guide points are placed around the hull that
/// ConvexHull.ComputeHull returns. The guides are snapped onto filled pixels and searched outward
/// for points lying well inside filled regions. Boundary points, found by scanline analysis of a
/// refined grayscale copy of the source image, are merged with the foreground points. Filtered
/// inner background points become the background strokes.
/// </summary>
internal static class MaskRegionBuilder
{
    public static void ApplyMaskingCut(SelneNo.RasterImage image, SelneNo.Masking.Options.AutoMaskingGraphCutOptions options, SelneNo.Masking.Result.MaskingResult maskingResult, int sizePercent, int areaPercent, int emptyColor, int scanlineParameter, byte lowThreshold, byte highThreshold, SelneNo.ProgressManagement.ProgressEventHandlerInfo progress)
    {
        // Six steps are reported below, five RelativeProgress events and one Finalization,
        // matching the six added to the maximum.
        ProgressHelper.AddToMax(progress, 6);
        // Index 1 of the masking result is read as foreground and index 0 as background. Both
        // images are disposed when the method ends.
        using (SelneNo.RasterImage foregroundImage = maskingResult[1].GetImage())
        {
            ProgressHelper.HasEvent(progress, SelneNo.ProgressManagement.EventType.RelativeProgress);
            using (SelneNo.RasterImage backgroundImage = maskingResult[0].GetImage())
            {
                ProgressHelper.HasEvent(progress, SelneNo.ProgressManagement.EventType.RelativeProgress);
                SelneNo.Point[] foregroundPoints, backgroundPoints, foregroundInnerPoints, backgroundInnerPoints;
                FindStrokePoints(foregroundImage, backgroundImage, emptyColor, sizePercent, areaPercent, out foregroundPoints, out backgroundPoints, out foregroundInnerPoints, out backgroundInnerPoints);
                ProgressHelper.HasEvent(progress, SelneNo.ProgressManagement.EventType.RelativeProgress);
                System.Collections.Generic.List<SelneNo.Point> boundaryPoints = new System.Collections.Generic.List<SelneNo.Point>();
                // The grayscale work runs on a PNG-backed copy held in a memory stream, and the
                // source image only has its pixels read.
                using (SelneNo.RasterImage grayImage = (SelneNo.RasterImage)SelneNo.Image.Create(new SelneNo.ImageOptions.PngOptions() { Source = new SelneNo.Sources.StreamSource(new System.IO.MemoryStream()) }, image.Width, image.Height))
                {
                    grayImage.SaveArgb32Pixels(image.Bounds, image.LoadArgb32Pixels(image.Bounds));
                    grayImage.Grayscale();
                    ProgressHelper.HasEvent(progress, SelneNo.ProgressManagement.EventType.RelativeProgress);
                    MaskingRefiner refiner = new MaskingRefiner(new MaskingParameters(lowThreshold, highThreshold, 3d));
                    refiner.anit(grayImage, grayImage, image.Bounds);
                    ProgressHelper.HasEvent(progress, SelneNo.ProgressManagement.EventType.RelativeProgress);
                    SelneNo.Rectangle bounds = grayImage.Bounds;
                    System.Collections.Generic.List<SelneNo.Rectangle> areas = new System.Collections.Generic.List<SelneNo.Rectangle>();
                    // The scanned area is inset by 2 pixels on every side, so a 100×80 image at
                    // origin 0 is scanned over (2, 2, 96, 76).
                    areas.Add(new SelneNo.Rectangle(bounds.X + 2, bounds.Y + 2, bounds.Width - 4, bounds.Height - 4));
                    ScanlineAnalyzer.CollectBoundaryPoints(grayImage, areas, scanlineParameter, boundaryPoints);
                }
                ProgressHelper.HasEvent(progress, SelneNo.ProgressManagement.EventType.Finalization);
                // Foreground strokes are the boundary points followed by the foreground stroke
                // points, and background strokes use only the filtered inner background points.
                boundaryPoints.AddRange(foregroundPoints);
                options.SetDefaultForegroundStrokes(boundaryPoints.ToArray());
                options.SetDefaultBackgroundStrokes(backgroundInnerPoints);
                // The objects area becomes the default object rectangle only when it is neither
                // empty nor equal to the full image bounds.
                if (options.GetObjectsArea() != image.Bounds && options.GetObjectsArea() != SelneNo.Rectangle.Empty)
                {
                    options.SetDefaultObjectsRectangles(new SelneNo.Rectangle[] { options.GetObjectsArea() });
                }
            }
        }
    }

    /// <summary>
    /// Both point sets need at least four points. Otherwise sizePercent is halved by integer
    /// division and the search repeats while it stays above 1, for example 10 → 5 → 2 → 1, where
    /// the last halving stops retrying and keeps the sets found at 2. Inner points are then
    /// filtered at this level's halved percent, overwriting what the recursive call produced.
    /// </summary>
    private static void FindStrokePoints(SelneNo.RasterImage foregroundImage, SelneNo.RasterImage backgroundImage, int color, int sizePercent, int areaPercent, out SelneNo.Point[] foregroundPoints, out SelneNo.Point[] backgroundPoints, out SelneNo.Point[] foregroundInnerPoints, out SelneNo.Point[] backgroundInnerPoints)
    {
        foregroundPoints = FindForegroundPoints(foregroundImage, color, sizePercent);
        backgroundPoints = FindBackgroundPoints(backgroundImage, color, sizePercent);
        if (foregroundPoints.Length < 4 || backgroundPoints.Length < 4)
        {
            sizePercent /= 2;
            if (sizePercent > 1)
            {
                FindStrokePoints(foregroundImage, backgroundImage, color, sizePercent, areaPercent, out foregroundPoints, out backgroundPoints, out foregroundInnerPoints, out backgroundInnerPoints);
            }
        }
        foregroundInnerPoints = FilterInnerPoints(foregroundPoints, foregroundImage, areaPercent, color, sizePercent);
        backgroundInnerPoints = FilterInnerPoints(backgroundPoints, backgroundImage, areaPercent, color, sizePercent);
    }

    /// <summary>
    /// The foreground and background searches differ only in the guide layout built from the hull.
    /// Both snap guides onto filled pixels before collecting stroke points at the given percent.
    /// </summary>
    private static SelneNo.Point[] FindForegroundPoints(SelneNo.RasterImage image, int color, int percent)
    {
        int[] pixels = image.LoadArgb32Pixels(image.Bounds);
        System.Collections.Generic.List<SelneNo.Point> guides = BuildForegroundGuides(ConvexHull.ComputeHull(image, image.Bounds, pixels, color));
        MoveOffEmptyPixels(guides, pixels, image.Width, image.Height, color);
        return CollectStrokePoints(guides, pixels, image.Width, image.Height, color, percent);
    }

    private static SelneNo.Point[] FindBackgroundPoints(SelneNo.RasterImage image, int color, int percent)
    {
        int[] pixels = image.LoadArgb32Pixels(image.Bounds);
        System.Collections.Generic.List<SelneNo.Point> guides = BuildBackgroundGuides(ConvexHull.ComputeHull(image, image.Bounds, pixels, color));
        MoveOffEmptyPixels(guides, pixels, image.Width, image.Height, color);
        return CollectStrokePoints(guides, pixels, image.Width, image.Height, color, percent);
    }

    /// <summary>
    /// Collects filled pixels near each point that pass IsDeepInside. The window radius averages
    /// half the areaPercent share of width and height, so a 200×100 image at 10 percent gives
    /// halfWidth 10, halfHeight 5 and radius 7. Pixels in overlapping windows are added once per
    /// window.
    /// </summary>
    private static SelneNo.Point[] FilterInnerPoints(SelneNo.Point[] points, SelneNo.RasterImage image, double areaPercent, int color, int percent)
    {
        int[] pixels = image.LoadArgb32Pixels(image.Bounds);
        int width = image.Width;
        int height = image.Height;
        int halfWidth = (int)(width * (areaPercent / 100d) / 2d);
        int halfHeight = (int)(height * (areaPercent / 100d) / 2d);
        int radius = (halfWidth + halfHeight) / 2;
        System.Collections.Generic.List<SelneNo.Point> result = new System.Collections.Generic.List<SelneNo.Point>();
        foreach (SelneNo.Point point in points)
        {
            int minX, maxX, minY, maxY;
            PointGeometryUtils.GetNeighborBounds(point, width, height, radius, out minX, out maxX, out minY, out maxY);
            for (int y = minY; y <= maxY; y++)
            {
                for (int x = minX; x <= maxX; x++)
                {
                    if (pixels[y * width + x] != color && IsDeepInside(image, color, percent, x, y, pixels))
                    {
                        result.Add(new SelneNo.Point(x, y));
                    }
                }
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// The checks run short-circuited in the order horizontal, vertical, diagonal. The first two
    /// stop after the percent share of the image size, while the diagonal check scans until every
    /// run ends.
    /// </summary>
    private static bool IsDeepInside(SelneNo.RasterImage image, int color, int percent, int x, int y, int[] pixels)
    {
        SelneNo.Point point = new SelneNo.Point(x, y);
        bool inside = HasHorizontalExtent(point, pixels, image.Width, color, percent);
        if (inside)
        {
            inside = HasVerticalExtent(point, pixels, image.Width, image.Height, color, percent);
            if (inside)
            {
                inside = HasDiagonalExtent(point, pixels, image.Width, image.Height, color, percent);
            }
        }
        return inside;
    }

    /// <summary>
    /// Guides are the hull center plus, for each point of the first half of the split at the
    /// center's X, three points on its segment to the second-half point nearest in Y: the midpoint
    /// and the two quarter points. For example, (0,0) paired with (8,4) adds (4,2), (2,1) and
    /// (6,3).
    /// </summary>
    private static System.Collections.Generic.List<SelneNo.Point> BuildForegroundGuides(System.Collections.Generic.Stack<ElementPosition> hull)
    {
        System.Collections.Generic.List<SelneNo.Point> hullPoints = new System.Collections.Generic.List<SelneNo.Point>();
        foreach (ElementPosition position in hull)
        {
            hullPoints.Add(position.GetPosition());
        }
        SelneNo.Point center = PointGeometryUtils.GetCenterPoint(hullPoints);
        System.Collections.Generic.List<SelneNo.Point> firstHalf, secondHalf;
        PointGeometryUtils.SplitByXThreshold(hullPoints, center.X, out firstHalf, out secondHalf);
        System.Collections.Generic.List<SelneNo.Point> guides = new System.Collections.Generic.List<SelneNo.Point>();
        guides.Add(new SelneNo.Point(center.X, center.Y));
        // Each half is densified once, and a second time if it still has fewer than 10 points, so
        // that the pairing loop gets more segments.
        Densify(firstHalf);
        if (firstHalf.Count < 10)
        {
            Densify(firstHalf);
        }
        Densify(secondHalf);
        if (secondHalf.Count < 10)
        {
            Densify(secondHalf);
        }
        foreach (SelneNo.Point first in firstHalf)
        {
            SelneNo.Point opposite = PointGeometryUtils.FindNearestYPoint(first, secondHalf);
            int middleX = (first.X + opposite.X) / 2;
            int middleY = (first.Y + opposite.Y) / 2;
            guides.Add(new SelneNo.Point(middleX, middleY));
            guides.Add(new SelneNo.Point((first.X + middleX) / 2, (first.Y + middleY) / 2));
            guides.Add(new SelneNo.Point((middleX + opposite.X) / 2, (middleY + opposite.Y) / 2));
        }
        return guides;
    }

    /// <summary>
    /// Sorts by Y, then inserts the midpoint of each adjacent pair, with the index advancing by 2
    /// to step over the point just inserted. Y values 0, 4, 8 become 0, 2, 4, 6, 8, so n points
    /// grow to 2n − 1. A list that is null or holds fewer than two points is left alone.
    /// </summary>
    private static void Densify(System.Collections.Generic.List<SelneNo.Point> points)
    {
        if (points == null || points.Count < 2)
        {
            return;
        }
        points.Sort((first, second) => first.Y.CompareTo(second.Y));
        for (int index = 1; index < points.Count; index += 2)
        {
            SelneNo.Point current = points[index];
            SelneNo.Point previous = points[index - 1];
            points.Insert(index, new SelneNo.Point((current.X + previous.X) / 2, (current.Y + previous.Y) / 2));
        }
    }

    /// <summary>
    /// Uses the same hull pairing as the foreground guides, but the extra guides lie on the
    /// horizontal line through the segment's midpoint. For example, (0,0) paired with (16,4) gives
    /// (8,2) plus x = 2, 4, 14 and 12 at y = 2.
    /// </summary>
    private static System.Collections.Generic.List<SelneNo.Point> BuildBackgroundGuides(System.Collections.Generic.Stack<ElementPosition> hull)
    {
        System.Collections.Generic.List<SelneNo.Point> hullPoints = new System.Collections.Generic.List<SelneNo.Point>();
        foreach (ElementPosition position in hull)
        {
            hullPoints.Add(position.GetPosition());
        }
        SelneNo.Point center = PointGeometryUtils.GetCenterPoint(hullPoints);
        System.Collections.Generic.List<SelneNo.Point> firstHalf, secondHalf;
        PointGeometryUtils.SplitByXThreshold(hullPoints, center.X, out firstHalf, out secondHalf);
        System.Collections.Generic.List<SelneNo.Point> guides = new System.Collections.Generic.List<SelneNo.Point>();
        guides.Add(new SelneNo.Point(center.X, center.Y));
        Densify(firstHalf);
        if (firstHalf.Count < 10)
        {
            Densify(firstHalf);
        }
        Densify(secondHalf);
        if (secondHalf.Count < 10)
        {
            Densify(secondHalf);
        }
        foreach (SelneNo.Point first in firstHalf)
        {
            SelneNo.Point opposite = PointGeometryUtils.FindNearestYPoint(first, secondHalf);
            int middleX = (first.X + opposite.X) / 2;
            int middleY = (first.Y + opposite.Y) / 2;
            int firstGap = middleX - first.X;
            int secondGap = opposite.X - middleX;
            guides.Add(new SelneNo.Point(middleX, middleY));
            guides.Add(new SelneNo.Point(first.X + firstGap / 4, middleY));
            guides.Add(new SelneNo.Point(first.X + firstGap / 2, middleY));
            guides.Add(new SelneNo.Point(opposite.X - secondGap / 4, middleY));
            guides.Add(new SelneNo.Point(opposite.X - secondGap / 2, middleY));
        }
        return guides;
    }

    /// <summary>
    /// Replaces each guide in place, so later span scans start from a filled pixel whenever the
    /// image has one.
    /// </summary>
    private static void MoveOffEmptyPixels(System.Collections.Generic.List<SelneNo.Point> points, int[] pixels, int width, int height, int color)
    {
        for (int index = 0; index < points.Count; index++)
        {
            points[index] = FindNearestFilledPoint(points[index], pixels, width, height, color);
        }
    }

    /// <summary>
    /// A pixel equal to color counts as empty. The window from GetNeighborBounds grows by one step
    /// of distance per pass, and the first filled pixel in row order within the smallest window
    /// holding one is returned. The search stops once the distance passes every image edge, and it
    /// then returns the original point.
    /// </summary>
    private static SelneNo.Point FindNearestFilledPoint(SelneNo.Point point, int[] pixels, int width, int height, int color)
    {
        if (pixels[point.Y * width + point.X] != color)
        {
            return point;
        }
        int distance = 1;
        bool searching = true;
        while (searching)
        {
            int minX, maxX, minY, maxY;
            PointGeometryUtils.GetNeighborBounds(point, width, height, distance, out minX, out maxX, out minY, out maxY);
            for (int y = minY; y <= maxY; y++)
            {
                for (int x = minX; x <= maxX; x++)
                {
                    if (pixels[y * width + x] != color)
                    {
                        return new SelneNo.Point(x, y);
                    }
                }
            }
            distance++;
            searching = point.X + distance < width || point.X - distance >= 0 || point.Y + distance < height || point.Y - distance >= 0;
        }
        return point;
    }

    /// <summary>
    /// Gathers the strokes for every guide into one list, then drops repeats while keeping
    /// first-seen order.
    /// </summary>
    private static SelneNo.Point[] CollectStrokePoints(System.Collections.Generic.List<SelneNo.Point> points, int[] pixels, int width, int height, int color, int percent)
    {
        System.Collections.Generic.List<SelneNo.Point> collected = new System.Collections.Generic.List<SelneNo.Point>();
        for (int index = 0; index < points.Count; index++)
        {
            CollectPointStrokes(points[index], pixels, width, height, color, collected, percent);
        }
        System.Collections.Generic.List<SelneNo.Point> unique = new System.Collections.Generic.List<SelneNo.Point>();
        foreach (SelneNo.Point point in collected)
        {
            if (!unique.Contains(point))
            {
                unique.Add(point);
            }
        }
        return unique.ToArray();
    }

    /// <summary>
    /// Searches levels of corner markers around the point, from level 0 outward, until a level adds
    /// a new point or yields no markers. For each marker with a wide enough horizontal span, it
    /// takes the vertical centers along that span. It adds the center nearest in X to the marker
    /// and the one nearest to the span's middle, skipping points already in result or found in this
    /// call. Each marker adds at most two points.
    /// </summary>
    private static void CollectPointStrokes(SelneNo.Point point, int[] pixels, int width, int height, int color, System.Collections.Generic.List<SelneNo.Point> result, int percent)
    {
        if (result == null)
        {
            result = new System.Collections.Generic.List<SelneNo.Point>();
        }
        System.Collections.Generic.List<SelneNo.Point> found = new System.Collections.Generic.List<SelneNo.Point>();
        int level = 0;
        while (true)
        {
            System.Collections.Generic.List<SelneNo.Point> markers = PointGeometryUtils.GetCornerMarkerPoints(point, width, height, level, percent);
            int spanStart, spanLength;
            foreach (SelneNo.Point marker in markers)
            {
                System.Collections.Generic.List<SelneNo.Point> centers = null;
                if (TryGetHorizontalSpan(marker, pixels, width, color, percent, out spanStart, out spanLength))
                {
                    centers = FindVerticalCenters(pixels, width, height, color, spanStart, spanLength, marker, percent);
                }
                if (centers != null && centers.Count > 0)
                {
                    // spanCenter is the middle pixel of the horizontal span on the marker's row.
                    SelneNo.Point spanCenter = new SelneNo.Point(spanStart + spanLength / 2, marker.Y);
                    System.Collections.Generic.List<SelneNo.Point> skipped = new System.Collections.Generic.List<SelneNo.Point>();
                    // The loop ends when a candidate is added or when the skipped list reaches the
                    // number of centers.
                    while (skipped.Count < centers.Count)
                    {
                        bool added = false;
                        SelneNo.Point nearMarker = PointGeometryUtils.FindNearestXPoint(marker, centers, skipped);
                        if (result.Contains(nearMarker) || found.Contains(nearMarker))
                        {
                            skipped.Add(nearMarker);
                        }
                        else
                        {
                            found.Add(nearMarker);
                            added = true;
                        }
                        SelneNo.Point nearCenter = PointGeometryUtils.FindNearestXPoint(spanCenter, centers, skipped);
                        if (result.Contains(nearCenter) || found.Contains(nearCenter))
                        {
                            skipped.Add(nearCenter);
                        }
                        else
                        {
                            found.Add(nearCenter);
                            added = true;
                        }
                        if (added)
                        {
                            break;
                        }
                    }
                }
            }
            // The search moves to the next level only when nothing new was found, so points come
            // from the closest level that yields any.
            if (found.Count > 0 || markers.Count == 0)
            {
                break;
            }
            level++;
        }
        result.AddRange(found);
    }

    /// <summary>
    /// Probes each column of the horizontal span on the marker's row. Where a column has a wide
    /// enough vertical span, its vertical midpoint becomes a candidate, and only candidates passing
    /// AddIfCentered are returned. minDistance is half the percent share of the width, so 200
    /// pixels at 10 percent gives 10.
    /// </summary>
    private static System.Collections.Generic.List<SelneNo.Point> FindVerticalCenters(int[] pixels, int width, int height, int color, int startX, int length, SelneNo.Point marker, int percent)
    {
        System.Collections.Generic.List<SelneNo.Point> result = new System.Collections.Generic.List<SelneNo.Point>();
        System.Collections.Generic.List<SelneNo.Point> centered = new System.Collections.Generic.List<SelneNo.Point>();
        System.Collections.Generic.List<SelneNo.Point> candidates = new System.Collections.Generic.List<SelneNo.Point>();
        int minDistance = (int)(width * percent / 100d) / 2;
        int endX = startX + length;
        for (int x = startX; x < endX; x++)
        {
            SelneNo.Point probe = new SelneNo.Point(x, marker.Y);
            int spanStart, spanLength;
            if (TryGetVerticalSpan(probe, pixels, width, height, color, percent, out spanStart, out spanLength))
            {
                candidates.Add(new SelneNo.Point(probe.X, spanStart + spanLength / 2));
            }
        }
        foreach (SelneNo.Point candidate in candidates)
        {
            AddIfCentered(pixels, width, height, color, candidate.X, candidate.Y, minDistance, percent, centered);
        }
        if (centered.Count > 0)
        {
            result.AddRange(centered);
        }
        return result;
    }

    /// <summary>
    /// A candidate needs a qualifying horizontal span of its own and must lie at least minDistance
    /// from the span's first pixel and from one past its last pixel. Above 2 percent it also needs
    /// diagonal runs at half the percent, while at 2 percent or less the span test alone decides.
    /// </summary>
    private static void AddIfCentered(int[] pixels, int width, int height, int color, int x, int y, int minDistance, int percent, System.Collections.Generic.List<SelneNo.Point> result)
    {
        SelneNo.Point point = new SelneNo.Point(x, y);
        int spanStart, spanLength;
        if (TryGetHorizontalSpan(point, pixels, width, color, percent, out spanStart, out spanLength))
        {
            bool farFromStart = x - spanStart >= minDistance;
            bool farFromEnd = spanStart + spanLength - x >= minDistance;
            if (farFromStart & farFromEnd)
            {
                if (percent > 2)
                {
                    if (HasDiagonalExtent(point, pixels, width, height, color, percent / 2))
                    {
                        result.Add(point);
                    }
                }
                else
                {
                    result.Add(point);
                }
            }
        }
    }

    /// <summary>
    /// Counts consecutive filled pixels left and right of the point, without testing the point
    /// itself, and each run ends at an empty pixel or the row's edge. Both runs must reach
    /// floor(width × percent / 100), so width 100 at 5 percent needs 5. With a left run of 7 and a
    /// right run of 5 at X = 50, the span starts at 43 with length 13. On failure, start and length
    /// stay −1.
    /// </summary>
    private static bool TryGetHorizontalSpan(SelneNo.Point point, int[] pixels, int width, int color, int percent, out int start, out int length)
    {
        start = -1;
        length = -1;
        int minCount = (int)(width * percent / 100d);
        int leftCount = 0;
        int rightCount = 0;
        bool scanLeft = true;
        bool scanRight = true;
        int x = point.X;
        int rowStart = point.Y * width;
        // Scanning continues while either side still has pixels and stops early once both runs
        // have ended.
        for (int step = 1; x + step < width || x - step >= 0; step++)
        {
            if (!scanLeft && !scanRight)
            {
                break;
            }
            if (scanLeft)
            {
                if (x - step < 0 || pixels[rowStart + (x - step)] == color)
                {
                    scanLeft = false;
                }
                else
                {
                    leftCount++;
                }
            }
            if (scanRight)
            {
                if (x + step >= width || pixels[rowStart + (x + step)] == color)
                {
                    scanRight = false;
                }
                else
                {
                    rightCount++;
                }
            }
        }
        bool found = leftCount >= minCount && rightCount >= minCount;
        if (found)
        {
            start = point.X - leftCount;
            length = leftCount + 1 + rightCount;
        }
        return found;
    }

    /// <summary>
    /// Column form of TryGetHorizontalSpan: the up and down runs must each reach floor(height ×
    /// percent / 100), and the span is reported as a start row and a length.
    /// </summary>
    private static bool TryGetVerticalSpan(SelneNo.Point point, int[] pixels, int width, int height, int color, int percent, out int start, out int length)
    {
        start = -1;
        length = -1;
        int minCount = (int)(height * percent / 100d);
        int upCount = 0;
        int downCount = 0;
        bool scanUp = true;
        bool scanDown = true;
        int y = point.Y;
        int x = point.X;
        for (int step = 1; y + step < height || y - step >= 0; step++)
        {
            if (!scanUp && !scanDown)
            {
                break;
            }
            if (scanUp)
            {
                if (y - step < 0 || pixels[(y - step) * width + x] == color)
                {
                    scanUp = false;
                }
                else
                {
                    upCount++;
                }
            }
            if (scanDown)
            {
                if (y + step >= height || pixels[(y + step) * width + x] == color)
                {
                    scanDown = false;
                }
                else
                {
                    downCount++;
                }
            }
        }
        bool found = upCount >= minCount && downCount >= minCount;
        if (found)
        {
            start = point.Y - upCount;
            length = upCount + 1 + downCount;
        }
        return found;
    }

    /// <summary>
    /// All four diagonal runs must reach the smaller of the height-based and width-based counts, so
    /// 200×100 at 10 percent needs min(10, 20) = 10. Unlike the horizontal and vertical extent
    /// checks, a run that stops at the image edge early does not pass.
    /// </summary>
    private static bool HasDiagonalExtent(SelneNo.Point point, int[] pixels, int width, int height, int color, int percent)
    {
        int minCount = System.Math.Min((int)(height * percent / 100d), (int)(width * percent / 100d));
        int upLeftCount = 0;
        int upRightCount = 0;
        int downLeftCount = 0;
        int downRightCount = 0;
        bool scanUpLeft = true;
        bool scanUpRight = true;
        bool scanDownLeft = true;
        bool scanDownRight = true;
        int x = point.X;
        int y = point.Y;
        for (int step = 1; y + step < height || y - step >= 0 || x + step < width || x - step >= 0; step++)
        {
            if (!scanUpLeft && !scanUpRight && !scanDownRight && !scanDownLeft)
            {
                break;
            }
            if (scanUpLeft)
            {
                if (y - step < 0 || x - step < 0 || pixels[(y - step) * width + (x - step)] == color)
                {
                    scanUpLeft = false;
                }
                else
                {
                    upLeftCount++;
                }
            }
            if (scanUpRight)
            {
                if (y - step < 0 || x + step >= width || pixels[(y - step) * width + (x + step)] == color)
                {
                    scanUpRight = false;
                }
                else
                {
                    upRightCount++;
                }
            }
            if (scanDownLeft)
            {
                if (y + step >= height || x - step < 0 || pixels[(y + step) * width + (x - step)] == color)
                {
                    scanDownLeft = false;
                }
                else
                {
                    downLeftCount++;
                }
            }
            if (scanDownRight)
            {
                if (y + step >= height || x + step >= width || pixels[(y + step) * width + (x + step)] == color)
                {
                    scanDownRight = false;
                }
                else
                {
                    downRightCount++;
                }
            }
        }
        return upLeftCount >= minCount && downRightCount >= minCount && downLeftCount >= minCount && upRightCount >= minCount;
    }

    /// <summary>
    /// Scans at most limit steps each way. A side passes if its run reaches limit or touches the
    /// image edge, so with limit 5 a point at X = 2 whose left run is 2 passes because 2 − 2 = 0. A
    /// zero limit skips the loop and passes both sides.
    /// </summary>
    private static bool HasHorizontalExtent(SelneNo.Point point, int[] pixels, int width, int color, int percent)
    {
        int limit = (int)(width * percent / 100d);
        int leftCount = 0;
        int rightCount = 0;
        bool scanLeft = true;
        bool scanRight = true;
        int x = point.X;
        int rowStart = point.Y * width;
        for (int step = 1; (x + step < width || x - step >= 0) && step <= limit; step++)
        {
            if (!scanLeft && !scanRight)
            {
                break;
            }
            if (scanLeft)
            {
                if (x - step < 0 || pixels[rowStart + (x - step)] == color)
                {
                    scanLeft = false;
                }
                else
                {
                    leftCount++;
                }
            }
            if (scanRight)
            {
                if (x + step >= width || pixels[rowStart + (x + step)] == color)
                {
                    scanRight = false;
                }
                else
                {
                    rightCount++;
                }
            }
        }
        return (leftCount >= limit || x - leftCount <= 0) && (rightCount >= limit || x + rightCount >= width - 1);
    }

    /// <summary>
    /// Applies the same bounded test along the column, with the limit taken from height and the
    /// bottom edge at height − 1.
    /// </summary>
    private static bool HasVerticalExtent(SelneNo.Point point, int[] pixels, int width, int height, int color, int percent)
    {
        int limit = (int)(height * percent / 100d);
        int upCount = 0;
        int downCount = 0;
        bool scanUp = true;
        bool scanDown = true;
        int y = point.Y;
        int x = point.X;
        for (int step = 1; (y + step < height || y - step >= 0) && step <= limit; step++)
        {
            if (!scanUp && !scanDown)
            {
                break;
            }
            if (scanUp)
            {
                if (y - step < 0 || pixels[(y - step) * width + x] == color)
                {
                    scanUp = false;
                }
                else
                {
                    upCount++;
                }
            }
            if (scanDown)
            {
                if (y + step >= height || pixels[(y + step) * width + x] == color)
                {
                    scanDown = false;
                }
                else
                {
                    downCount++;
                }
            }
        }
        return (upCount >= limit || y - upCount <= 0) && (downCount >= limit || y + downCount >= height - 1);
    }
}
