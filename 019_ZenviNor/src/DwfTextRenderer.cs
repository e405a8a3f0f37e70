/*
 * Builds vector geometry for DWF WHIP text and works out its size, rotation, bounds and font.
 * VisitDrawable combines GetRotation, CreateFontForText and MeasureFontSize into one transform and
 * font size, passes them to TextGeometryHelper.BuildTextShapes, and can mirror the resulting
 * points on the Y axis. Convert wraps that result as a sequence. GetOrCreateFont is also used by
 * DwfTextFactory: it keeps a font loaded by the renderer only if the style matches, and otherwise
 * TextLayoutHelper.LoadFont supplies one.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.Text;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Service;
using ZenviNor.Primitives;

internal sealed class DwfTextRenderer : IDwfDrawableVisitor, IDrawableConverter
{
    public NodeBase5 VisitDrawable(DwfWhipDrawable drawable, DwfPageRenderer renderer)
    {
        // The cast throws InvalidCastException for any drawable that is not DwfWhipText.
        DwfWhipText text = (DwfWhipText)drawable;
        ShapeGroup group;
        int i, j, k;
        PathGeometry3 path;
        PointSequence3 points;
        TextLayout5 font;
        Matrix4 transform;
        // With the UseDrawColor draw type, every text uses the rasterization draw colour;
        // otherwise the text's own ARGB colour is used.
        ArgbColor3 color = new ArgbColor3(renderer.GetRasterizationOptions().DrawType == CadDrawTypeMode.UseDrawColor ? renderer.GetRasterizationOptions().DrawColor.ToArgb() : text.GetColorArgb());
        double rotation = GetRotation(text);
        font = CreateFontForText(renderer, text);
        // Width scale is stored in units of 1/1024: 1024 gives 1.0 and 512 gives 0.5. No font or
        // no value gives 1.
        double widthScale = text.Font == null || text.Font.WidthScale == null ? 1d : text.Font.WidthScale.Value / 1024d;
        // The four matrices are multiplied in this order. Reordering them changes the result,
        // because matrix products do not commute.
        transform = Matrix4.Translation(1d, -1d, 1d) * Matrix4.Scaling(text.Position.X, text.Position.Y, 0d) * Matrix4.RotationZ(rotation) * Matrix4.Translation(widthScale, 1d, 1d);
        double fontSize = MeasureFontSize(text, renderer, font, transform);
        group = TextGeometryHelper.BuildTextShapes(renderer, new TransformEntry(color, 0f), font, text.Text.AsciiString, fontSize, transform, false, false, null);
        text.ShiftPoint = renderer.ShiftPoint;
        if (group != null)
        {
            group.Sources.Add(drawable);
            // Flipping negates the Y of every point in every PointSequence3 of every PathGeometry3
            // child; other children are left as they are.
            if (renderer.ShouldFlipY())
            {
                for (i = 0; i < group.ChildCount(); i++)
                {
                    path = group[i] as PathGeometry3;
                    if (path != null)
                    {
                        for (j = 0; j < path.ChildCount(); j++)
                        {
                            points = path[j] as PointSequence3;
                            if (points != null)
                            {
                                for (k = 0; k < points.GetPoints().Count; k++)
                                {
                                    Vector3D2 point = points.GetPoints()[k];
                                    point.SetY(point.GetY() * -1d);
                                }
                            }
                        }
                    }
                }
            }
        }

        return group;
    }

    /// <summary>
    /// Yields one node, or an empty sequence when VisitDrawable returns null.
    /// </summary>
    public IEnumerable<NodeBase5> Convert(DwfWhipDrawable drawable, DwfPageRenderer renderer)
    {
        NodeBase5 node = VisitDrawable(drawable, renderer);
        if (node != null)
        {
            return new NodeBase5[1] { node };
        }

        return Array.Empty<NodeBase5>();
    }

    /// <summary>
    /// A font height above double.Epsilon wins and is scaled by 0.65, so a height of 100 gives 65.
    /// Otherwise the size is fitted to the bounds quad, and with neither the result is 0.
    /// </summary>
    internal static double MeasureFontSize(DwfWhipText text, DwfPageRenderer renderer, TextLayout5 font, Matrix4 transform)
    {
        DwfWhipTextOptionBounds bounds = text.Bounds;
        double height;
        double size = 0d;
        if (text.Font != null)
        {
            if (text.Font.Height != null && text.Font.Height.Value > double.Epsilon)
            {
                size = text.Font.Height.Value * 0.65;
                return size;
            }
        }

        if (bounds != null)
        {
            // Point 0 is the corner, point 1 ends the width edge and point 3 ends the height edge,
            // so Points needs at least four entries.
            Point3D origin = new Point3D(bounds.Points[0].X, bounds.Points[0].Y);
            Point3D widthCorner = new Point3D(bounds.Points[1].X, bounds.Points[1].Y);
            bool isTall;
            double first, second, width;
            Point3D heightCorner = new Point3D(bounds.Points[3].X, bounds.Points[3].Y);
            height = Point3D.Distance(origin, heightCorner);
            width = Point3D.Distance(origin, widthCorner);
            // The text is laid out at the bounds height to get its actual outline, which is then
            // compared with the bounds.
            FloatRect outline = TextGeometryHelper.ComputeBounds(TextGeometryHelper.BuildTextPoints(renderer, font, text.Text.AsciiString, height, transform, false, false, null).ToArray());
            isTall = height < width;
            // first and second pair the outline's dimensions with the bounds height and width. For
            // example, height 10, width 50 and an outline 40 wide by 8 high give first 8 and
            // second 40. The size is then 10 * min(10/8, 50/40) = 12.5.
            if (outline.GetHeight() < outline.GetWidth())
            {
                first = isTall ? outline.GetHeight() : outline.GetWidth();
                second = isTall ? outline.GetWidth() : outline.GetHeight();
            }
            else
            {
                second = isTall ? outline.GetHeight() : outline.GetWidth();
                first = isTall ? outline.GetWidth() : outline.GetHeight();
            }

            if (Math.Abs(first) > 0d && Math.Abs(second) > 0d)
            {
                size = height * Math.Min(height / first, width / second);
            }
            else
            {
                // A zero outline dimension would divide by zero, so the bounds height is used
                // unchanged.
                size = height;
            }
        }

        return size;
    }

    /// <summary>
    /// Font rotation is in 1/65536 of a turn, so 16384 gives 90 degrees. When bounds exist they
    /// override it with the angle of the edge from point 0 to point 1: points (0,0) and (0,5) give
    /// Atan2(5, 0), a quarter turn, which is passed to GeometryUtils.RadiansToDegrees.
    /// </summary>
    internal static double GetRotation(DwfWhipText text)
    {
        DwfWhipFont font = text.Font;
        DwfWhipTextOptionBounds bounds = text.Bounds;
        double rotation = 0d;
        if (font != null)
        {
            if (font.Rotation != null)
            {
                rotation = font.Rotation.Value * 360d / 65536d;
            }
        }

        if (bounds != null)
        {
            double deltaX = bounds.Points[1].X - bounds.Points[0].X;
            rotation = GeometryUtils.RadiansToDegrees(Math.Atan2(bounds.Points[1].Y - bounds.Points[0].Y, deltaX));
        }

        return rotation;
    }

    /// <summary>
    /// Returns FloatRect.Empty unless there are at least four points. Otherwise the rectangle
    /// starts at point 0 and takes the lengths of the 0→1 and 0→3 edges as width and height, so a
    /// rotated quad keeps its edge lengths but not its angle.
    /// </summary>
    internal static FloatRect GetTextBounds(DwfWhipTextOptionBounds bounds)
    {
        FloatRect result = FloatRect.Empty;
        if (bounds != null)
        {
            if (bounds.Points != null && bounds.Points.Length > 3)
            {
                float width = (float)Math.Sqrt(Math.Pow(bounds.Points[1].X - bounds.Points[0].X, 2d) + Math.Pow(bounds.Points[1].Y - bounds.Points[0].Y, 2d));
                float height = (float)Math.Sqrt(Math.Pow(bounds.Points[3].X - bounds.Points[0].X, 2d) + Math.Pow(bounds.Points[3].Y - bounds.Points[0].Y, 2d));
                result = new FloatRect((float)bounds.Points[0].X, (float)bounds.Points[0].Y, width, height);
            }
        }

        return result;
    }

    public static TextLayout5 CreateFontForText(DwfPageRenderer renderer, DwfWhipText text)
    {
        FontStyle3 style;
        bool isBold, isItalic, isUnderlined;
        // A missing font, name or name value falls back to the default font name resource.
        string fontName = text.Font == null || text.Font.Name == null || text.Font.Name.Value == null ? ResourceStrings2.GetString(-923316577) : text.Font.Name.Value.AsciiString;
        isBold = false;
        isItalic = false;
        isUnderlined = false;
        if (text.Font != null)
        {
            if (text.Font.Style != null)
            {
                isBold = text.Font.Style.IsBold;
                isItalic = text.Font.Style.IsItalic;
                isUnderlined = text.Font.Style.IsUnderlined;
            }
        }

        style = FontStyle3.Regular;
        if (isBold)
        {
            style |= FontStyle3.Bold;
        }

        if (isItalic)
        {
            style |= FontStyle3.Italic;
        }

        if (isUnderlined)
        {
            style |= FontStyle3.Underline;
        }

        // Text checking is off here, so any renderer font whose style matches is accepted.
        return GetOrCreateFont(renderer, text.Text.AsciiString, fontName, ResourceStrings2.GetString(-923316577), style, false);
    }

    /// <summary>
    /// The renderer's font is kept only if its options equal the requested style exactly, Underline
    /// included. When checkText is set, ZenviNor.Image.CanRenderText must also accept the text.
    /// </summary>
    public static TextLayout5 GetOrCreateFont(DwfPageRenderer renderer, string text, string fontName, string fallbackFontName, FontStyle3 style, bool checkText)
    {
        TextLayout5 font;
        string preparedText;
        bool isBold = (style & FontStyle3.Bold) == FontStyle3.Bold;
        bool isItalic = (style & FontStyle3.Italic) == FontStyle3.Italic;
        bool isUnderlined = (style & FontStyle3.Underline) == FontStyle3.Underline;
        preparedText = TextGeometryHelper.PrepareTextValue(renderer, text);
        font = null;
        if (renderer != null)
        {
            font = renderer.LoadResource(fontName, null, style, preparedText);
        }

        if (font != null && font.GetOptions() == style)
        {
            if (checkText)
            {
                if (ZenviNor.Image.CanRenderText(font, text))
                {
                    return font;
                }
            }
            else
            {
                return font;
            }
        }

        // Without a renderer, or when the renderer's font is rejected, the font is loaded by name
        // with the style split back into three flags.
        return TextLayoutHelper.LoadFont(fontName, ResourceStrings2.GetString(-923316577), preparedText, isBold, isItalic, isUnderlined);
    }
}
