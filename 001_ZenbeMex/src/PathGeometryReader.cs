/*
 * Reads a point count, a point array (compressed or plain) and a flag array from its record
 * parameters, then turns them into figures made of line and Bezier segments. OnCreated fills the
 * arrays, and GetPaths builds the figures once and caches them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;


internal sealed class PathGeometryReader : RecordParser4 {
    private int pointCount;
    private PathPointFlag[] pointFlags;
    private PointF[] points;
    private readonly bool isCompressed;
    private List<PathFigure> cachedPaths;
    public PathGeometryReader(bool compressed) {
        this.isCompressed = compressed;
    }
    protected override void OnCreated() {
        this.GetParameters().bgwt();
        this.SetPointCount(this.GetParameters().ReadInt32());
		this.SetPoints(isCompressed ? this.GetParameters().bgwv(this.PointCount()) : this.GetParameters().bgwu(this.PointCount()));
        this.SetPointFlags(this.GetParameters().bgww(this.PointCount()));
    }

    /// <summary>
    /// The start point is used only on the first call; later calls return the cached list whatever
    /// point they pass.
    /// </summary>
    public List<PathFigure> GetPaths(PointF start) {
        if (this.cachedPaths == null)
		{
			this.cachedPaths = this.BuildPaths(start);
			return this.cachedPaths;
		}
		return this.cachedPaths;
    }

    private List<PathFigure> BuildPaths(PointF start) {
        PathFigure figure;
        int index;
        PointF point, current;
        PathPointFlag flags;
        List<PathFigure> result = new List<PathFigure>();
        current = start;
        figure = new PathFigure();
        index = 0;
        // Bounds the walk by the shortest of the count and the two arrays, so a count larger than
        // the data never indexes past either array.
        int limit = Math.Min(this.PointCount(), Math.Min(this.Points().Length, this.PointFlags().Length));
        while (index < limit) {
            flags = this.PointFlags()[index];
            point = this.Points()[index++];
            bool closes = (flags & PathPointFlag.Closed) == PathPointFlag.Closed;
            bool endsFigure = closes;
            // Flags are tested in the order MoveTo, LineTo, CurveTo, so a point that carries
            // several takes the first match. A move ends the current figure unless MathUtil.efpg
            // holds for the old and new points.
            if ((flags & PathPointFlag.MoveTo) == PathPointFlag.MoveTo) {
                if (!MathUtil.efpg(current, point)) {
                    endsFigure = true;
                }
                current = point;
            } else if ((flags & PathPointFlag.LineTo) == PathPointFlag.LineTo) {
                figure.coph(current, point);
                current = point;
            } else if ((flags & PathPointFlag.CurveTo) == PathPointFlag.CurveTo) {
                // A curve needs two more points after its first control point. With limit 4 and
                // index 3 only one is left, so the walk stops and the partial curve is dropped.
                if (index + 1 >= limit)
                    break;
                PointF end;
                PointF control2 = this.Points()[index++];
                end = this.Points()[index++];
                figure.copk().Add(new BezierSegment2(current, point, control2, end));
                current = end;
            }
            // An empty figure is never emitted; a move or close on it just carries on into the
            // same figure.
            if (endsFigure && figure.copj() > 0) {
                if (closes) {
                    figure.coph(true);
                }
                result.Add(figure);
                figure = new PathFigure();
            }
        }
        // Keeps the last open figure, including one cut short by a truncated curve.
        if (figure.copj() > 0)
            result.Add(figure);
        return result;
    }
    public int PointCount() {
        return this.pointCount;
    }
    private void SetPointCount(int value) {
        this.pointCount = value;
    }
    public PathPointFlag[] PointFlags() {
        return this.pointFlags;
    }
    private void SetPointFlags(PathPointFlag[] value) {
        this.pointFlags = value;
    }
    public PointF[] Points() {
        return this.points;
    }
    private void SetPoints(PointF[] value) {
        this.points = value;
    }
    public bool HasNoPoints() {
        return this.PointCount() == 0;
    }
}
