/*
 * Turns three points into four curve points. The points a and g become the start and the end. Each
 * control point is computed per coordinate by Interpolate, from its endpoint toward the middle
 * point b.
 */
using System.Drawing;

// ReSharper disable once CheckNamespace
internal partial struct TriangleCorners
{
    private PointF start;
    private PointF startControl;
    private PointF endControl;
    private PointF end;

    public TriangleCorners(PointF a, PointF b, PointF g)
    {
        this.start = a;
        this.startControl = new PointF(Interpolate(a.X, b.X), Interpolate(a.Y, b.Y));
        this.endControl = new PointF(Interpolate(g.X, b.X), Interpolate(g.Y, b.Y));
        this.end = g;
    }
}
