/*
 * Turns OpenDocument drawing settings into rasterizer objects: brushes, gradients, pens and fonts.
 * It also renders markers, applies transforms and measures between points. CreatePen gets its fill
 * from CreateBrush, which hands gradients to CreateGradientBrush, which uses CreatePathBrush for
 * ellipses. Null or None styles generally yield null, and unknown enum values throw
 * ArgumentOutOfRangeException.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.OpenDocument.Enums;
using SelneNo.FileFormats.OpenDocument.Objects;
using SelneNo.FileFormats.OpenDocument.Objects.Brush;
using SelneNo.FileFormats.OpenDocument.Objects.Font;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using SelneNo.FileFormats.OpenDocument.Objects.Pen;
using SelneNo.ImageOptions;

internal static class OdShapeHelper
{
    /// <summary>
    /// Padding added on every side of the bounds before a gradient is built.
    /// </summary>
    private const float scalePosition = 5f;

    /// <summary>
    /// Renders the marker in a separate context that copies the target rasterizer's state, then
    /// adds its root group to the target. The group's transform is reset, shifted left by half of
    /// 11.820001 (5.91), then rotated by scaleX about pointF.
    /// </summary>
    internal static void DrawMarker(VectorRasterizationContext graphic, float scaleX, PointF pointF,
        OdMarker marker, float descriptionWidth)
    {
        if (marker == null)
            return;

        var graph = new VectorRasterizationContext(new VectorRasterizationOptions());
        graph.GetRasterizer().CopyFrom(graphic.GetRasterizer());
        OdObjectMapper.CreateHandler(marker).Render(graph, marker);

        ShapeGroup2 markerGroup = graph.GetRasterizer().GetRootGroup();
        markerGroup.SetRenderTransform(new TransformMatrix());

        float markerTranslateX = 11.820001f / 2f;
        markerGroup.RenderTransform.Translate(pointF.X - markerTranslateX, pointF.Y, GeometryConverter2.ToDrawing(MatrixOrder.Append));
        markerGroup.RenderTransform.RotateAt(scaleX, GeometryConverter2.ToDrawing(pointF), System.Drawing.Drawing2D.MatrixOrder.Append);
        graphic.GetRasterizer().AddElement(markerGroup);
    }

    /// <summary>
    /// Atan2 takes dx before dy, so degrees are measured from +Y toward +X. A point straight right
    /// gives 90, and one straight along +Y gives 0.
    /// </summary>
    internal static float ComputeAngle(PointF p1, PointF p2)
    {
        return (float)(Math.Atan2(p2.X - p1.X, p2.Y - p1.Y) * 180 / Math.PI);
    }

    /// <summary>
    /// Euclidean distance, so (0,0) to (3,4) gives 5.
    /// </summary>
    internal static float ComputeDistance(PointF p0, PointF p1)
    {
        float diffX = p1.X - p0.X;
        float diffY = p1.Y - p0.Y;
        return (float)Math.Sqrt(diffX * diffX + diffY * diffY);
    }

    /// <summary>
    /// Reordering these three steps changes the matrix. Skew values go through Math.Tan, so they
    /// are radians.
    /// </summary>
    internal static void ApplyTransform(OdTransformInfo objectTransform, TransformMatrix transform)
    {
        transform.Translate(objectTransform.TranslateX, objectTransform.TranslateY);
        transform.Rotate(objectTransform.RotateAngle);
        transform.Shear((float)Math.Tan(objectTransform.SkewX), (float)Math.Tan(objectTransform.SkewY));
    }

    internal static BrushDescriptor CreateBrush(OdBrush style, RectangleF bounds)
    {
        if (style == null)
            return null;
        switch (style.BrushStyle)
        {
            case OdBrushStyle.None:
                return null;
            case OdBrushStyle.Solid:
                var solidBrush = (OdSolidBrush) style;
                // A zero alpha byte gives a transparent fill: 0x00FF0000 becomes transparent while
                // 0xFFFF0000 stays red.
                return ((solidBrush.Argb32Color & 0xFF000000) == 0)
                    ? new SolidFill(new ArgbColor(Color.Transparent.ToArgb()))
                    : new SolidFill(new ArgbColor(solidBrush.Argb32Color));
            case OdBrushStyle.Hatched:
            {
                var hatchedBrush = (OdHatchedBrush) style;
                // Every hatched brush gets this hatch style on white, and only its color comes
                // from the style.
                return new HatchPattern(System.Drawing.Drawing2D.HatchStyle.DarkHorizontal,
                    new ArgbColor(hatchedBrush.Argb32Color),
                    ArgbColor.White);
            }
            case OdBrushStyle.Gradient:
                return CreateGradientBrush((OdGradientBrush) style, bounds);
            case OdBrushStyle.Pattern:
                return new TextureBrushModel(((OdPatternBrush) style).Pattern);
        }
        throw new ArgumentOutOfRangeException();
    }

    /// <summary>
    /// With padding, bounds (10, 10, 100, 50) become (5, 5, 110, 60) with center (60, 35). The two
    /// colors form stops at 0 and 1.
    /// </summary>
    public static Brush2 CreateGradientBrush(OdGradientBrush style, RectangleF bounds)
    {
        if (style == null)
            return null;
        Brush2 brush = null;
        //Scale bounds for correct gradient
        RectangleF scalesBounds = bounds;
        scalesBounds.X -= scalePosition;
        scalesBounds.Y -= scalePosition;
        scalesBounds.Width += scalePosition*2;
        scalesBounds.Height += scalePosition*2;
        float angle;
        float yScale;
        PointF centerPoint = new PointF((float) (scalesBounds.X + scalesBounds.Width*0.5),
            (float) (scalesBounds.Y + scalesBounds.Height*0.5));
        GradientStop2[] colorBlend = new GradientStop2[2];
        colorBlend[0] = new GradientStop2(new ArgbColor(style.StartColor), 0f);
        colorBlend[1] = new GradientStop2(new ArgbColor(style.EndColor), 1f);
        switch (style.GradientStyle)
        {
            case OdGradientStyle.Axial:
                return brush;
            case OdGradientStyle.Linear:
                brush = new LinearGradientFill(GeometryConverter2.ToDrawing(scalesBounds), style.Angle, false);
                break;
            case OdGradientStyle.Ellipsoid:
            case OdGradientStyle.Radial:
                // The variable named angle holds the padded diagonal plus 5 percent, and yScale
                // keeps the padded aspect ratio. For 110 by 60, the diagonal 125.3 grows to 131.6
                // and the height becomes 131.6 / 1.833 = 71.8. The origin is (-5.8, -0.9), so the
                // center stays (60, 35).
                float xScale = scalesBounds.Width/scalesBounds.Height;
                angle = (float) Math.Sqrt(scalesBounds.Width*scalesBounds.Width +
                                          scalesBounds.Height*scalesBounds.Height);
                angle += angle*0.05f;
                yScale = angle/xScale;
                float xPoint = scalesBounds.X - (angle - scalesBounds.Width)/2;
                float yPoint = scalesBounds.Y - (yScale - scalesBounds.Height)/2;
                RectangleF recGradientAngled = new RectangleF(xPoint, yPoint, angle, yScale);
                centerPoint = new PointF((float) (recGradientAngled.X + recGradientAngled.Width*0.5),
                    (float) (recGradientAngled.Y + recGradientAngled.Height*0.5));
                brush = new PathGradientBrushData(CreatePathBrush(recGradientAngled), GeometryConverter2.ToDrawing(centerPoint));
                // Clamp stops the gradient from repeating outside its path.
                brush.SetWrapMode(GeometryConverter2.ToDrawing(WrapMode.Clamp));
                break;
            case OdGradientStyle.Rectangle:
            case OdGradientStyle.Square:
                brush = new PathGradientBrushData(CompositeShape.FromRectangleWithPen(GeometryConverter2.ToDrawing(scalesBounds), null), GeometryConverter2.ToDrawing(centerPoint));
                brush.SetWrapMode(GeometryConverter2.ToDrawing(WrapMode.Clamp));
                break;
            case OdGradientStyle.None:
                return null;
            default:
                throw new ArgumentOutOfRangeException();
        }
        brush.SetInterpolationColors(colorBlend);
        return brush;
    }

    /// <summary>
    /// Builds an unstroked path holding one closed ellipse figure fitted to rectF.
    /// </summary>
    internal static CompositeShape CreatePathBrush(RectangleF rectF)
    {
        ArcGeometry ellipse = new ArcGeometry(GeometryConverter2.ToDrawing(rectF));
        ClosedShape figure = new ClosedShape();
        figure.AddSegments(ellipse);
        CompositeShape path = new CompositeShape((StrokeStyle)null);
        path.AddChild(figure);
        return path;
    }

    /// <summary>
    /// Empty bounds mean a gradient brush is built over the padded (-5, -5, 10, 10). A missing or
    /// None brush means no pen, while a None pen style is drawn solid.
    /// </summary>
    internal static StrokeStyle CreatePen(OdPen style)
    {
        if (style == null)
            return null;
        BrushDescriptor brush = CreateBrush(style.Brush, RectangleF.Empty);
        if (brush == null)
            return null;
        StrokeStyle pen = new StrokeStyle(brush);
        DashStyle penStyle;
        switch (style.PenStyle)
        {
            case OdPenStyle.None:
                penStyle = DashStyle.Solid;
                break;
            case OdPenStyle.Solid:
                penStyle = DashStyle.Solid;
                break;
            case OdPenStyle.Dash:
                penStyle = DashStyle.Dash;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        pen.SetDashStyle(GeometryConverter2.ToDrawing(penStyle));
        pen.SetWidth(style.Width);
        return pen;
    }

    /// <summary>
    /// The flags are combined, so a bold, italic, struck-out font carries all three. The face name
    /// and height go to the default registry.
    /// </summary>
    internal static FontSpec CreateFont(OdFont style)
    {
        FontStyle fontStyle;
        if(style.Bold)
            fontStyle = (FontStyle)((int)FontStyle.Bold|(style.Italic ? (int)FontStyle.Italic : 0));
        else
            fontStyle = style.Italic ? FontStyle.Italic : FontStyle.Regular;
        if(style.Strikeout)
            fontStyle = (FontStyle)((int)fontStyle | (int)FontStyle.Strikeout);
        return FontRegistry2.GetDefaultInstance().CreateFont(style.Facename, (float)style.Height, GeometryConverter2.ToDrawing(fontStyle));
    }
}
