/*
 * Turns a brush into a value the recorder can emit. Solid fills become a formatted color string,
 * hatch and texture fills become an image reference, and linear and path gradients become a
 * gradient source built by the recorder. ConvertBrush picks the route from the brush kind. The
 * string table and recorder are supplied once in the constructor and shared by every conversion.
 */
using System;

internal sealed class BrushConverter
{
    private readonly StringTable4 stringTable;
    private readonly StrokeRecorder recorder;

    public BrushConverter(StringTable4 stringTable, StrokeRecorder recorder)
    {
        if (stringTable == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923682985));
        }
        if (recorder == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923682980));
        }

        this.stringTable = stringTable;
        this.recorder = recorder;
    }
    /// <summary>
    /// The kind reported by GetKind decides which cast is made. A brush whose kind and runtime type
    /// disagree fails with an InvalidCastException, not the NotSupportedException below.
    /// </summary>
    public object ConvertBrush(Brush3 patternBrush)
    {
        if (patternBrush == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923683039));
        }
        switch (patternBrush.GetKind())
        {
            default:
                break;

            case BrushType3.Solid:
                return GetSolidBrush((SolidFill)patternBrush);

            case BrushType3.Hatch:
                return GetHatchBrush((HatchEntityAdapter)patternBrush);

            case BrushType3.Texture:
                return GetTextureBrush((TextureData)patternBrush);

            case BrushType3.LinearGradient:
                return GetLinearGradientBrush((LinearGradientFill)patternBrush);

            case BrushType3.PathGradient:
                return GetPathGradientBrush((PathGradientFill)patternBrush);
        }
        // Kinds not matched by a case fall out of the switch through the default break and end
        // here.
        throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923683018), typeof(BrushType3).FullName));
    }
    private object GetSolidBrush(SolidFill brush)
    {
        return ColorStringFormatter.FormatColor(brush.GetShape());
    }
    private object GetHatchBrush(HatchEntityAdapter brush)
    {
        return CreateBrushDataFromBrushVector(DrawingRenderer.RenderThumbnail(brush));
    }
    private object GetTextureBrush(TextureData brush)
    {
        return CreateBrushDataFromBrushVector(DrawingRenderer.RenderDrawing(brush));
    }

    private object GetLinearGradientBrush(LinearGradientFill brush) {
        Offset2D tempPoint1 = brush.GetStartPoint();
        Offset2D tempPoint2 = brush.GetEndPoint();
        // If either stored endpoint is zero, both endpoints are replaced by points derived from
        // the angle and bounds. A brush with only one usable endpoint therefore still gets a
        // consistent pair.
        bool containsZeroPoint = tempPoint1.IsZero() || tempPoint2.IsZero();
        if (containsZeroPoint) {
            tempPoint1 = ShapeRenderer5.GetAnchorPoint(brush.GetAngle(), brush.GetBounds());
            tempPoint2 = ShapeRenderer5.GetPointOnCircle(brush.GetAngle(), brush.GetBounds());
        }
        PenWidthWriter brushSource = recorder.ckxs(tempPoint1.GetX(), tempPoint1.GetY(), tempPoint2.GetX(), tempPoint2.GetY());
        ShapeRenderer5.Render(brushSource, brush);
        return brushSource;
    }
    private object GetPathGradientBrush(PathGradientFill brush) {
        float distance = ShapeRenderer5.GetRadius(brush);
        Offset2D centerPoint = brush.GetFocusPoint();
        // The focus point is passed twice, once with the computed radius and once with a radius of
        // 0f.
        PenWidthWriter fillSource = recorder.ckxu(centerPoint.GetX(), centerPoint.GetY(), distance, centerPoint.GetX(), centerPoint.GetY(), 0f);
        ShapeRenderer5.Render(fillSource, brush);
        return fillSource;
    }
    /// <summary>
    /// Hatch and texture brushes are rasterized first, then serialized to bytes. The bytes are
    /// registered in the string table to get a reference, and the recorder wraps that reference in
    /// the returned NativeBrush.
    /// </summary>
    private NativeBrush CreateBrushDataFromBrushVector(RasterImage3 image)
    {
        byte[] imageBytes = StreamUtils.djxb(image);
        ValueFormatter reference = stringTable.ToReference(imageBytes);
        return recorder.ckxt(reference);
    }
}
