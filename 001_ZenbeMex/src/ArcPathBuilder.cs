/*
 * Builds a filled outline for a run of points, each drawn as a circle whose diameter is
 * ComputeSize().Width. A single point becomes one circle. With several points, each consecutive
 * pair becomes one closed figure that wraps both circles and the two outer tangent lines between
 * them, and that figure is added to the cached fill's path. AddArc turns every arc into a
 * polyline, with its point density set by GetSegmentCount and the unit converter.
 */
using System;
using System.Drawing;

internal sealed class ArcPathBuilder : ShapeLayoutBase
{
    public ArcPathBuilder(ScaledPen pen, PathOptions options, IShapeTransform transform, ContextOptions2 contextOptions) : base(pen, options, transform, contextOptions)
    {
    }
    
    protected override DrawingShape BuildMultiLayout()
    {
        // MoveNext is called once before the loop to load the first point. The loop then pairs
        // each new point with the previous one, carrying the end point and radius forward as the
        // next start.
        ChildNodes.MoveNext();
        PointF start = ChildNodes.GetCurrent();
        // The radius is half of ComputeSize().Width, and it is re-read after every MoveNext rather
        // than reused from the first point.
        float startRadius = this.ComputeSize().Width / 2.0f;
        PointF end;
        float endRadius;
        while (ChildNodes.MoveNext())
        {
            end = ChildNodes.GetCurrent();
            endRadius = this.ComputeSize().Width / 2.0f;
            PathFigure figure = this.BuildSegment(start, startRadius, end, endRadius);
            this.GetCachedFill().GetPath().GetFigures().Add(figure);
            start = end;
            startRadius = endRadius;
        }
        
        // With exactly two points a single segment was built and the cached fill is returned as
        // is; every other count goes through GetTransformedFill.
        if (ChildNodes.GetPointCount() == 2)
        {
            return this.GetCachedFill();
        }
        
        return this.GetTransformedFill();
    }
    
    private PathFigure BuildSegment(PointF start, float startRadius, PointF end, float endRadius)
    {
        float radiusDelta, distanceSquared, sweep;
        PathFigure figure;
        float distance = GeometryHelper3.Distance(start, end);
        radiusDelta = startRadius - endRadius;
        // When one circle lies inside the other (centre distance at most |r1 - r2|), no outer
        // tangents exist and the square root below would get a negative argument, so only the
        // larger circle is drawn. Ties go to the end circle. This branch also catches coincident
        // centres, which would otherwise divide by a zero distanceSquared.
        if (distance <= Math.Abs(radiusDelta))
        {
            if (!(startRadius > endRadius))
            {
                return this.BuildCircle(end, endRadius);
            }
            
            return this.BuildCircle(start, startRadius);
        }
        
        float radiusRatio = endRadius / startRadius;
        float dx = end.X - start.X;
        float dy = end.Y - start.Y;
        distanceSquared = distance * distance;
        // This is the length of an outer tangent between its two touching points, found by
        // Pythagoras from the centre distance and the radius difference.
        float tangentLength = (float)Math.Sqrt((double)(distanceSquared - radiusDelta * radiusDelta));
        float deltaDx = radiusDelta * dx;
        float deltaDy = radiusDelta * dy;
        float tangentDx = tangentLength * dx;
        float tangentDy = tangentLength * dy;
        float startAngle, endAngle;
        // The tangent points on the start circle are offset = (Δr·d ± h·d⊥)·r1/D², where d is the
        // centre difference and d⊥ is d turned a quarter turn. Point 2 takes the other sign and is
        // scaled by r2/r1 onto the end circle at the same angle, because radii drawn to a common
        // tangent are parallel. Example: start (0,0) r 2 and end (10,0) r 1 give h≈9.95, point 1
        // (0.2, 1.99) and point 2 (10.1, -0.995).
        float offsetX1 = (deltaDx - tangentDy) * startRadius / distanceSquared;
        float offsetY1 = (deltaDy + tangentDx) * startRadius / distanceSquared;
        float tangentX1 = start.X + offsetX1;
        float tangentY1 = start.Y + offsetY1;
        float offsetX2 = (deltaDx + tangentDy) * startRadius / distanceSquared;
        float offsetY2 = (deltaDy - tangentDx) * startRadius / distanceSquared;
        float tangentX2 = end.X + offsetX2 * radiusRatio;
        float tangentY2 = end.Y + offsetY2 * radiusRatio;
        figure = new PathFigure();
        startAngle = GetAngle(tangentX1, tangentY1, start.X, start.Y);
        endAngle = GetAngle(tangentX2, tangentY2, end.X, end.Y);
        // The sweep runs in the direction of increasing angle from point 1 to point 2, wrapped
        // into [0, 2π). In the example startAngle≈1.47 and endAngle≈4.81, so the larger circle
        // gets a sweep of about 3.34 and the smaller one 2π - 3.34 ≈ 2.94.
        sweep = endAngle - startAngle;
        if (sweep < 0f)
        {
            sweep += 6.2831855f;
        }
        
        this.AddArc(figure, startAngle, sweep, start.X, start.Y, startRadius);
        // The second arc starts at the angle where the first one stopped and covers the rest of
        // the turn, ending at startAngle + 2π. Closing the figure then draws the two straight
        // tangent lines between the arcs.
        this.AddArc(figure, endAngle, (float)(6.283185307179586 - sweep), end.X, end.Y, endRadius);
        figure.SetClosed(true);
        return figure;
    }
    
    /// <summary>
    /// Returns the angle of (x, y) around the centre, moved from Atan2's range into [0, 2π). A
    /// sweep found by subtracting two such angles therefore needs at most one wrap.
    /// </summary>
    private static float GetAngle(float x, float y, float centerX, float centerY)
    {
        float dx = x - centerX;
        float angle = (float)Math.Atan2((double)(y - centerY), (double)dx);
        if (angle < 0f)
        {
            angle += 6.2831855f;
        }
        
        return angle;
    }
    
    protected override DrawingShape BuildSingleLayout()
    {
        ChildNodes.MoveNext();
        SizeF size = this.ComputeSize();
        float radius = size.Width / 2.0f;
        this.GetCachedFill().GetPath().GetFigures().Add(this.BuildCircle(ChildNodes.GetCurrent(), radius));
        return this.GetCachedFill();
    }
    
    private void AddArc(PathFigure figure, float startAngle, float sweep, float centerX, float centerY, float radius)
    {
        // The full-turn segment count is scaled by the share of a turn the sweep covers and
        // rounded up, with a floor of 3. Example: 23 for a full turn and a sweep of π gives
        // ceil(11.5) = 12.
        int segmentCount = this.GetSegmentCount(radius);
        segmentCount = (int)Math.Ceiling(segmentCount * (Math.Abs(sweep) / 6.283185307179586));
        segmentCount = segmentCount < 3 ? 3 : segmentCount;
        float step = sweep / segmentCount;
        PointList2 points = new PointList2(segmentCount + 1);
        // For a full circle the last point would repeat the first at 2π, so one point fewer is
        // emitted. The step was computed before this decrement, so the spacing stays even and the
        // closed figure joins the ends.
        if (MathUtil.AreEqual(6.2831855f, sweep))
        {
            segmentCount--;
        }
        
        for (int i = 0; i <= segmentCount; i++)
        {
            float angle = step * i + startAngle;
            double cos = Math.Cos((double)angle);
            double sin = Math.Sin((double)angle);
            float pointX = (float)(centerX + radius * cos);
            float pointY = (float)(centerY + radius * sin);
            points.Add(new PointF(pointX, pointY));
        }
        
        figure.AddPoints(points, false);
    }
    
    private int GetSegmentCount(float radius)
    {
        // The radius is first divided by the unit converter cast to int, so the 0.2 tolerance
        // applies in those units. The acos value is the angle per segment: a Clamp01 result of
        // 0.98 gives acos(0.96)≈0.284 rad, and ceil(2π/0.284) = 23 segments per full turn.
        radius /= (int)this.GetUnitConverter();
        double step = Math.Acos((double)(2f * MathUtil.Clamp01(1f - 0.2f / radius) - 1f));
        return (int)Math.Ceiling(6.283185307179586 / step);
    }
    
    private PathFigure BuildCircle(PointF center, float radius)
    {
        PathFigure figure = new PathFigure();
        figure.SetClosed(true);
        this.AddArc(figure, 0f, 6.2831855f, center.X, center.Y, radius);
        return figure;
    }
}
