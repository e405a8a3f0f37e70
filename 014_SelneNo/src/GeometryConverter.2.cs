/// <summary>
/// Converts between floating-point and integer points and rectangles, rounding each coordinate
/// independently on the way to integers and widening on the way back.
/// </summary>
[SingleUse]
internal static class GeometryConverter
{
    [SingleUse]
    public static SelneNo.Rectangle RoundToRectangle(SelneNo.RectangleF rectangle, System.MidpointRounding rounding)
    {
        // Width and Height are rounded on their own rather than from rounded edges: with ToEven, X
        // 0.5 and Width 2.5 become X 0 and Width 2.
        return new SelneNo.Rectangle()
        {
            X = (int)System.Math.Round(rectangle.X, rounding),
            Y = (int)System.Math.Round(rectangle.Y, rounding),
            Width = (int)System.Math.Round(rectangle.Width, rounding),
            Height = (int)System.Math.Round(rectangle.Height, rounding)
        };
    }

    public static SelneNo.Point RoundToPoint(SelneNo.PointF point)
    {
        // Math.Round without a mode rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
        return new SelneNo.Point((int)System.Math.Round(point.X), (int)System.Math.Round(point.Y));
    }

    public static SelneNo.Point[] RoundToPoints(SelneNo.PointF[] points, int startIndex)
    {
        // Copies points from startIndex to the end: startIndex equal to the length gives an empty
        // array, and a larger one makes the size negative so the allocation throws.
        SelneNo.Point[] result = new SelneNo.Point[points.Length - startIndex];

        int index = 0;

        for (int i = startIndex; i < points.Length; i++)
        {
            SelneNo.PointF p = points[i];

            result[index++] = new SelneNo.Point((int)System.Math.Round(p.X), (int)System.Math.Round(p.Y));
        }

        return result;
    }

    public static SelneNo.PointF ToPointF(SelneNo.Point point)
    {
        return new SelneNo.PointF(point.X, point.Y);
    }

    public static SelneNo.PointF[] ToPointFs(SelneNo.Point[] points)
    {
        SelneNo.PointF[] result = new SelneNo.PointF[points.Length];

        int index = 0;

        foreach (SelneNo.Point p in points)
        {
            result[index++] = new SelneNo.PointF(p.X, p.Y);
        }

        return result;
    }

    public static SelneNo.PointF[][] ToPointFJagged(SelneNo.Point[][] points)
    {
        SelneNo.PointF[][] result = new SelneNo.PointF[points.Length][];

        int index = 0;

        foreach (SelneNo.Point[] r in points)
        {
            result[index++] = ToPointFs(r);
        }

        return result;
    }
}
