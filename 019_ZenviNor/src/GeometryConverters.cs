/*
 * Static conversions between the library's own geometry, colour, matrix, pen and font types and
 * the ZenviNor drawing types. Most methods copy fields one to one, narrowing doubles to float
 * where needed. ConvertTextStyle and CreateGeometry build richer objects: a stroke style from a
 * pen, and a font spec from a font loaded through FontCache2.
 */
using System.Collections.Generic;

internal sealed class GeometryConverters
{
    public static ZenviNor.PointF ToPointF(Offset2D offset) => new ZenviNor.PointF(offset.GetX(), offset.GetY());

    public static ZenviNor.Point ToPoint(IntPoint point) => new ZenviNor.Point(point.GetX(), point.GetY());

    public static ZenviNor.RectangleF ToRectangleF(FloatRect rect)
    {
        FloatPoint size = rect.GetSize();
        ZenviNor.RectangleF result = new ZenviNor.RectangleF(ToPointF(rect.GetLocation()), new ZenviNor.SizeF(size.GetX(), size.GetY()));
        return result;
    }

    public static ZenviNor.Rectangle ToRectangle(IntRectangle rect)
    {
        PixelPoint size = rect.GetSize();
        ZenviNor.Rectangle result = new ZenviNor.Rectangle(ToPoint(rect.GetLocation()), new ZenviNor.Size(size.GetX(), size.GetY()));
        return result;
    }

    /// <summary>
    /// A null array gives an empty array, not null.
    /// </summary>
    public static ZenviNor.PointF[] ToPointFArray(Offset2D[] offsets)
    {
        List<ZenviNor.PointF> list = new List<ZenviNor.PointF>();
        if (offsets != null)
        {
            foreach (Offset2D i in offsets)
            {
                list.Add(new ZenviNor.PointF(i.GetX(), i.GetY()));
            }
        }

        return list.ToArray();
    }

    public static ZenviNor.PointF[] ToPointFArray(Vector3D2[] vectors)
    {
        List<ZenviNor.PointF> list = new List<ZenviNor.PointF>();
        if (vectors != null)
        {
            Vector3D2[] array = vectors;
            foreach (Vector3D2 i in array)
            {
                // Only X and Y are read, each narrowed from double to float.
                list.Add(new ZenviNor.PointF((float)i.GetX(), (float)i.GetY()));
            }
        }

        return list.ToArray();
    }

    public static ZenviNor.SizeF ToSizeF(FloatPoint size) => new ZenviNor.SizeF(size.GetX(), size.GetY());

    public static ZenviNor.Size ToSize(PixelPoint size) => new ZenviNor.Size(size.GetX(), size.GetY());

    public static AffineMatrix7 ToTransform(Transform2 transform)
    {
        return new AffineMatrix7(
            (float)transform.GetM11(),
            (float)transform.GetM12(),
            (float)transform.GetM21(),
            (float)transform.GetM22(),
            (float)transform.GetDx(),
            (float)transform.GetDy());
    }

    /// <summary>
    /// The element order 0 to 5 matches the M11, M12, M21, M22, Dx, Dy order used by ToTransform,
    /// so the two methods round-trip.
    /// </summary>
    public static Transform2 ToMatrix(AffineMatrix7 matrix)
    {
        float[] elements = matrix.GetElements();
        return new Transform2(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
    }

    public static ZenviNor.Color ToColor(ArgbColor3 color)
    {
        // An empty colour maps to Color.Empty rather than to a colour built from its ARGB value,
        // which keeps "empty" distinct from a real colour.
        if (color.IsEmpty())
        {
            return ZenviNor.Color.Empty;
        }

        return ZenviNor.Color.FromArgb(color.ToArgb());
    }

    public static ArgbColor3 FromColor(ZenviNor.Color color) => new ArgbColor3(color.ToArgb());

    /// <summary>
    /// Copies pen settings into a new stroke style. Enum values are cast across types, so each
    /// target enum takes the source value's underlying number.
    /// </summary>
    public static StrokeStyle3 ConvertTextStyle(PenSettings pen)
    {
        StrokeStyle3 style = new StrokeStyle3(BrushConverter3.ConvertBrush(pen.GetPath()));
        style.SetScale(pen.GetWidth());
        style.SetFillBrush((ItemKind)pen.GetStartCap());
        style.SetStrokeBrush((ItemKind)pen.GetEndCap());
        style.SetCap((Anchor)pen.GetCustomEndCap());
        style.SetMiterLimit(pen.GetMiterLimit());
        style.SetOffset(pen.GetAlignment());
        style.SetPattern((Alignment2)pen.GetPen());
        style.SetAlignment((Unit2)pen.GetBrush());
        style.SetTransform((Flags2)pen.GetDashStyle());
        // Dash lengths are copied only for a custom dash style. Other styles keep the stroke
        // style's defaults.
        if (pen.GetDashStyle() == LineDashStyle.Custom)
        {
            style.SetLengths(pen.GetDashPattern());
        }

        // Compound weights are copied only when the pen has some and the alignment is not Inset.
        if (pen.GetCompoundArray().Length != 0 && style.GetAlignment() != Unit2.Inset)
        {
            style.SetWeights(pen.GetCompoundArray());
        }

        return style;
    }

    public static FontSpec CreateDefaultGeometry(TextFont2 font, TempFileManager tempFiles)
    {
        return CreateGeometry(font, tempFiles, 1f, GraphicsUnit.Point);
    }

    /// <summary>
    /// The font is always loaded in points. Its size is then multiplied by scale and paired with
    /// the requested unit. For example, a 12-point font with scale 2 yields size 24.
    /// </summary>
    public static FontSpec CreateGeometry(TextFont2 font, TempFileManager tempFiles, float scale, GraphicsUnit unit)
    {
        TextFont loaded = FontCache2.LoadFont(font, tempFiles, UnitKind.Point);
        return new FontSpec(loaded.GetFamily().GetName(), loaded.GetSize() * scale, (FontStyles)loaded.GetStyle(), unit, (TextRendering)loaded.GetGdiCharSet());
    }
}
