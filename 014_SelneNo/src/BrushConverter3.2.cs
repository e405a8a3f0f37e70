/*
 * Converts the program's own brush descriptions into System.Drawing brushes. CreateBrush reads the
 * brush type, casts the input to the matching holder class and hands it to one builder per kind.
 * The two gradient builders share CreateBlend and CreateColorBlend. The texture builder decodes
 * the stored image bytes and sets up color-remap and opacity attributes before building the brush.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

internal static class BrushConverter3
{
    /// <summary>
    /// Each case casts to the holder class for that type, so an object whose reported type does not
    /// match its class fails with an InvalidCastException.
    /// </summary>
    public static Brush CreateBrush(BrushBase brush)
    {
        switch (brush.GetBrushType())
        {
            case Aspose.Drawing.DrBrushType.Solid:
                return CreateSolidBrush((SolidBrushHolder)brush);
            case Aspose.Drawing.DrBrushType.Hatch:
                return CreateHatchBrush((HatchBrush2)brush);
            case Aspose.Drawing.DrBrushType.Texture:
                return CreateTextureBrush((ImageTextureBrush)brush);
            case Aspose.Drawing.DrBrushType.LinearGradient:
                return CreateLinearGradientBrush((LinearGradientBrush2)brush);
            case Aspose.Drawing.DrBrushType.PathGradient:
                return CreatePathGradientBrush((PathGradientBrush2)brush);
            default:
                throw new InvalidOperationException("Unknown brush type.");
        }
    }

    private static Brush CreatePathGradientBrush(PathGradientBrush2 brush)
    {
        // The gradient outline is made by letting the brush's path visit a path builder, then
        // taking the finished GraphicsPath from it.
        GraphicsPathBuilder2 builder = new GraphicsPathBuilder2();
        (brush.Path).Visit(builder);
        PathGradientBrush result = new PathGradientBrush(builder.GetPath());
        if (brush.CenterColor != null)
        {
            result.CenterColor = brush.CenterColor.ToDrawingColor();
        }
        result.CenterPoint = brush.CenterPoint;
        if (brush.SurroundColors != null)
        {
            result.SurroundColors = ColorConversions.ToColors(brush.SurroundColors);
        }

        result.Transform = MatrixConverter.ToMatrix(brush.GetTransform());
        result.WrapMode = brush.GetWrapMode();
        // Blend factors are applied first and color stops second, so when both are present the
        // color stops are set last.
        if (brush.GetBlendFactors() != null)
        {
            result.Blend = CreateBlend(brush);
        }
        if (brush.GetColorStops() != null)
        {
            result.InterpolationColors = CreateColorBlend(brush, true);
        }
        return result;
    }

    private static LinearGradientBrush CreateLinearGradientBrush(LinearGradientBrush2 brush)
    {
        LinearGradientBrush result;
        // When no usable start/end points exist, or they coincide, the brush is built from
        // the rectangle and angle instead.
        if ((brush.GetStartPoint().IsEmpty && brush.GetEndPoint().IsEmpty) || brush.GetEndPoint() == brush.GetStartPoint())
        {
            // A zero width or height is replaced by 1 because GDI+ rejects an empty rectangle
            // here. For example, 10×0 becomes 10×1, and the adjusted rectangle is also written
            // back to the source brush.
            float x = brush.GetRectangle().Width == 0.0 ? 1 : brush.GetRectangle().Width;
            float y = brush.GetRectangle().Height == 0.0 ? 1 : brush.GetRectangle().Height;
            brush.SetRectangle(new RectangleF(brush.GetRectangle().X, brush.GetRectangle().Y, x, y));
            result = new LinearGradientBrush(brush.GetRectangle(), brush.GetStartColor().ToDrawingColor(), brush.GetEndColor().ToDrawingColor(), (float)brush.GetAngle(), brush.IsAngleScalable());
        }
        else
        {
            result = new LinearGradientBrush(brush.GetStartPoint(), brush.GetEndPoint(), brush.GetStartColor().ToDrawingColor(), brush.GetEndColor().ToDrawingColor());
        }

        Transform2D transform = brush.GetTransform();
        // The brush's transform is multiplied onto the result only when one exists and is not the
        // identity.
        if (transform != null && !transform.IsIdentity())
        {
            result.MultiplyTransform(MatrixConverter.ToMatrix(transform));
        }

        result.WrapMode = brush.GetWrapMode();
        if (brush.GetBlendFactors() != null)
        {
            result.Blend = CreateBlend(brush);
        }
        if (brush.GetColorStops() != null)
        {
            result.InterpolationColors = CreateColorBlend(brush, false);
        }
        return result;
    }

    private static ColorBlend CreateColorBlend(GradientBrush2 brush, bool isPathGradient)
    {
        int len = brush.GetColorStops().Length;
        int offset = 0;
        bool f = len > 0 && brush.GetColorStops()[0].GetPosition() != 0f;
        bool l = len > 0 && brush.GetColorStops()[len - 1].GetPosition() != 1f;
        // A padding slot at index 0 shifts the copied stops right by one.
        if (f) 
        {
            len++;
            offset = 1;
        }

        if (l)
        {
            len++;
        }

        Color[] colors = new Color[len];
        float[] d = new float[len];
        for (int j = 0; j < brush.GetColorStops().Length; j++)
        {
            colors[offset] = brush.GetColorStops()[j].GetColor().ToDrawingColor();
            d[offset++] = brush.GetColorStops()[j].GetPosition();
        }
        if (f)
        {
            colors[0] = colors[1];
            d[0] = 0.0f;
        }

        // A single stop at 0.5 needs both pads: len is 3 and gives positions [0, 0.5, 1], all in
        // the same color.
        if (l && len >= 2)
        {
            colors[len - 1] = colors[len - 2];
            d[len - 1] = 1.0f;
        }

        return new ColorBlend { Colors = colors, Positions = d };
    }

    private static Blend CreateBlend(GradientBrush2 brush)
    {
        return new Blend { Factors = brush.GetBlendFactors(), Positions = brush.GetBlendPositions() };
    }

    private static Brush CreateTextureBrush(ImageTextureBrush brush)
    {
        using (ImageAttributes attributes = new ImageAttributes())
        using (MemoryStream stream = new MemoryStream(brush.GetImageData()))
        {
            ApplyColorRemap(brush, attributes);
            ApplyOpacity(brush, attributes);
            using (Image image = Image.FromStream(stream))
            {
                RectangleF bounds = GetSourceRectangle(brush, image);
                return new TextureBrush(image, bounds, attributes)
                           {
                               Transform = MatrixConverter.ToMatrix(brush.GetTransform()),
                               WrapMode = brush.GetWrapMode()
                           };
            }
        }
    }

    /// <summary>
    /// The color array is read as old/new pairs. Integer division drops an odd trailing entry, so 5
    /// colors give 2 mappings.
    /// </summary>
    private static void ApplyColorRemap(ImageTextureBrush brush, ImageAttributes attributes)
    {
        if (brush.GetColors() == null)
        {
            return;
        }

        ColorMap[] maps = new ColorMap[brush.GetColors().Length / 2];
        for (int i = 0; i < maps.Length; i++)
        {
            ColorMap map = new ColorMap();
            map.OldColor = brush.GetColors()[i * 2].ToDrawingColor();
            map.NewColor = brush.GetColors()[i * 2 + 1].ToDrawingColor();
            maps[i] = map;
        }

        attributes.SetRemapTable(maps);
    }

    private static void ApplyOpacity(ImageTextureBrush brush, ImageAttributes attributes)
    {
        // float.MinValue is the marker for "no opacity change".
        if (brush.GetMaxDimension() == float.MinValue)
        {
            return;
        }

        ColorMatrix matrix = new ColorMatrix();
        // Cell [3,3] scales alpha, so a value of 0.5 halves every bitmap pixel's opacity.
        matrix[3, 3] = brush.GetMaxDimension();
        attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
    }

    private static RectangleF GetSourceRectangle(ImageTextureBrush brush, Image image)
    {
        // An empty bounds rectangle means the whole decoded image is used as the texture.
        if (brush.GetBounds() != RectangleF.Empty)
        {
            return brush.GetBounds();
        }

        return new RectangleF(0, 0, image.Width, image.Height);
    }

    private static Brush CreateHatchBrush(HatchBrush2 brush)
    {
        return new HatchBrush(brush.GetHatchStyle(), brush.GetForeBrush().ToDrawingColor(), brush.GetBackBrush().ToDrawingColor());
    }

    private static Brush CreateSolidBrush(SolidBrushHolder brush)
    {
        return new SolidBrush(brush.GetBrush().ToDrawingColor());
    }
}
