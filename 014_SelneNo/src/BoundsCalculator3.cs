/*
 * Computes an axis-aligned bounding rectangle. GetBounds seeds inverted extremes, lets a subclass
 * widen them through AccumulateBounds, and then builds a rectangle or returns Empty. ClampMin and
 * ClampMax move a point inward by half a width from a given corner.
 */
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal abstract class BoundsCalculator3<TContext> : ObjectSpec
{
    protected readonly TContext context;

    /// <summary>
    /// Implementations widen minPoint and maxPoint over their geometry and must set found to true
    /// once any point is recorded; otherwise GetBounds returns Empty.
    /// </summary>
    public abstract void AccumulateBounds(CmxOutline outline, ref PointF minPoint, ref PointF maxPoint, ref bool found);

    protected BoundsCalculator3(TContext source)
    {
        context = source;
    }

    public RectangleF GetBounds(CmxOutline outline = null)
    {
        bool found = false;
        // Starting at MaxValue and MinValue means the first accumulated point replaces both
        // extremes.
        PointF minPoint = new PointF
        {
            X = float.MaxValue,
            Y = float.MaxValue
        };
        PointF maxPoint = new PointF
        {
            X = float.MinValue,
            Y = float.MinValue
        };
        AccumulateBounds(outline, ref minPoint, ref maxPoint, ref found);
        if (!found)
        {
            return RectangleF.Empty;
        }

        RectangleF result = new RectangleF
        {
            Left = minPoint.X,
            Top = minPoint.Y,
            Right = maxPoint.X,
            Bottom = maxPoint.Y
        };
        // A single point, or a line along one axis, has zero width or height and is also reported
        // as Empty.
        if (result.Width <= 0f || result.Height <= 0f)
        {
            return RectangleF.Empty;
        }

        return result;
    }

    protected void ClampMin(ref PointF point, float x, float y, float width)
    {
        // Half the width is applied on each side. For example, x = 10 and width = 4 raise any X
        // below 12 to 12.
        width *= 0.5f;
        if (point.X < x + width)
        {
            point.X = x + width;
        }

        if (point.Y < y + width)
        {
            point.Y = y + width;
        }
    }

    protected void ClampMax(ref PointF point, float x, float y, float width)
    {
        // Mirror of ClampMin: with y = 10 and width = 4, any Y above 8 is lowered to 8.
        width *= 0.5f;
        if (point.X > x - width)
        {
            point.X = x - width;
        }

        if (point.Y > y - width)
        {
            point.Y = y - width;
        }
    }
}
