/*
 * Stores an arc as the location and size of its bounding rectangle plus start and sweep angles,
 * all left at empty or zero by the parameterless constructor.
 */
using System.Drawing;

internal sealed class ArcBounds
{
    private PointF location = PointF.Empty;
    private SizeF size = SizeF.Empty;
    private double startAngle;
    private double sweepAngle;

    public ArcBounds()
    {
    }

    public ArcBounds(RectangleF bounds, double startAngle, double sweepAngle)
    {
        location = bounds.Location;
        size = bounds.Size;
        this.startAngle = startAngle;
        this.sweepAngle = sweepAngle;
    }

    /// <summary>
    /// Describes a whole ellipse: start angle 0, sweep 360.
    /// </summary>
    public ArcBounds(RectangleF bounds)
        : this(bounds, 0, 360d)
    {
    }
}
