/*
 * Turns a list of outline samples into a path of closed figures, negating every y value it emits.
 * Samples whose cyht() and cyhv() are both false act as curve control points, and cyhu() marks the
 * last sample of a contour. The sample that opened the current contour is kept in figureStart, so
 * each contour can end with a line back to it. The bounding fields are stored only for callers,
 * and BuildPath does not read them.
 */
using Aspose.Rendering;
using System.Drawing;
internal sealed class PathBuilder4 {
    private ChannelSample figureStart;
    private readonly PathSegmentList points;
    private short left;
    private short top;
    private short right;
    private short bottom;
    /// <summary>
    /// The list receives 1024 / unitsPerEm as a float, so a unitsPerEm of 0 yields an infinite
    /// factor rather than an exception.
    /// </summary>
    public PathBuilder4(int unitsPerEm) {
        points = new PathSegmentList(1024f / unitsPerEm);
    }
    public short GetLeft() {
        return left;
    }
    public void SetLeft(short value) {
        left = value;
    }
    public short GetTop() {
        return top;
    }
    public void SetTop(short value) {
        top = value;
    }
    public short GetRight() {
        return right;
    }
    public void SetRight(short value) {
        right = value;
    }
    public short GetBottom() {
        return bottom;
    }
    public void SetBottom(short value) {
        bottom = value;
    }
    public PathSegmentList GetPoints() {
        return points;
    }
    public GarmenixPath BuildPath() {
        ChannelSample current;
        int index;
        ChannelSample previous;
        GarmenixPathFigure figure;
        ChannelSample next;
        GarmenixPath path = new GarmenixPath();
        figure = new GarmenixPathFigure();
        figureStart = points[0];
        figureStart.cyhw(true);
        previous = figureStart;
        figure.AddChild(new GarmenixPolyLineSegment(new float[]{figureStart.cyhr(), -figureStart.cyhs()}));
        // The loop runs one step past the last sample. On that step, and after a contour's last
        // sample, ReplaceFigureStart returns the stored contour start as current and records
        // points[index] as the next contour's start.
        for (index = 1; index <= points.SegmentCount(); index++) {
            current = index >= points.SegmentCount() || previous.cyhu() ? ReplaceFigureStart(points[index]) : points[index];
            if (!(current.cyht() || current.cyhv())) {
                // The same substitution applies here: past the end, or when current ends a
                // contour, the curve ends at the stored contour start.
                next = index + 1 >= points.SegmentCount() || current.cyhu() ? ReplaceFigureStart(points[index + 1]) : points[index + 1];
                // When the following sample lies on the curve, it ends a quadratic segment, and
                // index is advanced past it.
                if (next.cyht()) {
                    figure.AddChild(new BezierNode(new PointF(previous.cyhr(), -previous.cyhs()), new PointF(current.cyhr(), -current.cyhs()), new PointF(next.cyhr(), -next.cyhs())));
                    previous = current;
                    current = next;
                    index++;
                }
                else {
                    // When two control points come in a row, a point halfway between them is
                    // synthesised and used as the curve end. For example, current (10,20) and next
                    // (20,30) give dx = dy = 5 and a midpoint at (15,25).
                    ChannelSample midpoint;
                    int dx = GeneralUtils.RoundToInt((next.cyhr() - current.cyhr()) / 2f);
                    int dy = GeneralUtils.RoundToInt((next.cyhs() - current.cyhs()) / 2f);
                    midpoint = new ChannelSample(dx, dy, current.cyhr() + dx, current.cyhs() + dy, true, false);
                    figure.AddChild(new BezierNode(new PointF(previous.cyhr(), -previous.cyhs()), new PointF(current.cyhr(), -current.cyhs()), new PointF(midpoint.cyhr(), -midpoint.cyhs())));
                    previous = current;
                    current = midpoint;
                }
            } else {
                figure.AddChild(new GarmenixPolyLineSegment(new float[]{current.cyhr(), -current.cyhs()}));
            }
            // In both curve branches, previous has already moved to the control sample, so this
            // test checks that sample's contour-end flag.
            if (previous.cyhu()) {
                figure = CloseFigure(figure, path);
                if (index < points.SegmentCount()) {
                    current = points[index];
                }
            }
            previous = current;
        }
        // Ends the last contour with a line back to its start before closing it.
        if (figureStart != null) {
            figure.AddChild(new GarmenixPolyLineSegment(new float[]{figureStart.cyhr(), -figureStart.cyhs()}));
        }
        CloseFigure(figure, path);
        return path;
    }
    /// <summary>
    /// Marks the figure closed, appends it to the path and returns a fresh empty figure for the
    /// next contour.
    /// </summary>
    private static GarmenixPathFigure CloseFigure(GarmenixPathFigure figure, GarmenixPath path) {
        figure.SetClosed(true);
        path.AddChild(figure);
        return new GarmenixPathFigure();
    }
    /// <summary>
    /// Returns the old start. A null sample leaves figureStart unchanged, but the old start is
    /// still returned.
    /// </summary>
    private ChannelSample ReplaceFigureStart(ChannelSample sample) {
        ChannelSample previousStart = figureStart;
        if (sample != null) {
            figureStart = sample;
            figureStart.cyhw(true);
        }
        return previousStart;
    }
}
