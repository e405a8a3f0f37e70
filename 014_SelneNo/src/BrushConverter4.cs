/*
 * Turns a BrushDescriptor into the value used for a fill: a color string for solid fills, an image
 * brush for hatch and texture fills, and a ShapeCommandForwarder for linear and path gradients.
 * ConvertBrush reads the fill type, casts the descriptor to the matching model and calls one
 * private converter. Image fills are rendered to a bitmap, encoded as JPEG, loaded through
 * ImageLoader4 and wrapped by GraphicsOperationWriter, whose bhwn and bhwp calls also produce the
 * gradient objects.
 */
using System.Drawing;

internal sealed class BrushConverter4
{
    private readonly ImageLoader4 imageLoader;

    private readonly GraphicsOperationWriter operationWriter;

    public BrushConverter4(ImageLoader4 imageLoader, GraphicsOperationWriter operationWriter)
    {
        if (imageLoader == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312988750));
        }

        if (operationWriter == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312988741));
        }

        this.imageLoader = imageLoader;
        this.operationWriter = operationWriter;
    }

    /// <summary>
    /// The return type is object because the result may be a string, an ImageBrush or a
    /// ShapeCommandForwarder. Any FillType value outside the five cases falls through to
    /// NotSupportedException.
    /// </summary>
    public object ConvertBrush(BrushDescriptor brush)
    {
        if (brush == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312988760));
        }

        switch (brush.GetBrushType())
        {
            case FillType.Solid:
                return ConvertSolid((SolidFill)(object)brush);
            case FillType.Hatch:
                return ConvertHatch((HatchPattern)(object)brush);
            case FillType.Texture:
                return ConvertTexture((TextureBrushModel)(object)brush);
            case FillType.LinearGradient:
                return ConvertLinearGradient((LinearGradientFill)(object)brush);
            case FillType.PathGradient:
                return ConvertPathGradient((PathGradientBrushData)(object)brush);
        }

        throw new System.NotSupportedException(string.Format(StringDecoder.DecodeString(312988783), (object)typeof(FillType).FullName));
    }

    private object ConvertSolid(SolidFill fill)
    {
        string color = StyleFormatter.FormatColor(fill.GetColor());
        return color;
    }

    private object ConvertHatch(HatchPattern pattern)
    {
        ImageBrush imageBrush = CreateImageBrush(BrushBitmapFactory.CreateHatchBitmap(pattern));
        return imageBrush;
    }

    private object ConvertTexture(TextureBrushModel texture)
    {
        ImageBrush imageBrush = CreateImageBrush(BrushBitmapFactory.CreateTextureBitmap(texture));
        return imageBrush;
    }

    private object ConvertLinearGradient(LinearGradientFill gradient)
    {
        System.Drawing.PointF point = gradient.GetStartPoint();
        System.Drawing.PointF pointF = gradient.GetEndPoint();
        // PointF.IsEmpty is true only when both X and Y are zero, so a start of (0,0) with an end
        // of (100,0) still counts as missing, and both points are then recomputed from the angle
        // and rectangle.
        if (point.IsEmpty || pointF.IsEmpty)
        {
            point = BrushHelper.btre(gradient.GetAngle(), gradient.GetRectangle());
            pointF = BrushHelper.btrf(gradient.GetAngle(), gradient.GetRectangle());
        }

        ShapeCommandForwarder f = operationWriter.bhwn(point.X, point.Y, pointF.X, pointF.Y);
        BrushHelper.btrd(f, gradient);
        return f;
    }

    private object ConvertPathGradient(PathGradientBrushData gradient)
    {
        float radius = BrushHelper.btrc(gradient);
        System.Drawing.PointF centerPoint = gradient.CenterPoint;
        // The center point is passed twice, once with btrc's radius and once with 0; for example,
        // center (10,20) and radius 5 give (10, 20, 5, 10, 20, 0).
        ShapeCommandForwarder f = operationWriter.bhwp(centerPoint.X, centerPoint.Y, radius, centerPoint.X, centerPoint.Y, 0f);
        BrushHelper.btrd(f, gradient);
        return f;
    }

    private ImageBrush CreateImageBrush(System.Drawing.Bitmap bitmap)
    {
        byte[] array;
        // The bitmap is disposed once its JPEG bytes exist, so callers hand over ownership and
        // must not reuse it.
        using (bitmap)
        {
            array = ImageConversions.ToJpegBytes(bitmap);
        }
        ValueFormatter cr = imageLoader.LoadImage(array);
        return operationWriter.bhwo(cr);
    }
}
