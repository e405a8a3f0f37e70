/// <summary>
/// Turns a list of plotted points into closed path figures. On-curve points become line segments
/// and off-curve points become quadratic Bezier segments; two off-curve points in a row get an
/// implied on-curve midpoint. Y is negated for every emitted coordinate, and the point list is
/// created with the scale 1024/unitsPerEm. contourStart holds the first point of the current
/// contour, so each contour can be closed back to it. BuildPath reads points[0], so the list must
/// not be empty.
/// </summary>
internal sealed class CurvePathBuilder {
    private PlotPoint contourStart;
    private readonly CurvePointList points;
    public CurvePathBuilder(int unitsPerEm) {
        points = new CurvePointList(1024f / unitsPerEm);
    }
    public CurvePointList GetCurves() {
        return points;
    }
    public Aspose.Rendering.GarmenixPath BuildPath() {
        PlotPoint current;
        int index;
        PlotPoint previous;
        Aspose.Rendering.GarmenixPathFigure figure;
        PlotPoint next;
        Aspose.Rendering.GarmenixPath path = new Aspose.Rendering.GarmenixPath();
        figure = new Aspose.Rendering.GarmenixPathFigure();
        // Marks the first point as a contour start, so the first branch below treats it as a line
        // target when a contour wraps back to it.
        contourStart = points[0];
        contourStart.SetStart(true);
        previous = contourStart;
        float[] startCoordinates = new float[2];
        startCoordinates[0] = contourStart.GetX();
        startCoordinates[1] = -contourStart.GetY();
        ((Aspose.Rendering.GarmenixCompositeNode)figure).AddChild((Aspose.Rendering.GarmenixNode)new Aspose.Rendering.GarmenixPolyLineSegment(startCoordinates));
        float[] lineCoordinates;
        PlotPoint midpoint;
        float[] closeCoordinates;
        for (index = 1; index <= points.GetCount(); index++) {
            // At a contour end, SwapStart substitutes the saved start point and records the next
            // contour's start, so the contour returns to its first point.
            current = index >= points.GetCount() || previous.IsEndOfContour() ? this.SwapStart(points[index]) : points[index];
            if (current.IsOnCurve() || current.IsStart()) {
                lineCoordinates = new float[2];
                lineCoordinates[0] = current.GetX();
                lineCoordinates[1] = -current.GetY();
                ((Aspose.Rendering.GarmenixCompositeNode)figure).AddChild((Aspose.Rendering.GarmenixNode)new Aspose.Rendering.GarmenixPolyLineSegment(lineCoordinates));
            } else {
                next = index + 1 >= points.GetCount() || current.IsEndOfContour() ? this.SwapStart(points[index + 1]) : points[index + 1];
                // An off-curve point followed by an on-curve point forms one quadratic segment,
                // and index++ skips the consumed end point.
                if (next.IsOnCurve()) {
                    ((Aspose.Rendering.GarmenixCompositeNode)figure).AddChild((Aspose.Rendering.GarmenixNode)new BezierSegment2(new System.Drawing.PointF((float)previous.GetX(), (float)(-previous.GetY())), new System.Drawing.PointF((float)current.GetX(), (float)(-current.GetY())), new System.Drawing.PointF((float)next.GetX(), (float)(-next.GetY()))));
                    previous = current;
                    current = next;
                    index++;
                } else {
                    // The implied point lies halfway to the next off-curve point: current (100,0)
                    // and next (200,50) give midpoint (150,25), which becomes the start of the
                    // following curve.
                    int halfDx = StringUtil.Round((double)((next.GetX() - current.GetX()) / 2f));
                    int halfDy = StringUtil.Round((double)((next.GetY() - current.GetY()) / 2f));
                    midpoint = new PlotPoint(halfDx, halfDy, current.GetX() + halfDx, current.GetY() + halfDy, true, false);
                    ((Aspose.Rendering.GarmenixCompositeNode)figure).AddChild((Aspose.Rendering.GarmenixNode)new BezierSegment2(new System.Drawing.PointF((float)previous.GetX(), (float)(-previous.GetY())), new System.Drawing.PointF((float)current.GetX(), (float)(-current.GetY())), new System.Drawing.PointF((float)midpoint.GetX(), (float)(-midpoint.GetY()))));
                    previous = current;
                    current = midpoint;
                }
            }
            // When a contour ends, its figure is added to the path and a fresh figure is started
            // for the next contour.
            if (previous.IsEndOfContour()) {
                figure = CloseFigure(figure, path);
                if (index < points.GetCount()) {
                    current = points[index];
                }
            }
            previous = current;
        }
        // Closes the last figure back to its contour start before adding it to the path.
        if (contourStart != null) {
            closeCoordinates = new float[2];
            closeCoordinates[0] = contourStart.GetX();
            closeCoordinates[1] = -contourStart.GetY();
            ((Aspose.Rendering.GarmenixCompositeNode)figure).AddChild((Aspose.Rendering.GarmenixNode)new Aspose.Rendering.GarmenixPolyLineSegment(closeCoordinates));
        }
        CloseFigure(figure, path);
        return path;
    }
    private static Aspose.Rendering.GarmenixPathFigure CloseFigure(Aspose.Rendering.GarmenixPathFigure figure, Aspose.Rendering.GarmenixPath path) {
        figure.SetClosed(true);
        ((Aspose.Rendering.GarmenixCompositeNode)path).AddChild((Aspose.Rendering.GarmenixNode)figure);
        return new Aspose.Rendering.GarmenixPathFigure();
    }
    /// <summary>
    /// Returns the old start and records the given point as the new start. A null point leaves the
    /// current start in place.
    /// </summary>
    private PlotPoint SwapStart(PlotPoint point) {
        PlotPoint previousStart = contourStart;
        if (point != null) {
            contourStart = point;
            contourStart.SetStart(true);
        }
        return previousStart;
    }
}
