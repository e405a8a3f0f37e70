/*
 * Turns a brush into the value a graphics-state builder expects, choosing a conversion by the
 * brush's reported type. Solid brushes become a formatted color. Hatch and texture brushes are
 * drawn to a bitmap, encoded by ImageConverter.ToJpegBytes, registered as a stream and wrapped in
 * an image pattern. Gradients become builder commands, and GradientHelper adds their stops. The
 * stream registry and state builder passed to the constructor are shared by every conversion.
 */
using System;
using System.Drawing;
using Aspose.Drawing;

internal sealed class BrushConverter
{
    private readonly StreamRegistry streamRegistry;

    private readonly GraphicsStateBuilder stateBuilder;

    public BrushConverter(StreamRegistry config, GraphicsStateBuilder factory)
    {
        if (config == null)
        {
            throw new ArgumentNullException("[FFB004B3-896F-41C1-9F93-619DD7EE06B4]");
        }
        if (factory == null)
        {
            throw new ArgumentNullException("[4B9CAAE5-1FF3-4665-97C6-F9C4F3FFE752]");
        }
        streamRegistry = config;
        stateBuilder = factory;
    }

    public object ConvertBrush(BrushBase brush)
    {
        if (brush == null)
        {
            throw new ArgumentNullException("[4F56FF09-2C04-4600-9880-A3247E3C24F2]");
        }
        // Each cast relies on GetBrushType matching the brush's concrete class; a mismatch throws
        // InvalidCastException, and an unlisted type throws NotSupportedException.
        switch (brush.GetBrushType())
        {
            case DrBrushType.Solid:
                return ConvertSolid((SolidBrushHolder)brush);
            case DrBrushType.Hatch:
                return ConvertHatch((HatchBrush2)brush);
            case DrBrushType.Texture:
                return ConvertTexture((ImageTextureBrush)brush);
            case DrBrushType.LinearGradient:
                return ConvertLinearGradient((LinearGradientBrush2)brush);
            case DrBrushType.PathGradient:
                return ConvertPathGradient((PathGradientBrush2)brush);
            default:
                throw new NotSupportedException(string.Format("[24D779D6-0DD9-4AB5-8817-4F7E74528340]", typeof(DrBrushType).FullName));
        }
    }

    private object ConvertSolid(SolidBrushHolder brush)
    {
        return ColorFormatter.FormatColor(brush.GetBrush());
    }

    private object ConvertHatch(HatchBrush2 brush)
    {
        return CreateImagePattern(BitmapBrushFactory.CreateHatchBitmap(brush));
    }

    private object ConvertTexture(ImageTextureBrush brush)
    {
        return CreateImagePattern(BitmapBrushFactory.CreateTextureBitmap(brush));
    }

    private object ConvertLinearGradient(LinearGradientBrush2 brush)
    {
        PointF a = brush.GetStartPoint();
        PointF pointF = brush.GetEndPoint();
        // An empty start point makes the gradient line come from the brush's angle and rectangle
        // instead of its stored points.
        if (a.IsEmpty || a.IsEmpty)
        {
            a = GradientHelper.GetPointOnEdge(brush.GetAngle(), brush.GetRectangle());
            pointF = GradientHelper.GetRadialPoint(brush.GetAngle(), brush.GetRectangle());
        }
        PointF startPoint = a;
        PointF endPoint = pointF;
        FloatParameterCommand command = stateBuilder.cnpe(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
        GradientHelper.AddGradientStops(command, brush);
        return command;
    }

    private object ConvertPathGradient(PathGradientBrush2 brush)
    {
        float angle = GradientHelper.GetRadius(brush);
        // The dqsz point is passed as both the first and the second center, with the GetRadius
        // value third and 0 last.
        FloatParameterCommand command = stateBuilder.cnpg(brush.dqsz.X, brush.dqsz.Y, angle, brush.dqsz.X, brush.dqsz.Y, 0f);
        GradientHelper.AddGradientStops(command, brush);
        return command;
    }

    private DefaultRecordWriter CreateImagePattern(Bitmap a)
    {
        byte[] rawFrameData;
        try
        {
            rawFrameData = ImageConverter.ToJpegBytes(a);
        }
        finally
        {
            a.Dispose();
        }
        CommandContext imageSource = streamRegistry.OpenStream(rawFrameData);
        return stateBuilder.cnpf(imageSource);
    }
}
