/// <summary>
/// Derives default seed strokes for graph-cut auto masking from an earlier masking result and the
/// source image's edges. CollectStrokePoints traces each layer's contour with ContourTracer.bahd
/// and lays seed points between the two halves of that contour, split at the centroid's X. It
/// shifts seeds off the contour color, then grows them into stroke points inside long enough runs
/// of other colors. Canny edge points from a grayscale copy, plus the object strokes, become the
/// foreground strokes; background area points become the background strokes. Each scan reads one
/// ARGB array indexed y * width + x, where contour-colored pixels stop runs and percent values
/// become run lengths relative to width or height.
/// </summary>
internal static class MaskingHelper
{
    public static void ApplyGraphCutMask(SelneNo.RasterImage image, SelneNo.Masking.Options.AutoMaskingGraphCutOptions options, SelneNo.Masking.Result.MaskingResult maskingResult, int searchPercent, int areaPercent, int contourColor, int profileThreshold, byte lowThreshold, byte highThreshold, SelneNo.ProgressManagement.ProgressEventHandlerInfo progressInfo)
    {
        // Six progress steps are reserved to match the events raised below: five relative steps
        // and the closing Finalization event.
        ProgressTracker.TryExtendProgressRange(progressInfo, 6);
        // Layer 1 of the masking result is read as the object image and layer 0 as the background;
        // both images come from GetImage and are disposed by the finally blocks here, background
        // first.
        SelneNo.RasterImage objectImage = maskingResult[1].GetImage();
        try
        {
            ProgressTracker.TryRaiseProgressEvent(progressInfo, SelneNo.ProgressManagement.EventType.RelativeProgress);
            SelneNo.RasterImage backgroundImage = maskingResult[0].GetImage();
            try
            {
                ProgressTracker.TryRaiseProgressEvent(progressInfo, SelneNo.ProgressManagement.EventType.RelativeProgress);
                SelneNo.Point[] objectStrokes;
                SelneNo.Point[] backgroundStrokes;
                SelneNo.Point[] objectAreaPoints;
                SelneNo.Point[] backgroundAreaPoints;
                CollectStrokePoints(objectImage, backgroundImage, contourColor, searchPercent, areaPercent, out objectStrokes, out backgroundStrokes, out objectAreaPoints, out backgroundAreaPoints);

                ProgressTracker.TryRaiseProgressEvent(progressInfo, SelneNo.ProgressManagement.EventType.RelativeProgress);
                System.Collections.Generic.List<SelneNo.Point> foregroundStrokes = new System.Collections.Generic.List<SelneNo.Point>();

                // A same-size image backed by an in-memory PNG stream receives a copy of the
                // source pixels, so the graying and edge filtering below leave the caller's image
                // unchanged.
                SelneNo.RasterImage edgeImage = (SelneNo.RasterImage)SelneNo.Image.Create(new SelneNo.ImageOptions.PngOptions
                {
                    Source = new SelneNo.Sources.StreamSource(new System.IO.MemoryStream())
                }, image.Width, image.Height);

                try
                {
                    edgeImage.SaveArgb32Pixels(image.Bounds, image.LoadArgb32Pixels(image.Bounds));
                    edgeImage.Grayscale();
                    ProgressTracker.TryRaiseProgressEvent(progressInfo, SelneNo.ProgressManagement.EventType.RelativeProgress);
                    CannyEdgeFilter edgeFilter = new CannyEdgeFilter(new ByteGaussianBlurOptions(lowThreshold, highThreshold, 3.0));
                    // The Canny filter uses the same image as source and target, overwriting the
                    // grayscale copy with its edge result over the full bounds.
                    edgeFilter.ApplyCannyEdgeDetection(edgeImage, edgeImage, image.Bounds);
                    ProgressTracker.TryRaiseProgressEvent(progressInfo, SelneNo.ProgressManagement.EventType.RelativeProgress);
                    SelneNo.Rectangle edgeBounds = edgeImage.Bounds;
                    System.Collections.Generic.List<SelneNo.Rectangle> areas = new System.Collections.Generic.List<SelneNo.Rectangle>();
                    // The sampling area skips a 2-pixel border on every side; a 100 x 80 image at
                    // origin 0,0 gives the rectangle 2, 2, 96, 76.
                    areas.Add(new SelneNo.Rectangle(edgeBounds.X + 2, edgeBounds.Y + 2, edgeBounds.Width - 4, edgeBounds.Height - 4));
                    // The edge image, the single inset area and profileThreshold go to
                    // ImageProfileAnalyzer.CollectThresholdPoints together with the still-empty
                    // foregroundStrokes list, which is read again after the edge image is
                    // disposed.
                    ImageProfileAnalyzer.CollectThresholdPoints(edgeImage, areas, profileThreshold, foregroundStrokes);
                }
                finally
                {
                    if (edgeImage != null)
                    {
                        edgeImage.Dispose();
                    }
                }

                ProgressTracker.TryRaiseProgressEvent(progressInfo, SelneNo.ProgressManagement.EventType.Finalization);
                // Object strokes are appended after whatever the edge pass put in the list, so
                // both sources end up in the one foreground array.
                foregroundStrokes.AddRange(objectStrokes);
                options.SetDefaultForegroundStrokes(foregroundStrokes.ToArray());
                // The background receives the area points grown around the background strokes, not
                // the stroke points themselves.
                options.SetDefaultBackgroundStrokes(backgroundAreaPoints);
                // A masking area is passed on as the single object rectangle only when it is set
                // and differs from the whole image; an empty area or one equal to the image bounds
                // leaves the object rectangles as they were.
                if (options.GetDefaultMaskingArea() != image.Bounds && options.GetDefaultMaskingArea() != SelneNo.Rectangle.Empty)
                {
                    options.SetDefaultObjectsRectangles(new SelneNo.Rectangle[] { options.GetDefaultMaskingArea() });
                }
            }
            finally
            {
                if (backgroundImage != null)
                {
                    backgroundImage.Dispose();
                }
            }
        }
        finally
        {
            if (objectImage != null)
            {
                objectImage.Dispose();
            }
        }
    }

    /// <summary>
    /// Both layers must yield at least 4 stroke points; otherwise the search percent is halved and
    /// the whole collection is retried while the halved value stays above 1, with the recursive
    /// call overwriting every out array.
    /// </summary>
    private static void CollectStrokePoints(SelneNo.RasterImage objectImage, SelneNo.RasterImage backgroundImage, int contourColor, int percent, int areaPercent, out SelneNo.Point[] objectStrokes, out SelneNo.Point[] backgroundStrokes, out SelneNo.Point[] objectAreaPoints, out SelneNo.Point[] backgroundAreaPoints)
    {
        objectStrokes = FindCrossingStrokes(objectImage, contourColor, percent);
        backgroundStrokes = FindHorizontalStrokes(backgroundImage, contourColor, percent);
        if (objectStrokes.Length < 4 || backgroundStrokes.Length < 4)
        {
            percent /= 2;
            if (percent > 1)
            {
                CollectStrokePoints(objectImage, backgroundImage, contourColor, percent, areaPercent, out objectStrokes, out backgroundStrokes, out objectAreaPoints, out backgroundAreaPoints);
            }
        }

        // Area points are recomputed here after any recursion, using this call's halved percent.
        // Starting at 10 with too few strokes each time, the strokes come from the search at 2,
        // while the outermost call rebuilds the area points with 5.
        objectAreaPoints = FindAreaPoints(objectStrokes, objectImage, areaPercent, contourColor, percent);
        backgroundAreaPoints = FindAreaPoints(backgroundStrokes, backgroundImage, areaPercent, contourColor, percent);
    }

    /// <summary>
    /// Object-layer strokes: the contour stack from ContourTracer.bahd becomes crossing seed
    /// points, seeds on the contour color are moved to a free pixel by a widening search, and
    /// CollectStrokes grows them into stroke points.
    /// </summary>
    private static SelneNo.Point[] FindCrossingStrokes(SelneNo.RasterImage image, int contourColor, int percent)
    {
        int[] pixels = image.LoadArgb32Pixels(image.Bounds);
        System.Collections.Generic.List<SelneNo.Point> points = BuildCrossingPoints(ContourTracer.bahd(image, image.Bounds, pixels, contourColor));
        MovePointsOffColor(points, pixels, image.Width, image.Height, contourColor);
        return CollectStrokes(points, pixels, image.Width, image.Height, contourColor, percent);
    }

    /// <summary>
    /// Same pipeline as FindCrossingStrokes, applied to the background layer, except that
    /// BuildHorizontalPoints lays the seeds along horizontal lines.
    /// </summary>
    private static SelneNo.Point[] FindHorizontalStrokes(SelneNo.RasterImage image, int contourColor, int percent)
    {
        int[] pixels = image.LoadArgb32Pixels(image.Bounds);
        System.Collections.Generic.List<SelneNo.Point> points = BuildHorizontalPoints(ContourTracer.bahd(image, image.Bounds, pixels, contourColor));
        MovePointsOffColor(points, pixels, image.Width, image.Height, contourColor);
        return CollectStrokes(points, pixels, image.Width, image.Height, contourColor, percent);
    }

    /// <summary>
    /// Gathers every non-contour pixel within a box around each stroke point that also passes
    /// IsInsideArea. The box radius averages half the areaPercent share of width and of height:
    /// width 200, height 100 and areaPercent 10 give halves 10 and 5, so a radius of 7.
    /// </summary>
    private static SelneNo.Point[] FindAreaPoints(SelneNo.Point[] points, SelneNo.RasterImage image, double areaPercent, int contourColor, int percent)
    {
        int[] pixels = image.LoadArgb32Pixels(image.Bounds);
        int width = image.Width;
        int halfWidth = (int)(width * (areaPercent / 100.0) / 2.0);
        int halfHeight = (int)(image.Height * (areaPercent / 100.0) / 2.0);
        int radius = (halfWidth + halfHeight) / 2;
        System.Collections.Generic.List<SelneNo.Point> result = new System.Collections.Generic.List<SelneNo.Point>();
        for (int index = 0; index < points.Length; index++)
        {
            int minX;
            int maxX;
            int minY;
            int maxY;
            // The bounds from GeometryHelpers3.GetRingBounds must stay inside the image, since the
            // loops index pixels directly as y * width + x.
            GeometryHelpers3.GetRingBounds(points[index], width, image.Height, radius, out minX, out maxX, out minY, out maxY);
            for (int y = minY; y <= maxY; y++)
            {
                for (int x = minX; x <= maxX; x++)
                {
                    if (pixels[y * width + x] != contourColor && IsInsideArea(image, contourColor, percent, x, y, pixels))
                    {
                        // No duplicate check is made, so a pixel inside the boxes of two stroke
                        // points is added once per box.
                        result.Add(new SelneNo.Point(x, y));
                    }
                }
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// A pixel counts as inside only if it has clearance horizontally, then vertically, then on all
    /// four diagonals; each test runs only when the earlier ones passed.
    /// </summary>
    private static bool IsInsideArea(SelneNo.RasterImage image, int contourColor, int percent, int x, int y, int[] pixels)
    {
        bool inside = HasHorizontalClearance(new SelneNo.Point(x, y), pixels, image.Width, contourColor, percent);
        if (inside)
        {
            inside = HasVerticalClearance(new SelneNo.Point(x, y), pixels, image.Width, image.Height, contourColor, percent);
            if (inside)
            {
                inside = HasDiagonalClearance(new SelneNo.Point(x, y), pixels, image.Width, image.Height, contourColor, percent);
            }
        }

        return inside;
    }

    /// <summary>
    /// Builds seeds across the contour: the centroid first, then, for each point of one half, the
    /// midpoint and both quarter points of the segment to the nearest point of the other half,
    /// giving three points per pair.
    /// </summary>
    private static System.Collections.Generic.List<SelneNo.Point> BuildCrossingPoints(System.Collections.Generic.Stack<ItemLocation> locations)
    {
        System.Collections.Generic.List<SelneNo.Point> contour = new System.Collections.Generic.List<SelneNo.Point>();
        foreach (ItemLocation location in locations)
        {
            contour.Add(location.GetLocation());
        }

        SelneNo.Point center = GeometryHelpers3.GetCentroid(contour);
        System.Collections.Generic.List<SelneNo.Point> firstHalf;
        System.Collections.Generic.List<SelneNo.Point> secondHalf;
        GeometryHelpers3.SplitByX(contour, center.X, out firstHalf, out secondHalf);
        System.Collections.Generic.List<SelneNo.Point> result = new System.Collections.Generic.List<SelneNo.Point>();
        result.Add(new SelneNo.Point(center.X, center.Y));
        // Each half is densified once, and once more when it still has fewer than 10 points; 3
        // points grow to 5 and then 9, while a half with fewer than 2 points stays as it is.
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
            // For a first point 10,20 and nearest second point 50,40, the middle is 30,30, the
            // first quarter 20,25 and the second quarter 40,35.
            SelneNo.Point second = GeometryHelpers3.FindNearestPoint(first, secondHalf);
            int middleX = (first.X + second.X) / 2;
            int firstQuarterX = (first.X + middleX) / 2;
            int secondQuarterX = (middleX + second.X) / 2;
            int middleY = (first.Y + second.Y) / 2;
            int firstQuarterY = (first.Y + middleY) / 2;
            int secondQuarterY = (middleY + second.Y) / 2;
            result.Add(new SelneNo.Point(middleX, middleY));
            result.Add(new SelneNo.Point(firstQuarterX, firstQuarterY));
            result.Add(new SelneNo.Point(secondQuarterX, secondQuarterY));
        }

        return result;
    }

    /// <summary>
    /// Sorts the points by Y and inserts the integer midpoint between each adjacent pair, turning n
    /// points into 2n - 1. A null list or one with fewer than 2 points is left alone.
    /// </summary>
    private static void Densify(System.Collections.Generic.List<SelneNo.Point> points)
    {
        if (points == null || points.Count < 2)
        {
            return;
        }

        points.Sort((first, second) => first.Y.CompareTo(second.Y));
        int index = 1;
        while (index < points.Count)
        {
            SelneNo.Point current = points[index];
            SelneNo.Point previous = points[index - 1];
            int middleY = (current.Y + previous.Y) / 2;
            int middleX = (current.X + previous.X) / 2;
            points.Insert(index, new SelneNo.Point(middleX, middleY));
            // Stepping by 2 skips the midpoint just inserted: Y values 0, 10, 20 become 0, 5, 10,
            // 15, 20.
            index += 2;
        }
    }

    /// <summary>
    /// Works like BuildCrossingPoints, but each pair yields its midpoint plus four points on the
    /// midpoint's row, placed from each end at a quarter and a half of that end's X distance to the
    /// midpoint.
    /// </summary>
    private static System.Collections.Generic.List<SelneNo.Point> BuildHorizontalPoints(System.Collections.Generic.Stack<ItemLocation> locations)
    {
        System.Collections.Generic.List<SelneNo.Point> contour = new System.Collections.Generic.List<SelneNo.Point>();
        foreach (ItemLocation location in locations)
        {
            contour.Add(location.GetLocation());
        }

        SelneNo.Point center = GeometryHelpers3.GetCentroid(contour);
        System.Collections.Generic.List<SelneNo.Point> firstHalf;
        System.Collections.Generic.List<SelneNo.Point> secondHalf;
        GeometryHelpers3.SplitByX(contour, center.X, out firstHalf, out secondHalf);
        System.Collections.Generic.List<SelneNo.Point> result = new System.Collections.Generic.List<SelneNo.Point>();
        result.Add(new SelneNo.Point(center.X, center.Y));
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
            SelneNo.Point second = GeometryHelpers3.FindNearestPoint(first, secondHalf);
            int middleX = (first.X + second.X) / 2;
            int middleY = (first.Y + second.Y) / 2;
            int firstSpan = middleX - first.X;
            int secondSpan = second.X - middleX;
            result.Add(new SelneNo.Point(middleX, middleY));
            // For first 10,20 and second 50,40 both spans are 20, so the points 15,30, 20,30,
            // 45,30 and 40,30 follow the midpoint 30,30.
            result.Add(new SelneNo.Point(first.X + firstSpan / 4, middleY));
            result.Add(new SelneNo.Point(first.X + firstSpan / 2, middleY));
            result.Add(new SelneNo.Point(second.X - secondSpan / 4, middleY));
            result.Add(new SelneNo.Point(second.X - secondSpan / 2, middleY));
        }

        return result;
    }

    private static void MovePointsOffColor(System.Collections.Generic.List<SelneNo.Point> points, int[] pixels, int width, int height, int contourColor)
    {
        for (int index = 0; index < points.Count; index++)
        {
            points[index] = MovePointOffColor(points[index], pixels, width, height, contourColor);
        }
    }

    /// <summary>
    /// Returns the point unchanged when its pixel is not the contour color. Otherwise it searches
    /// boxes of growing radius from 1 and returns the first free pixel, scanning rows from minY and
    /// columns from minX. The point must lie inside the image, since its pixel is read directly.
    /// </summary>
    private static SelneNo.Point MovePointOffColor(SelneNo.Point point, int[] pixels, int width, int height, int contourColor)
    {
        if (pixels[point.Y * width + point.X] != contourColor)
        {
            return point;
        }

        bool withinImage = true;
        int radius = 1;
        while (withinImage)
        {
            int minX;
            int maxX;
            int minY;
            int maxY;
            GeometryHelpers3.GetRingBounds(point, width, height, radius, out minX, out maxX, out minY, out maxY);
            for (int y = minY; y <= maxY; y++)
            {
                for (int x = minX; x <= maxX; x++)
                {
                    if (pixels[y * width + x] != contourColor)
                    {
                        return new SelneNo.Point(x, y);
                    }
                }
            }

            radius++;
            // The search continues while any side of the box still lies inside the image; once all
            // four sides have passed the edges without a free pixel, the original point is
            // returned.
            withinImage = point.X + radius < width || point.X - radius >= 0 || point.Y + radius < height || point.Y - radius >= 0;
        }

        return point;
    }

    /// <summary>
    /// Grows every seed into nearby stroke points through CollectNearPoint, all into one shared
    /// list, then drops repeats while keeping first-seen order.
    /// </summary>
    private static SelneNo.Point[] CollectStrokes(System.Collections.Generic.List<SelneNo.Point> points, int[] pixels, int width, int height, int contourColor, int percent)
    {
        System.Collections.Generic.List<SelneNo.Point> found = new System.Collections.Generic.List<SelneNo.Point>();
        for (int index = 0; index < points.Count; index++)
        {
            CollectNearPoint(points[index], pixels, width, height, contourColor, found, percent);
        }

        System.Collections.Generic.List<SelneNo.Point> unique = new System.Collections.Generic.List<SelneNo.Point>();
        foreach (SelneNo.Point point in found)
        {
            if (!unique.Contains(point))
            {
                unique.Add(point);
            }
        }

        return unique.ToArray();
    }

    /// <summary>
    /// Searches rings of growing index around the point, as GeometryHelpers3.GetRingPoints builds
    /// them with percent, for candidates sitting in a long enough horizontal run. From each
    /// candidate's span centers it takes up to two points not yet in result or in this call's
    /// additions.
    /// </summary>
    private static void CollectNearPoint(SelneNo.Point point, int[] pixels, int width, int height, int contourColor, System.Collections.Generic.List<SelneNo.Point> result, int percent)
    {
        if (result == null)
        {
            result = new System.Collections.Generic.List<SelneNo.Point>();
        }

        System.Collections.Generic.List<SelneNo.Point> added = new System.Collections.Generic.List<SelneNo.Point>();
        int ring = 0;
        while (true)
        {
            System.Collections.Generic.List<SelneNo.Point> ringPoints = GeometryHelpers3.GetRingPoints(point, width, height, ring, percent);
            foreach (SelneNo.Point candidate in ringPoints)
            {
                System.Collections.Generic.List<SelneNo.Point> spanPoints = null;
                int spanStart;
                int spanLength;
                if (TryGetHorizontalSpan(candidate, pixels, width, contourColor, percent, out spanStart, out spanLength))
                {
                    spanPoints = FindSpanCenters(pixels, width, height, contourColor, spanStart, spanLength, candidate, percent);
                }

                if (spanPoints != null && spanPoints.Count > 0)
                {
                    // The span center is the middle of the candidate's horizontal run: start 31
                    // and length 49 give X 55 on the candidate's row.
                    SelneNo.Point spanCenter = new SelneNo.Point(spanStart + spanLength / 2, candidate.Y);
                    System.Collections.Generic.List<SelneNo.Point> used = new System.Collections.Generic.List<SelneNo.Point>();
                    // Each pass asks FindUnusedNeighbor for one point relative to the candidate
                    // and one relative to the span center. Points already taken are marked used
                    // and the pass repeats; the loop ends as soon as a new point is added or every
                    // span point is used.
                    while (used.Count < spanPoints.Count)
                    {
                        bool addedNew = false;
                        SelneNo.Point nearCandidate = GeometryHelpers3.FindUnusedNeighbor(candidate, spanPoints, used);
                        if (result.Contains(nearCandidate) || added.Contains(nearCandidate))
                        {
                            used.Add(nearCandidate);
                        }
                        else
                        {
                            added.Add(nearCandidate);
                            addedNew = true;
                        }

                        SelneNo.Point nearCenter = GeometryHelpers3.FindUnusedNeighbor(spanCenter, spanPoints, used);
                        if (result.Contains(nearCenter) || added.Contains(nearCenter))
                        {
                            used.Add(nearCenter);
                        }
                        else
                        {
                            added.Add(nearCenter);
                            addedNew = true;
                        }

                        if (addedNew)
                        {
                            break;
                        }
                    }
                }
            }

            // Ring growth ends once this ring has added a point, or when GetRingPoints returns
            // none; these are the only exits from the loop.
            if (added.Count > 0 || ringPoints.Count == 0)
            {
                break;
            }

            ring++;
        }

        // New points join result only after the whole ring search, so repeats within one call are
        // caught through the added list.
        result.AddRange(added);
    }

    /// <summary>
    /// For each column of the horizontal span, finds the middle of that column's vertical run when
    /// it is long enough both ways, then keeps the middles that CheckCenter accepts. minDistance is
    /// half the percent share of width: width 200 and percent 10 give 20 / 2 = 10.
    /// </summary>
    private static System.Collections.Generic.List<SelneNo.Point> FindSpanCenters(int[] pixels, int width, int height, int contourColor, int spanStart, int spanLength, SelneNo.Point point, int percent)
    {
        System.Collections.Generic.List<SelneNo.Point> result = new System.Collections.Generic.List<SelneNo.Point>();
        System.Collections.Generic.List<SelneNo.Point> accepted = new System.Collections.Generic.List<SelneNo.Point>();
        System.Collections.Generic.List<SelneNo.Point> centers = new System.Collections.Generic.List<SelneNo.Point>();
        int minDistance = (int)(width * percent / 100.0) / 2;
        int spanEnd = spanStart + spanLength;
        for (int x = spanStart; x < spanEnd; x++)
        {
            SelneNo.Point column = new SelneNo.Point(x, point.Y);
            int columnStart;
            int columnLength;
            if (TryGetVerticalSpan(column, pixels, width, height, contourColor, percent, out columnStart, out columnLength))
            {
                centers.Add(new SelneNo.Point(column.X, columnStart + columnLength / 2));
            }
        }

        foreach (SelneNo.Point center in centers)
        {
            CheckCenter(pixels, width, height, contourColor, center.X, center.Y, minDistance, percent, accepted);
        }

        if (accepted.Count > 0)
        {
            result.AddRange(accepted);
        }

        return result;
    }

    /// <summary>
    /// Accepts a point in a long enough horizontal run at least minDistance from both ends of that
    /// run. Above percent 2 it must also have diagonal clearance at half the percent, so percent 10
    /// tests diagonals with 5; percent 2 or less skips that test.
    /// </summary>
    private static void CheckCenter(int[] pixels, int width, int height, int contourColor, int x, int y, int minDistance, int percent, System.Collections.Generic.List<SelneNo.Point> accepted)
    {
        SelneNo.Point point = new SelneNo.Point(x, y);
        int spanStart;
        int spanLength;
        if (TryGetHorizontalSpan(point, pixels, width, contourColor, percent, out spanStart, out spanLength))
        {
            bool farFromStart = x - spanStart >= minDistance;
            bool farFromEnd = spanStart + spanLength - x >= minDistance;
            if (farFromStart && farFromEnd)
            {
                if (percent > 2)
                {
                    if (HasDiagonalClearance(point, pixels, width, height, contourColor, percent / 2))
                    {
                        accepted.Add(point);
                    }
                }
                else
                {
                    accepted.Add(point);
                }
            }
        }
    }

    /// <summary>
    /// Walks left and right along the row until the contour color or the image edge stops each
    /// side, counting free pixels; both counts must reach the percent share of width, and the
    /// point's own pixel is not checked. Width 200 and percent 5 give minRun 10: at x 50, with
    /// contour pixels at 30 and 80, the runs are 19 and 29, so the span starts at 31 with length
    /// 49.
    /// </summary>
    private static bool TryGetHorizontalSpan(SelneNo.Point point, int[] pixels, int width, int contourColor, int percent, out int spanStart, out int spanLength)
    {
        spanStart = -1;
        spanLength = -1;
        // When width * percent is under 100 the cast yields 0, and any point passes the length
        // test.
        int minRun = (int)(width * percent / 100.0);
        int leftRun = 0;
        int rightRun = 0;
        bool searchLeft = true;
        bool searchRight = true;
        int x = point.X;
        int y = point.Y;
        for (int step = 1; x + step < width || x - step >= 0; step++)
        {
            if (!searchLeft && !searchRight)
            {
                break;
            }

            if (searchLeft)
            {
                if (x - step < 0)
                {
                    searchLeft = false;
                }
                else if (pixels[y * width + (x - step)] != contourColor)
                {
                    leftRun++;
                }
                else
                {
                    searchLeft = false;
                }
            }

            if (searchRight)
            {
                if (x + step >= width)
                {
                    searchRight = false;
                }
                else if (pixels[y * width + (x + step)] != contourColor)
                {
                    rightRun++;
                }
                else
                {
                    searchRight = false;
                }
            }
        }

        bool found = leftRun >= minRun && rightRun >= minRun;
        if (found)
        {
            spanStart = point.X - leftRun;
            spanLength = leftRun + 1 + rightRun;
        }

        return found;
    }

    /// <summary>
    /// Vertical counterpart of TryGetHorizontalSpan: it uses height for the minimum run and returns
    /// the start row and length of the column's free run.
    /// </summary>
    private static bool TryGetVerticalSpan(SelneNo.Point point, int[] pixels, int width, int height, int contourColor, int percent, out int spanStart, out int spanLength)
    {
        spanStart = -1;
        spanLength = -1;
        int minRun = (int)(height * percent / 100.0);
        int upRun = 0;
        int downRun = 0;
        bool searchUp = true;
        bool searchDown = true;
        int y = point.Y;
        int x = point.X;
        for (int step = 1; y + step < height || y - step >= 0; step++)
        {
            if (!searchUp && !searchDown)
            {
                break;
            }

            if (searchUp)
            {
                if (y - step < 0)
                {
                    searchUp = false;
                }
                else if (pixels[(y - step) * width + x] != contourColor)
                {
                    upRun++;
                }
                else
                {
                    searchUp = false;
                }
            }

            if (searchDown)
            {
                if (y + step >= height)
                {
                    searchDown = false;
                }
                else if (pixels[(y + step) * width + x] != contourColor)
                {
                    downRun++;
                }
                else
                {
                    searchDown = false;
                }
            }
        }

        bool found = upRun >= minRun && downRun >= minRun;
        if (found)
        {
            spanStart = point.Y - upRun;
            spanLength = upRun + 1 + downRun;
        }

        return found;
    }

    /// <summary>
    /// Walks the four diagonals and requires each free run to reach the smaller of the percent
    /// shares of height and width. Unlike the horizontal and vertical clearance checks, reaching
    /// the image edge does not count as clear: with minRun 5, a free point at 3,3 stops up-left
    /// after 3 steps and fails.
    /// </summary>
    private static bool HasDiagonalClearance(SelneNo.Point point, int[] pixels, int width, int height, int contourColor, int percent)
    {
        int minRun = System.Math.Min((int)(height * percent / 100.0), (int)(width * percent / 100.0));
        int upLeftRun = 0;
        int upRightRun = 0;
        int downLeftRun = 0;
        int downRightRun = 0;
        bool searchUpLeft = true;
        bool searchUpRight = true;
        bool searchDownLeft = true;
        bool searchDownRight = true;
        int y = point.Y;
        int x = point.X;
        for (int step = 1; y + step < height || y - step >= 0 || x + step < width || x - step >= 0; step++)
        {
            if (!searchUpLeft && !searchUpRight && !searchDownRight && !searchDownLeft)
            {
                break;
            }

            if (searchUpLeft)
            {
                if (y - step < 0 || x - step < 0)
                {
                    searchUpLeft = false;
                }
                else if (pixels[(y - step) * width + (x - step)] != contourColor)
                {
                    upLeftRun++;
                }
                else
                {
                    searchUpLeft = false;
                }
            }

            if (searchUpRight)
            {
                if (y - step < 0 || x + step >= width)
                {
                    searchUpRight = false;
                }
                else if (pixels[(y - step) * width + (x + step)] != contourColor)
                {
                    upRightRun++;
                }
                else
                {
                    searchUpRight = false;
                }
            }

            if (searchDownLeft)
            {
                if (y + step >= height || x - step < 0)
                {
                    searchDownLeft = false;
                }
                else if (pixels[(y + step) * width + (x - step)] != contourColor)
                {
                    downLeftRun++;
                }
                else
                {
                    searchDownLeft = false;
                }
            }

            if (searchDownRight)
            {
                if (y + step >= height || x + step >= width)
                {
                    searchDownRight = false;
                }
                else if (pixels[(y + step) * width + (x + step)] != contourColor)
                {
                    downRightRun++;
                }
                else
                {
                    searchDownRight = false;
                }
            }
        }

        return upLeftRun >= minRun && downRightRun >= minRun && downLeftRun >= minRun && upRightRun >= minRun;
    }

    /// <summary>
    /// Checks a limited stretch to the left and right. Each side passes if it stays free for the
    /// percent share of width, or if its free run reaches the image edge first. Width 200 and
    /// percent 5 give 10 steps; a point at x 4 with a free row passes on the left after 4 steps
    /// because the run reached column 0.
    /// </summary>
    private static bool HasHorizontalClearance(SelneNo.Point point, int[] pixels, int width, int contourColor, int percent)
    {
        int maxRun = (int)(width * percent / 100.0);
        int leftRun = 0;
        int rightRun = 0;
        bool searchLeft = true;
        bool searchRight = true;
        int x = point.X;
        int y = point.Y;
        // The step cap means runs never exceed maxRun, so nothing beyond that distance is read; a
        // maxRun of 0 skips the loop, and the check passes.
        for (int step = 1; (x + step < width || x - step >= 0) && step <= maxRun; step++)
        {
            if (!searchLeft && !searchRight)
            {
                break;
            }

            if (searchLeft)
            {
                if (x - step < 0)
                {
                    searchLeft = false;
                }
                else if (pixels[y * width + (x - step)] != contourColor)
                {
                    leftRun++;
                }
                else
                {
                    searchLeft = false;
                }
            }

            if (searchRight)
            {
                if (x + step >= width)
                {
                    searchRight = false;
                }
                else if (pixels[y * width + (x + step)] != contourColor)
                {
                    rightRun++;
                }
                else
                {
                    searchRight = false;
                }
            }
        }

        return (leftRun >= maxRun || x - leftRun <= 0) && (rightRun >= maxRun || x + rightRun >= width - 1);
    }

    /// <summary>
    /// Vertical counterpart of HasHorizontalClearance: the run limit comes from height, and
    /// reaching the top or bottom row counts as clear.
    /// </summary>
    private static bool HasVerticalClearance(SelneNo.Point point, int[] pixels, int width, int height, int contourColor, int percent)
    {
        int maxRun = (int)(height * percent / 100.0);
        int upRun = 0;
        int downRun = 0;
        bool searchUp = true;
        bool searchDown = true;
        int y = point.Y;
        int x = point.X;
        for (int step = 1; (y + step < height || y - step >= 0) && step <= maxRun; step++)
        {
            if (!searchUp && !searchDown)
            {
                break;
            }

            if (searchUp)
            {
                if (y - step < 0)
                {
                    searchUp = false;
                }
                else if (pixels[(y - step) * width + x] != contourColor)
                {
                    upRun++;
                }
                else
                {
                    searchUp = false;
                }
            }

            if (searchDown)
            {
                if (y + step >= height)
                {
                    searchDown = false;
                }
                else if (pixels[(y + step) * width + x] != contourColor)
                {
                    downRun++;
                }
                else
                {
                    searchDown = false;
                }
            }
        }

        return (upRun >= maxRun || y - upRun <= 0) && (downRun >= maxRun || y + downRun >= height - 1);
    }
}
