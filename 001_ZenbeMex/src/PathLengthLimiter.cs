/*
 * Finds the point that lies a given distance along a path figure. CollinearityFilter.Attach drives
 * this tracker over the path's segments, and the base class adds up each segment's length. At the
 * first segment where the running total reaches the limit, the point is interpolated within that
 * segment and false is returned. If the path is shorter than the limit, foundPoint stays
 * PointF.Empty.
 */
using ZenbeMex.Drawing;
using System.Drawing;

internal sealed class PathLengthLimiter : ShapeOffsetTracker
{
    private readonly float lengthLimit;
    private bool limitReached;

    private PointF foundPoint = PointF.Empty;

    private PathLengthLimiter(float maxLength)
    {
        lengthLimit = maxLength;
    }

    public static PointF FindPointAtLength(PathFigure path, float maxLength)
    {
        PathLengthLimiter inst = new PathLengthLimiter(maxLength);
        CollinearityFilter.Attach(path, inst);

        return inst.foundPoint;
    }

    public override bool Contains(PointF startPoint, PointF endPoint)
    {
        base.Contains(startPoint, endPoint);

        if (AccumulatedOffset() >= lengthLimit)
        {
            foundPoint = GeometryHelper3.evjc(startPoint, endPoint, LastStep() - (AccumulatedOffset() - lengthLimit));
            limitReached = true;
            return false;
        }

        return true;
    }

    public override bool Contains(PointF startPoint, PointF controlPoint1, PointF controlPoint2, PointF endPoint)
    {
        base.Contains(startPoint, controlPoint1, controlPoint2, endPoint);

        if (AccumulatedOffset() >= lengthLimit)
        {
            // The fraction of the last segment still needed; e.g. steps of 4 and then 6 with a
            // limit of 7 give (6 - 3) / 6 = 0.5.
            float ratio = (LastStep() - (AccumulatedOffset() - lengthLimit)) / LastStep();
            foundPoint = GeometryHelper3.evjb(startPoint, controlPoint1, controlPoint2, endPoint, ratio);

            limitReached = true;
            return false;
        }

        return true;
    }
}
