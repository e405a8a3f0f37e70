/*
 * Rasterizes a cached outline into a Canvas, converting font units to pixels from the point size,
 * the resolution and unitsPerEm. Render first scales the advance width, ascender and descender. If
 * edge detection is on and hint groups exist, it snaps every hint to the pixel grid (AlignToGrid)
 * and then moves the outline points onto the snapped hints (ApplyHints), which changes the cached
 * page's hints and outline in place. If hole filling is on, DrawOutline walks the elements with a
 * pen position, samples lines and cubic curves, and sets a pixel for each sample whose position
 * inside its pixel fits a window chosen by direction. Every switch, threshold and step size is
 * read from the AutoMaskingDefaults singleton.
 */
using System;

internal sealed class SeriesRenderer
{
    private CachedPage page;
    private int pointSize;
    private double resolution;

    public SeriesRenderer(CachedPage page, int pointSize, double resolution)
    {
        this.page = page;
        this.pointSize = pointSize;
        this.resolution = resolution;
    }

    public Canvas Render()
    {
        Canvas canvas = new Canvas(pointSize, resolution);
        int unitsPerEm = page.GetUnitsPerEm();
        double pixelSize = canvas.GetPixelSize();
        // Each metric is multiplied by pixelSize and truncated to int before the integer division
        // by unitsPerEm. Example: advance 1000, pixelSize 16.5 and unitsPerEm 2048 give (int)16500
        // / 2048 = 8, and the remainder is dropped.
        canvas.SetAdvanceWidth((int)(page.GetAdvanceWidth() * pixelSize) / unitsPerEm);
        canvas.SetAscender((int)(page.GetAscender() * pixelSize) / unitsPerEm);
        canvas.SetDescender((int)(page.GetDescender() * pixelSize) / unitsPerEm);
        if (AutoMaskingDefaults.GetInstance().GetEnableEdgeDetection())
        {
            // With no hint groups, hinting is skipped and the outline coordinates stay as they
            // are.
            if (page.GetHintGroups().Count > 0)
            {
                foreach (ShapeList group in page.GetHintGroups())
                {
                    // Every group is snapped before any outline point moves, because ApplyHints
                    // and AdjustX read the bases and velocities that AlignToGrid stores in the
                    // hints.
                    AlignToGrid(group, canvas);
                }

                ApplyHints(page.GetOutline().GetEntries());
            }
        }

        // Drawing does not depend on hinting: with edge detection off, the outline is drawn with
        // its original coordinates.
        if (AutoMaskingDefaults.GetInstance().GetEnableHoleFilling())
        {
            DrawOutline(page.GetOutline(), canvas, unitsPerEm, pixelSize);
        }

        return canvas;
    }

    /// <summary>
    /// Pixels per em is resolution × pointSize / 72. Example: resolution 96 and pointSize 12 give
    /// 16, so a value of 1024 with 2048 units per em gives 8. The result is truncated toward zero
    /// but returned as a double.
    /// </summary>
    public double ScaleToPixels(double value)
    {
        double factor = resolution * pointSize / 72d;
        return (int)(value * factor / page.GetUnitsPerEm());
    }

    /// <summary>
    /// A PointD2 only moves the pen. A BarElement or Point2D2 draws a straight line from the pen to
    /// its point, and a CoordinatePair draws a cubic curve through its three points that ends at
    /// the third. After each drawing element the pen moves to that element's end point.
    /// </summary>
    private void DrawOutline(CloneableCollection outline, Canvas canvas, int unitsPerEm, double pixelSize)
    {
        // The pen starts at (0, 0), so a drawing element that comes before any PointD2 starts at
        // the origin.
        double lastX = 0d;
        double lastY = 0d;
        foreach (ICloneablePath element in outline.GetEntries())
        {
            PointD2 move = element as PointD2;
            if (move != null)
            {
                lastX = move.GetX();
                lastY = move.GetY();
            }

            BarElement bar = element as BarElement;
            if (bar != null)
            {
                DrawLine(canvas, pixelSize, unitsPerEm, lastX, lastY, bar.GetX(), bar.GetY());
                lastX = bar.GetX();
                lastY = bar.GetY();
            }

            Point2D2 line = element as Point2D2;
            if (line != null)
            {
                DrawLine(canvas, pixelSize, unitsPerEm, lastX, lastY, line.GetX(), line.GetY());
                lastX = line.GetX();
                lastY = line.GetY();
            }

            CoordinatePair curve = element as CoordinatePair;
            if (curve != null)
            {
                PlotCurve(canvas, pixelSize, unitsPerEm, lastX, lastY, curve.GetX1(), curve.GetY1(), curve.GetX2(), curve.GetY2(), curve.GetX3(), curve.GetY3());
                lastX = curve.GetX3();
                lastY = curve.GetY3();
            }
        }
    }

    /// <summary>
    /// Samples the line at steps of the configured weight in font units, and interpolates the other
    /// coordinate linearly. The first two samples are only recorded as previous points, so plotting
    /// begins with the third, and each direction flag compares a sample with the one before it.
    /// Example: x from 0 to 10 with weight 2 samples 0, 2, 4, 6, 8, 10 and plots 4, 6, 8, 10.
    /// </summary>
    private void DrawLine(Canvas canvas, double pixelSize, int unitsPerEm, double startX, double startY, double endX, double endY)
    {
        double prevX = 0d;
        double prevY = 0d;
        int index = 0;
        // A line with equal x values would divide by zero in the interpolation, so it is stepped
        // along y instead. A zero-length line takes one sample and plots nothing.
        if (startX != endX)
        {
            double x = startX;
            // The loop test flips with the direction, so lines in either direction are covered;
            // the step sign at the end of the body follows the same test.
            while (endX > startX ? x <= endX : x >= endX)
            {
                double y = (endY - startY) * ((x - startX) / (endX - startX)) + startY;
                if (index > 1)
                {
                    PlotLinePoint(canvas, pixelSize, unitsPerEm, x, y, x > prevX, y > prevY);
                }

                prevX = x;
                prevY = y;
                index++;
                x += endX > startX ? AutoMaskingDefaults.GetInstance().GetWeight() : -AutoMaskingDefaults.GetInstance().GetWeight();
            }

            return;
        }

        double currentY = startY;
        while (endY > startY ? currentY <= endY : currentY >= endY)
        {
            if (index > 1)
            {
                PlotLinePoint(canvas, pixelSize, unitsPerEm, startX, currentY, startX > prevX, currentY > prevY);
            }

            prevX = startX;
            prevY = currentY;
            index++;
            currentY += endY > startY ? AutoMaskingDefaults.GetInstance().GetWeight() : -AutoMaskingDefaults.GetInstance().GetWeight();
        }
    }

    /// <summary>
    /// Evaluates the cubic Bézier in power form: cx, bx and ax (and the y counterparts) make x(t) =
    /// ax·t³ + bx·t² + cx·t + startX equal to the Bernstein form of the four points. t runs evenly
    /// from 0 to 1 over MaxLimit steps, so both ends are sampled, and as in DrawLine the first two
    /// samples are not plotted. Example: 5 steps give increment 0.25, so t takes the values 0,
    /// 0.25, 0.5, 0.75 and 1, and plotting starts at t = 0.5.
    /// </summary>
    public void PlotCurve(Canvas canvas, double pixelSize, int unitsPerEm, double startX, double startY, double control1X, double control1Y, double control2X, double control2Y, double endX, double endY)
    {
        double prevX = 0d;
        double prevY = 0d;
        double cx = 3d * (control1X - startX);
        double cy = 3d * (control1Y - startY);
        double bx = 3d * (control2X - control1X) - cx;
        double by = 3d * (control2Y - control1Y) - cy;
        double ax = endX - startX - cx - bx;
        double ay = endY - startY - cy - by;
        int steps = (int)AutoMaskingDefaults.GetInstance().GetMaxLimit();
        double increment = 1d / (steps - 1d);
        for (int i = 0; i < steps; i++)
        {
            double t = i * increment;
            double x = ax * Math.Pow(t, 3d) + bx * Math.Pow(t, 2d) + cx * t + startX;
            double y = ay * Math.Pow(t, 3d) + by * Math.Pow(t, 2d) + cy * t + startY;
            if (i > 1)
            {
                PlotCurvePoint(canvas, pixelSize, unitsPerEm, x, y, x > prevX, y > prevY);
            }

            prevX = x;
            prevY = y;
        }
    }

    /// <summary>
    /// Sets the pixel that contains the sample only if the sample's fractional position fits a
    /// window chosen by direction. Rising in both axes needs fracX &gt; 0.2 and fracY &lt; 0.5;
    /// rising y with falling x needs fracX &gt; 0.3 and fracY &gt; 0.5. The debug-output switch
    /// inverts both flags before the window is chosen. Example: pixel position (4.6, 7.3) on a line
    /// rising in both axes has fracX 0.6 and fracY 0.3, so pixel (4, 7) is set.
    /// </summary>
    private static void PlotLinePoint(Canvas canvas, double pixelSize, int unitsPerEm, double x, double y, bool risingX, bool risingY)
    {
        if (AutoMaskingDefaults.GetInstance().GetEnableDebugOutput())
        {
            risingX = !risingX;
            risingY = !risingY;
        }

        double pixelX = x * pixelSize / unitsPerEm;
        double pixelY = y * pixelSize / unitsPerEm;
        // The int cast truncates toward zero, so Math.Abs keeps the fraction in [0, 1) for
        // negative coordinates as well.
        double fracX = Math.Abs(pixelX - (int)pixelX);
        double fracY = Math.Abs(pixelY - (int)pixelY);
        if (risingY && risingX)
        {
            if (fracX > 0.2 && fracY < 0.5)
            {
                canvas.SetPixel((int)pixelX, (int)pixelY);
            }
        }
        else if (risingY && !risingX)
        {
            if (fracX > 0.3 && fracY > 0.5)
            {
                canvas.SetPixel((int)pixelX, (int)pixelY);
            }
        }
        else if (!risingY && risingX)
        {
            if (fracX < 0.7 && fracY < 0.5)
            {
                canvas.SetPixel((int)pixelX, (int)pixelY);
            }
        }
        else if (fracX < 0.9 && fracY > 0.5)
        {
            canvas.SetPixel((int)pixelX, (int)pixelY);
        }
    }

    /// <summary>
    /// Works like PlotLinePoint with curve-specific windows: fracX &gt; 0.2 and fracY &lt; 0.3 when
    /// both axes rise, 0.5 and 0.5 when only y rises, 0.7 and 0.5 when only x rises, and fracX &lt;
    /// 0.6 with fracY &gt; 0.5 otherwise.
    /// </summary>
    private static void PlotCurvePoint(Canvas canvas, double pixelSize, int unitsPerEm, double x, double y, bool risingX, bool risingY)
    {
        if (AutoMaskingDefaults.GetInstance().GetEnableDebugOutput())
        {
            risingX = !risingX;
            risingY = !risingY;
        }

        double pixelX = x * pixelSize / unitsPerEm;
        double pixelY = y * pixelSize / unitsPerEm;
        double fracX = Math.Abs(pixelX - (int)pixelX);
        double fracY = Math.Abs(pixelY - (int)pixelY);
        if (risingY && risingX)
        {
            if (fracX > 0.2 && fracY < 0.3)
            {
                canvas.SetPixel((int)pixelX, (int)pixelY);
            }
        }
        else if (risingY && !risingX)
        {
            if (fracX > 0.5 && fracY > 0.5)
            {
                canvas.SetPixel((int)pixelX, (int)pixelY);
            }
        }
        else if (!risingY && risingX)
        {
            if (fracX < 0.7 && fracY < 0.5)
            {
                canvas.SetPixel((int)pixelX, (int)pixelY);
            }
        }
        else if (fracX < 0.6 && fracY > 0.5)
        {
            canvas.SetPixel((int)pixelX, (int)pixelY);
        }
    }

    /// <summary>
    /// Moves each hinted outline point in place. y is fitted through the element's BoundedRange
    /// hints first, then x through its Segment2 hints using the new y, because AdjustX compares
    /// that y with other elements. Elements whose hint list (GetLink, GetTag or GetAnchor) is null
    /// are left unchanged, and for a curve all three points are adjusted in order.
    /// </summary>
    private void ApplyHints(ElementList elements)
    {
        foreach (ICloneablePath element in elements)
        {
            PointD2 move = element as PointD2;
            if (move != null)
            {
                if (move.GetLink() == null)
                {
                    continue;
                }

                move.SetY(FitCoordinate(move, move.GetLink(), move.GetY()));
                move.SetX(AdjustX(move, move.GetLink(), move.GetX(), move.GetY(), page.GetOutline().GetEntries()));
                // Each type branch ends in continue, so an element is handled by one branch only.
                continue;
            }

            BarElement bar = element as BarElement;
            if (bar != null)
            {
                if (bar.GetLink() == null)
                {
                    continue;
                }

                bar.SetY(FitCoordinate(bar, bar.GetLink(), bar.GetY()));
                bar.SetX(AdjustX(bar, bar.GetLink(), bar.GetX(), bar.GetY(), page.GetOutline().GetEntries()));
                continue;
            }

            CoordinatePair curve = element as CoordinatePair;
            if (curve != null)
            {
                if (curve.GetTag() == null)
                {
                    continue;
                }

                curve.SetY1(FitCoordinate(curve, curve.GetTag(), curve.GetY1()));
                curve.SetX1(AdjustX(curve, curve.GetTag(), curve.GetX1(), curve.GetY1(), page.GetOutline().GetEntries()));
                curve.SetY2(FitCoordinate(curve, curve.GetTag(), curve.GetY2()));
                curve.SetX2(AdjustX(curve, curve.GetTag(), curve.GetX2(), curve.GetY2(), page.GetOutline().GetEntries()));
                curve.SetY3(FitCoordinate(curve, curve.GetTag(), curve.GetY3()));
                curve.SetX3(AdjustX(curve, curve.GetTag(), curve.GetX3(), curve.GetY3(), page.GetOutline().GetEntries()));
                continue;
            }

            Point2D2 line = element as Point2D2;
            if (line != null && line.GetAnchor() != null)
            {
                line.SetY(FitCoordinate(line, line.GetAnchor(), line.GetY()));
                line.SetX(AdjustX(line, line.GetAnchor(), line.GetX(), line.GetY(), page.GetOutline().GetEntries()));
            }
        }
    }

    /// <summary>
    /// Returns x as normalized by the first Segment2 hint whose range contains it. If color
    /// matching is on and x lies outside a segment, it searches for another element at nearly the
    /// same y (within MinObjectSize) that lies on the opposite side of the segment at a nearly
    /// equal gap. At the first match it shifts that element's x by the segment's velocity and
    /// returns x shifted by the same amount. Otherwise x comes back unchanged.
    /// </summary>
    private double AdjustX(ICloneablePath element, ShapeList hints, double x, double y, ElementList elements)
    {
        double distance = 0d;
        bool before = false;
        double otherDistance;
        bool otherBefore;
        foreach (IRangeSet hint in hints)
        {
            Segment2 segment = hint as Segment2;
            if (segment == null)
            {
                continue;
            }

            // A containing segment wins at once, before any later segment or neighbour search is
            // tried.
            if (segment.IsInRange(x))
            {
                return segment.Normalize(x);
            }

            if (!AutoMaskingDefaults.GetInstance().GetEnableColorMatching())
            {
                continue;
            }

            MeasureGap(segment, x, out distance, out before);
            double minSize = AutoMaskingDefaults.GetInstance().GetMinObjectSize();
            foreach (ICloneablePath other in elements)
            {
                // ReferenceEquals skips the element being adjusted, so it is never paired with
                // itself.
                if (ReferenceEquals(other, element))
                {
                    continue;
                }

                PointD2 move = other as PointD2;
                if (move != null)
                {
                    if (!NearEqualCheck.IsNear(y, move.GetY(), minSize))
                    {
                        continue;
                    }

                    MeasureGap(segment, move.GetX(), out otherDistance, out otherBefore);
                    // Example: for a segment with origin 100 and width 20, x 90 has a gap of 10
                    // before it, and a neighbour at x 130 has a gap of 10 after it. The two lie on
                    // opposite sides, so both move by the velocity when IsNear accepts the gaps.
                    if (before == otherBefore || !NearEqualCheck.IsNear(Math.Abs(distance), Math.Abs(otherDistance), minSize))
                    {
                        continue;
                    }

                    move.SetX(move.GetX() + segment.GetVelocity());
                    return x + segment.GetVelocity();
                }

                BarElement bar = other as BarElement;
                if (bar != null)
                {
                    if (!NearEqualCheck.IsNear(y, bar.GetY(), minSize))
                    {
                        continue;
                    }

                    MeasureGap(segment, bar.GetX(), out otherDistance, out otherBefore);
                    if (before == otherBefore || !NearEqualCheck.IsNear(Math.Abs(distance), Math.Abs(otherDistance), minSize))
                    {
                        continue;
                    }

                    bar.SetX(bar.GetX() + segment.GetVelocity());
                    return x + segment.GetVelocity();
                }

                Point2D2 line = other as Point2D2;
                if (line != null && NearEqualCheck.IsNear(y, line.GetY(), minSize))
                {
                    MeasureGap(segment, line.GetX(), out otherDistance, out otherBefore);
                    if (before != otherBefore && NearEqualCheck.IsNear(Math.Abs(distance), Math.Abs(otherDistance), minSize))
                    {
                        line.SetX(line.GetX() + segment.GetVelocity());
                        return x + segment.GetVelocity();
                    }
                }
            }
        }

        return x;
    }

    /// <summary>
    /// Reports how far value lies outside [origin, origin + width]. If value is below the origin,
    /// before is true and the gap is measured to the origin. Otherwise the gap is measured from the
    /// far end and is negative when value lies inside.
    /// </summary>
    private static void MeasureGap(Segment2 segment, double value, out double distance, out bool before)
    {
        before = false;
        if (value < segment.GetOrigin())
        {
            before = true;
            distance = segment.GetOrigin() - value;
            return;
        }

        distance = value - (segment.GetOrigin() + segment.GetWidth());
    }

    /// <summary>
    /// Returns value as normalized by the first BoundedRange hint that contains it, or returns it
    /// unchanged; Segment2 hints are ignored here.
    /// </summary>
    private static double FitCoordinate(ICloneablePath element, ShapeList hints, double value)
    {
        foreach (IRangeSet hint in hints)
        {
            BoundedRange range = hint as BoundedRange;
            if (range == null || !range.IsInRange(value))
            {
                continue;
            }

            return range.Normalize(value);
        }

        return value;
    }

    /// <summary>
    /// Snaps each hint to whole pixels. Whichever edge (start or end, in pixels) lies closer to a
    /// pixel boundary is rounded, the base is rebuilt from that edge in font units plus the
    /// threshold, and delta or velocity records how far the base moved. With region growing on, a
    /// hint that spans more than one pixel and exceeds a whole pixel count by less than half a
    /// pixel is resized to that count minus MinObjectSize. An end-snapped hint then has its base
    /// shifted as well.
    /// </summary>
    private void AlignToGrid(ShapeList hints, Canvas canvas)
    {
        int unitsPerEm = page.GetUnitsPerEm();
        double pixelSize = canvas.GetPixelSize();
        // unitsPerPixel is the number of font units per pixel; for example, 2048 units per em at
        // pixelSize 16 gives 128.
        double unitsPerPixel = unitsPerEm / pixelSize;
        foreach (IRangeSet hint in hints)
        {
            BoundedRange range = hint as BoundedRange;
            if (range != null)
            {
                double start = range.GetMinimum() * pixelSize / unitsPerEm;
                double roundedStart = Math.Round(start);
                double end = (range.GetMinimum() + range.GetExtent()) * pixelSize / unitsPerEm;
                double roundedEnd = Math.Round(end);
                double threshold = AutoMaskingDefaults.GetInstance().GetThreshold();
                bool snappedStart;
                // Example: a start at 3.1 px and an end at 7.6 px are 0.1 and 0.4 from their
                // rounded values, so the start snaps to 3. Ties go to the end branch.
                if (Math.Abs(start - roundedStart) < Math.Abs(end - roundedEnd))
                {
                    // The threshold is negated for a negative extent here and for a positive
                    // extent in the end branch, so in both branches the snapped edge moves toward
                    // the other end of the range.
                    if (range.GetExtent() < 0d)
                    {
                        threshold = -threshold;
                    }

                    range.SetBase(unitsPerEm * roundedStart / pixelSize + threshold);
                    range.SetDelta(range.GetBase() - range.GetMinimum());
                    snappedStart = true;
                }
                else
                {
                    if (range.GetExtent() > 0d)
                    {
                        threshold = -threshold;
                    }

                    range.SetBase(unitsPerEm * roundedEnd / pixelSize - range.GetExtent() + threshold);
                    range.SetDelta(range.GetBase() - range.GetMinimum());
                    snappedStart = false;
                }

                if (!AutoMaskingDefaults.GetInstance().GetEnableRegionGrowing() || !(Math.Abs(range.GetLength()) > unitsPerPixel))
                {
                    continue;
                }

                int pixels = (int)(range.GetLength() / unitsPerPixel);
                // A negative length gives a negative pixel count and stops here. Example: with
                // unitsPerPixel 128, a length of 300 gives 2 pixels with 44 left over, which is
                // under 64, so the extent becomes 256 minus MinObjectSize; a length of 330 leaves
                // 74 and is not resized.
                if (pixels <= 0 || !(range.GetLength() - pixels * unitsPerPixel < unitsPerPixel / 2d))
                {
                    continue;
                }

                range.SetExtent(pixels * unitsPerPixel - AutoMaskingDefaults.GetInstance().GetMinObjectSize());
                if (range.GetLength() < 0d)
                {
                    range.SetExtent(-range.GetExtent());
                }

                // A start-snapped hint keeps its base. An end-snapped hint moves its base by the
                // gap between its length and its new extent, signed by the direction of the
                // length.
                if (snappedStart)
                {
                    continue;
                }

                double shift = Math.Abs(range.GetLength() - range.GetExtent());
                range.SetBase(range.GetBase() + (range.GetLength() > 0d ? shift : -shift));
                continue;
            }

            // Segment2 hints follow the same steps with origin, span and width, and they store the
            // shift in velocity, which AdjustX later adds to paired neighbours.
            Segment2 segment = hint as Segment2;
            if (segment != null)
            {
                double start = segment.GetOrigin() * pixelSize / unitsPerEm;
                double roundedStart = Math.Round(start);
                double end = (segment.GetOrigin() + segment.GetSpan()) * pixelSize / unitsPerEm;
                double roundedEnd = Math.Round(end);
                double threshold = AutoMaskingDefaults.GetInstance().GetThreshold();
                bool snappedStart;
                if (Math.Abs(start - roundedStart) < Math.Abs(end - roundedEnd))
                {
                    if (segment.GetSpan() < 0d)
                    {
                        threshold = -threshold;
                    }

                    segment.SetBaseOrigin(unitsPerEm * roundedStart / pixelSize + threshold);
                    segment.SetVelocity(segment.GetBaseOrigin() - segment.GetOrigin());
                    snappedStart = true;
                }
                else
                {
                    if (segment.GetSpan() > 0d)
                    {
                        threshold = -threshold;
                    }

                    segment.SetBaseOrigin(unitsPerEm * roundedEnd / pixelSize - segment.GetSpan() + threshold);
                    segment.SetVelocity(segment.GetBaseOrigin() - segment.GetOrigin());
                    snappedStart = false;
                }

                if (AutoMaskingDefaults.GetInstance().GetEnableRegionGrowing() && Math.Abs(segment.GetWidth()) > unitsPerPixel)
                {
                    int pixels = (int)(segment.GetWidth() / unitsPerPixel);
                    // pixels > 0 rules out negative widths, as in the BoundedRange branch.
                    if (pixels > 0 && segment.GetWidth() - pixels * unitsPerPixel < unitsPerPixel / 2d)
                    {
                        segment.SetSpan(pixels * unitsPerPixel - AutoMaskingDefaults.GetInstance().GetMinObjectSize());
                        if (segment.GetWidth() < 0d)
                        {
                            segment.SetSpan(-segment.GetSpan());
                        }

                        if (!snappedStart)
                        {
                            double shift = Math.Abs(segment.GetWidth() - segment.GetSpan());
                            segment.SetBaseOrigin(segment.GetBaseOrigin() + (segment.GetWidth() > 0d ? shift : -shift));
                        }
                    }
                }
            }
        }
    }
}
