/*
 * Rendering node holding corner points and an ARGB color that defaults to black. Constructors take
 * a ready TriangleCorners, three points given to the TriangleCorners constructor, or four points
 * stored through xdr to xdu, each optionally with a color. The array forms read the first four
 * elements. The visitor overload calls back only when abmv is true. The other overload computes an
 * axis-aligned bounding box of the four corners after passing them through mao.
 */
#pragma warning disable 108

internal sealed class GarmenixPathNode : Aspose.Rendering.GarmenixNode, nl, cra
{
    TriangleCorners corners;

    /// <summary>
    /// Stays black unless a constructor that takes a color is used.
    /// </summary>
    ArgbColor color = ArgbColor.Black;

    public GarmenixPathNode()
    {
    }

    public GarmenixPathNode(ArgbColor nodeColor)
    {
        color = nodeColor;
    }

    public GarmenixPathNode(TriangleCorners nodeCorners)
    {
        corners = nodeCorners;
    }

    public GarmenixPathNode(TriangleCorners nodeCorners, ArgbColor nodeColor)
        : this(nodeCorners)
    {
        color = nodeColor;
    }

    public GarmenixPathNode(System.Drawing.PointF first, System.Drawing.PointF second, System.Drawing.PointF third, System.Drawing.PointF fourth)
    {
        // Starts from a default struct, so the four setters fill each corner in turn.
        corners = default(TriangleCorners);
        corners.xdr(first);
        corners.xds(second);
        corners.xdt(third);
        corners.xdu(fourth);
    }

    public GarmenixPathNode(System.Drawing.PointF first, System.Drawing.PointF second, System.Drawing.PointF third, System.Drawing.PointF fourth, ArgbColor nodeColor)
        : this(first, second, third, fourth)
    {
        color = nodeColor;
    }

    /// <summary>
    /// Only elements 0 to 3 are read; an array with fewer than four elements throws
    /// IndexOutOfRangeException before any field is set.
    /// </summary>
    public GarmenixPathNode(System.Drawing.PointF[] points)
        : this(points[0], points[1], points[2], points[3])
    {
    }

    public GarmenixPathNode(System.Drawing.PointF[] points, ArgbColor nodeColor)
        : this(points[0], points[1], points[2], points[3], nodeColor)
    {
    }

    public GarmenixPathNode(System.Drawing.PointF first, System.Drawing.PointF second, System.Drawing.PointF third)
    {
        corners = new TriangleCorners(first, second, third);
    }

    public GarmenixPathNode(System.Drawing.PointF first, System.Drawing.PointF second, System.Drawing.PointF third, ArgbColor nodeColor)
        : this(first, second, third)
    {
        color = nodeColor;
    }

    public override void __ne3236f1be4898aad40d1a5f7(PlaceholderThree visitor)
    {
        // The visitor is called only while abmv returns true; otherwise nothing happens.
        if (abmv())
        {
            visitor.__ne7b1039735b7c8fd4dc15f92(this);
        }
    }

    public override void __ne3236f1be4898aad40d1a5f7(
        ref System.Drawing.PointF min, ref System.Drawing.PointF max, TransformMatrix matrix)
    {
        float maxX = 0;
        float maxY = 0;
        float minX = 0;
        float minY = 0;
        // The first point seeds all four extremes; if mao yields no points, min and max both end
        // at (0, 0).
        bool isFirst = true;
        foreach (System.Drawing.PointF point in mao(new System.Drawing.PointF[] { corners.xdr(), corners.xds(), corners.xdt(), corners.xdu() }))
        {
            if (isFirst)
            {
                maxX = point.X;
                maxY = point.Y;
                minX = point.X;
                minY = point.Y;
                isFirst = false;
                continue;
            }

            if (point.X > maxX)
            {
                maxX = point.X;
            }

            if (point.Y > maxY)
            {
                maxY = point.Y;
            }

            if (point.X < minX)
            {
                minX = point.X;
            }

            if (point.Y < minY)
            {
                minY = point.Y;
            }
        }

        // For points (1,5), (4,2), (3,7) and (0,3) coming from mao, min becomes (0,2) and max
        // becomes (4,7).
        min.X = minX;
        min.Y = minY;
        max.X = maxX;
        max.Y = maxY;
    }
}

#pragma warning restore 108
