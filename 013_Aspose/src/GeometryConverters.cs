/// <summary>
/// Converts between Aspose.Drawing points and rectangles and the ControlPoint, ArcBounds and
/// BoundsRecord types, copying coordinates field by field. A rectangle becomes ArcBounds through
/// its left, top, right and bottom edges, while the reverse direction builds a RectangleF from a
/// BoundsRecord's left, top, width and height, each cast to float.
/// </summary>
internal static class GeometryConverters
{
    public static ControlPoint[] ToRecordArray(Aspose.Drawing.PointF[] points)
    {
        var retVal = new ControlPoint[points.Length];

        for (var i = 0; i < points.Length; i++)
        {
            retVal[i].X = points[i].X;
            retVal[i].Y = points[i].Y;
        }

        return retVal;
    }
    public static ControlPoint ToRecord(Aspose.Drawing.PointF point)
    {
        return new ControlPoint(point.X, point.Y);
    }


    public static ControlPoint ToRecordFromPoint(Aspose.Drawing.Point point)
    {
        return new ControlPoint(point.X, point.Y);
    }

    public static Aspose.Drawing.PointF ToPointF(ControlPoint point)
    {
        return new Aspose.Drawing.PointF(point.X, point.Y);
    }

    public static ArcBounds ToRectRecord(Aspose.Drawing.RectangleF rect)
    {
        return new ArcBounds(rect.Left, rect.Top, rect.Right, rect.Bottom);
    }

    public static Aspose.Drawing.RectangleF ToRectangleF(BoundsRecord rect)
    {
        return new Aspose.Drawing.RectangleF((float)rect.Left, (float)rect.Top, (float)rect.Width, (float)rect.Height);
    }
}
