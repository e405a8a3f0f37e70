/// <summary>
/// Converts between public ZenviNor geometry types and the internal ones.
/// </summary>
internal static class GeometryConverter3
{
    /// <summary>
    /// Passes left, top, right and bottom edges rather than a width and height.
    /// </summary>
    public static IntRectangle ToInternal(ZenviNor.Rectangle rectangle)
    {
        return IntRectangle.FromEdges(rectangle.X, rectangle.Y, rectangle.Right, rectangle.Bottom);
    }

    public static FloatRect ToInternal(ZenviNor.RectangleF rectangle)
    {
        return FloatRect.FromLTRB(rectangle.X, rectangle.Y, rectangle.Right, rectangle.Bottom);
    }

    /// <summary>
    /// The array overloads convert each element into a new array of the same length and order.
    /// </summary>
    public static FloatRect[] ToInternal(ZenviNor.RectangleF[] rectangles)
    {
        FloatRect[] result = new FloatRect[rectangles.Length];
        for (int i = 0; i < rectangles.Length; i++)
        {
            result[i] = FloatRect.FromLTRB(rectangles[i].X, rectangles[i].Y, rectangles[i].Right, rectangles[i].Bottom);
        }

        return result;
    }

    public static IntPoint ToInternal(ZenviNor.Point point)
    {
        return new IntPoint(point.X, point.Y);
    }

    public static Offset2D ToInternal(ZenviNor.PointF point)
    {
        return new Offset2D(point.X, point.Y);
    }

    public static Offset2D[] ToInternal(ZenviNor.PointF[] points)
    {
        Offset2D[] result = new Offset2D[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            result[i] = new Offset2D(points[i].X, points[i].Y);
        }

        return result;
    }

    public static PixelPoint ToInternal(ZenviNor.Size size)
    {
        return new PixelPoint(size.Width, size.Height);
    }

    public static FloatPoint ToInternal(ZenviNor.SizeF size)
    {
        return new FloatPoint(size.Width, size.Height);
    }

    /// <summary>
    /// This and the next three conversions are plain numeric casts. They rely on both enums sharing
    /// underlying values, and any value passes through, even an undefined one.
    /// </summary>
    public static FontStyle3 ToInternal(FontStyles style)
    {
        return (FontStyle3)style;
    }

    public static LineDashStyle ToInternal(Flags2 flags)
    {
        return (LineDashStyle)flags;
    }

    public static MatrixOrder ToInternal(InsertMode mode)
    {
        return (MatrixOrder)mode;
    }

    public static WrapMode2 ToInternal(WrapMode mode)
    {
        return (WrapMode2)mode;
    }

    public static ZenviNor.PointF ToAspose(Offset2D point)
    {
        return new ZenviNor.PointF(point.GetX(), point.GetY());
    }

    public static ZenviNor.Point ToAspose(IntPoint point)
    {
        return new ZenviNor.Point(point.GetX(), point.GetY());
    }

    /// <summary>
    /// The reverse direction builds the public rectangle from its origin plus width and height.
    /// </summary>
    public static ZenviNor.RectangleF ToAspose(FloatRect rectangle)
    {
        return new ZenviNor.RectangleF(rectangle.GetX(), rectangle.GetY(), rectangle.GetWidth(), rectangle.GetHeight());
    }

    public static ZenviNor.PointF[] ToAspose(Offset2D[] points)
    {
        ZenviNor.PointF[] result = new ZenviNor.PointF[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            result[i] = new ZenviNor.PointF(points[i].GetX(), points[i].GetY());
        }

        return result;
    }

    /// <summary>
    /// The internal size types carry width in X and height in Y.
    /// </summary>
    public static ZenviNor.SizeF ToAspose(FloatPoint size)
    {
        return new ZenviNor.SizeF(size.GetX(), size.GetY());
    }

    public static ZenviNor.Size ToAspose(PixelPoint size)
    {
        return new ZenviNor.Size(size.GetX(), size.GetY());
    }

    public static ShapeGroup ToPath(StoreHandle handle)
    {
        // This turns a stored buffer into a shape group; ToBuffer is the reverse direction.
        return BinaryRecordReader5.ToResultList(handle);
    }

    public static FontStyles ToFontStyle(FontStyle3 style)
    {
        // Tests each flag on its own instead of casting, so only bold, italic, underline and
        // strikeout carry over and any other bits are dropped.
        FontStyles result = FontStyles.Regular;
        if ((style & FontStyle3.Bold) == FontStyle3.Bold)
        {
            result |= FontStyles.Bold;
        }

        if ((style & FontStyle3.Italic) == FontStyle3.Italic)
        {
            result |= FontStyles.Italic;
        }

        if ((style & FontStyle3.Underline) == FontStyle3.Underline)
        {
            result |= FontStyles.Underline;
        }

        if ((style & FontStyle3.Strikeout) == FontStyle3.Strikeout)
        {
            result |= FontStyles.Strikeout;
        }

        return result;
    }

    public static void ApplyScale(PenSettings pen, Transform2 transform)
    {
        // Multiplies the width by the transform's scale factor, so width 2 with factor 1.5 becomes
        // 3, then hands the pen's path object to the matching overload.
        pen.SetWidth(pen.GetWidth() * (float)transform.GetScaleFactor());
        if (pen.GetPath() != null)
        {
            ApplyScale(pen.GetPath(), transform);
        }
    }

    public static void ApplyScale(Brush3 brush, Transform2 transform)
    {
        // Brushes that are not TransformedElement are left unchanged.
        TransformedElement element = (object)brush as TransformedElement;
        if (element == null)
        {
            return;
        }

        // A non-identity transform already on the brush is multiplied in place. A null or identity
        // transform is replaced by the given one.
        if (element.GetTransform() != null && !element.GetTransform().IsIdentity())
        {
            element.GetTransform().Multiply(transform);
            return;
        }

        element.SetTransform(transform);
    }

    public static FloatRect ApplyScale(IntRectangle rectangle, Transform2 transform)
    {
        // Only the top-left and bottom-right corners are mapped and read back from the same array
        // after TransformPoints, so a rotating transform does not give the bounding box of all
        // four corners.
        Offset2D[] points = new Offset2D[]
        {
            new Offset2D(rectangle.GetLeft(), rectangle.GetTop()),
            new Offset2D(rectangle.GetRight(), rectangle.GetBottom())
        };
        transform.TransformPoints(Vector3D2.FromPointFArray(points));
        return FloatRect.FromLTRB(points[0].GetX(), points[0].GetY(), points[1].GetX(), points[1].GetY());
    }

    public static StoreHandle ToBuffer(ShapeGroup group)
    {
        // A null or childless group yields null rather than an empty buffer; otherwise the
        // snapping visitor walks the group and supplies the result.
        if (group != null && group.ChildCount() > 0)
        {
            GridSnapVisitor visitor = new GridSnapVisitor();
            group.Visit(visitor);
            return visitor.GetResult();
        }

        return null;
    }
}
