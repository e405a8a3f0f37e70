/*
 * Turns the program's brush descriptions into System.Drawing brushes. ConvertBrush picks a builder
 * by brush kind, and each builder copies colors, the transform and the tiling mode onto the
 * matching GDI+ brush. Texture brushes decode their stored image bytes and apply a color remap
 * table and an opacity matrix through ImageAttributes; when both are present, the image goes
 * through a second pass. Path and linear gradients can also be rasterized: the GDI+ brush fills a
 * bitmap, the bitmap is saved as PNG into a new texture node, and that node keeps the inverse of
 * the rect-to-pixel mapping.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

[MetadataAttribute("Manual porting by design.")]
internal static class BrushConverter
{
    /// <summary>
    /// Each kind is cast to its concrete class before its builder runs, and any unlisted kind
    /// throws. The caller owns the returned brush and must dispose it.
    /// </summary>
    public static System.Drawing.Brush ConvertBrush(Brush2 brush)
    {
        switch (brush.GetBrushKind())
        {
        case BrushKind.Solid:
            return CreateSolidBrush((TargetHolder)brush);
        case BrushKind.Hatch:
            return CreateHatchBrush((HatchBrushSettings)brush);
        case BrushKind.Texture:
            return CreateTextureBrush((ElementNode5)brush);
        case BrushKind.LinearGradient:
            return CreateLinearGradientBrush((BoundedElement2)brush);
        case BrushKind.PathGradient:
            return CreatePathGradientBrush((PatternBrush)brush);
        default:
            throw new InvalidOperationException("Unknown brush type.");
        }
    }

    private static System.Drawing.Brush CreatePathGradientBrush(PatternBrush brush)
    {
        using GraphicsPath graphicsPath = PathBuilder3.ToGraphicsPath(brush.GetPath());
        PathGradientBrush pathGradientBrush = new PathGradientBrush(graphicsPath);
        pathGradientBrush.CenterPoint = brush.GetCenterPoint();
        // With no center color, GDI+ keeps its default center color.
        if (brush.GetCenterColor() != null)
        {
            pathGradientBrush.CenterColor = brush.GetCenterColor().ToColor();
        }
        // The stored transform is multiplied into the brush's existing transform, and the
        // temporary Matrix is disposed right after.
        using (Matrix matrix = MatrixSerializer.ToMatrix(brush.GetBrush()))
        {
            pathGradientBrush.MultiplyTransform(matrix);
        }
        pathGradientBrush.WrapMode = brush.GetTilingMode();
        // Interpolation colors replace the plain gradient with one stop per child.
        if (brush.GetChildren() != null)
        {
            pathGradientBrush.InterpolationColors = CreateColorBlend(brush);
        }
        ApplySurroundColors(brush, pathGradientBrush);
        return pathGradientBrush;
    }

    private static void ApplySurroundColors(PatternBrush gradient, PathGradientBrush target)
    {
        // A null or empty list leaves the GDI+ default surround colors in place.
        if (gradient.GetSurroundColors() == null || gradient.GetSurroundColors().Length == 0)
        {
            return;
        }
        Color[] array = new Color[gradient.GetSurroundColors().Length];
        for (int i = 0; i < gradient.GetSurroundColors().Length; i++)
        {
            array[i] = gradient.GetSurroundColors()[i].ToColor();
        }
        target.SurroundColors = array;
    }

    private static System.Drawing.Brush CreateLinearGradientBrush(BoundedElement2 gradient)
    {
        // Angle 0 with GetAnchor as the start color and GetAlignment as the end color; any
        // rotation comes only from the stored transform below.
        LinearGradientBrush linearGradientBrush = new LinearGradientBrush(gradient.GetBounds(), gradient.GetAnchor().ToColor(), gradient.GetAlignment().ToColor(), 0f);
        using (Matrix matrix = MatrixSerializer.ToMatrix(gradient.GetBrush()))
        {
            linearGradientBrush.MultiplyTransform(matrix);
        }
        linearGradientBrush.WrapMode = gradient.GetTilingMode();
        // Blend factors set the gradient's falloff, and interpolation colors, when there are
        // children, are assigned after it.
        if (gradient.GetSampleValues() != null)
        {
            linearGradientBrush.Blend = CreateBlend(gradient);
        }
        if (gradient.GetChildren() != null)
        {
            linearGradientBrush.InterpolationColors = CreateColorBlend(gradient);
        }
        return linearGradientBrush;
    }

    /// <summary>
    /// Builds one color and one position per child, in child order. GDI+ rejects the blend when it
    /// is assigned if the positions do not start at 0 and end at 1.
    /// </summary>
    private static ColorBlend CreateColorBlend(SampledNodeBase gradientBrush)
    {
        Color[] array = new Color[gradientBrush.GetChildren().Length];
        float[] array2 = new float[gradientBrush.GetChildren().Length];
        for (int i = 0; i < gradientBrush.GetChildren().Length; i++)
        {
            array[i] = gradientBrush.GetChildren()[i].GetColor().ToColor();
            array2[i] = gradientBrush.GetChildren()[i].GetPosition();
        }
        return new ColorBlend
        {
            Colors = array,
            Positions = array2
        };
    }

    /// <summary>
    /// Sample values become factors and sample weights become positions, so both arrays need the
    /// same length.
    /// </summary>
    private static Blend CreateBlend(SampledNodeBase gradientBrush)
    {
        return new Blend
        {
            Factors = gradientBrush.GetSampleValues(),
            Positions = gradientBrush.GetSampleWeights()
        };
    }

    /// <summary>
    /// Remap is always applied to the shared attributes. Opacity is applied here only when there is
    /// no remap; when there is both, it is left to BuildTextureBrush's second pass.
    /// </summary>
    private static System.Drawing.Brush CreateTextureBrush(ElementNode5 brush)
    {
        using ImageAttributes imageAttributes = new ImageAttributes();
        bool hasRemapTable = brush.GetColorRemap() != null;
        // Only opacities in [0, 1) count, so 1.0 (fully opaque) and negative values add no matrix.
        bool hasOpacity = brush.GetOpacity() >= 0f && brush.GetOpacity() < 1f;
        ApplyColorRemap(brush, imageAttributes);
        if (!hasRemapTable && hasOpacity)
        {
            ApplyOpacity(brush, imageAttributes);
        }
        TextureBrush textureBrush;
        using (System.Drawing.Image image = System.Drawing.Image.FromStream(new MemoryStream(brush.GetImageData())))
        {
            // A non-empty source rect crops the image; an empty one takes the whole image.
            RectangleF rect = GetDestinationRect(brush, image);
            textureBrush = BuildTextureBrush(brush, image, rect, imageAttributes, hasRemapTable && hasOpacity);
        }
        using (Matrix matrix = MatrixSerializer.ToMatrix(brush.GetBrush()))
        {
            // Assigning Transform replaces the brush's transform rather than multiplying into it.
            textureBrush.Transform = matrix;
        }
        textureBrush.WrapMode = brush.GetTilingMode();
        return textureBrush;
    }

    /// <summary>
    /// When the flag is false, the first brush is the result. When true, for example remap plus
    /// opacity 0.5, the remapped brush's image is wrapped again with a fresh opacity-only
    /// ImageAttributes.
    /// </summary>
    private static TextureBrush BuildTextureBrush(ElementNode5 brush, System.Drawing.Image im, RectangleF destRect, ImageAttributes attr, bool ensureCorrectRenderWhileUsingAlpha)
    {
        TextureBrush result = NewTextureBrush(im, destRect, attr);
        if (!ensureCorrectRenderWhileUsingAlpha)
        {
            return result;
        }
        attr = new ImageAttributes();
        ApplyOpacity(brush, attr);
        TextureBrush previous = result;
        using (System.Drawing.Image image = result.Image)
        {
            // The second pass takes the first brush's image in full from (0,0), with only the
            // opacity attributes.
            result = NewTextureBrush(image, new RectangleF(0f, 0f, image.Width, image.Height), attr);
        }
        // The temporary attributes and the first brush are disposed here. The caller's attributes
        // are still disposed by CreateTextureBrush.
        attr.Dispose();
        previous.Dispose();
        return result;
    }

    private static TextureBrush NewTextureBrush(System.Drawing.Image image, RectangleF destRect, ImageAttributes attr)
    {
        try
        {
            return new TextureBrush(image, destRect, attr);
        }
        catch
        {
            // Any exception from the direct constructor falls back to redrawing the image onto a
            // fresh bitmap.
            return NewTextureBrushFromCopy(image, destRect, attr);
        }
    }

    private static TextureBrush NewTextureBrushFromCopy(System.Drawing.Image image, RectangleF destRect, ImageAttributes attr)
    {
        using (Bitmap bitmap = new Bitmap(image.Width, image.Height))
        {
            // Same pixel size and DPI as the source, so destRect still addresses the same region
            // of the copy.
            bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.DrawImage(image, 0, 0, image.Width, image.Height);
            }
            return new TextureBrush(bitmap, destRect, attr);
        }
    }

    private static void ApplyColorRemap(ElementNode5 brush, ImageAttributes attr)
    {
        if (brush.GetColorRemap() == null)
        {
            return;
        }
        // The remap array is read as old/new pairs, so an odd length drops the last entry; 5
        // colors give 2 maps.
        ColorMap[] array = new ColorMap[brush.GetColorRemap().Length / 2];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = new ColorMap
            {
                OldColor = brush.GetColorRemap()[i * 2].ToColor(),
                NewColor = brush.GetColorRemap()[i * 2 + 1].ToColor()
            };
        }
        attr.SetRemapTable(array);
    }

    private static void ApplyOpacity(ElementNode5 brush, ImageAttributes attr)
    {
        // float.MinValue marks "no opacity" and leaves the attributes untouched.
        if (brush.GetOpacity() == float.MinValue)
        {
            return;
        }
        // A new ColorMatrix is the identity, so only the diagonal entries set below change colors.
        ColorMatrix colorMatrix = new ColorMatrix();
        // For WMF images, the R, G, B and alpha diagonals are all scaled; opacity 0.4 multiplies
        // each by 0.4. Other formats scale only alpha, entry [3,3].
        if (ImageDecoder.GetImageKind(brush.GetImageData()) == ImageKind.Wmf)
        {
            for (int i = 0; i < 4; i++)
            {
                colorMatrix[i, i] = brush.GetOpacity();
            }
        }
        else
        {
            colorMatrix[3, 3] = brush.GetOpacity();
        }
        // The matrix is registered for bitmap adjustment only.
        attr.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
    }

    private static RectangleF GetDestinationRect(ElementNode5 brush, System.Drawing.Image image)
    {
        if (brush.GetSourceRect() != RectangleF.Empty)
        {
            return brush.GetSourceRect();
        }
        return new RectangleF(0f, 0f, image.Width, image.Height);
    }

    private static System.Drawing.Brush CreateHatchBrush(HatchBrushSettings brush)
    {
        return new HatchBrush(brush.GetHatchStyle(), brush.GetBackBrush().ToColor(), brush.GetForeBrush().ToColor());
    }

    private static System.Drawing.Brush CreateSolidBrush(TargetHolder brush)
    {
        return new SolidBrush(brush.GetTarget().ToColor());
    }

    /// <summary>
    /// Empty bounds make the mask bitmap a fixed 100x100.
    /// </summary>
    public static ElementNode5 RasterizePathGradientDefault(PatternBrush gradient)
    {
        return RasterizePathGradient(gradient, RectangleF.Empty);
    }

    public static ElementNode5 RasterizePathGradient(PatternBrush gradient, RectangleF drawingBoundsInPixels)
    {
        // Works on a clone so the caller's gradient keeps its transform. The transform is baked
        // into the path points and center point, and the clone gets a fresh TransformMatrix.
        PatternBrush clone = (PatternBrush)gradient.Clone();
        clone.SetBrush(new TransformMatrix());
        clone.GetPath().Transform(gradient.GetBrush());
        clone.SetCenterPoint(gradient.GetBrush().TransformPoint(gradient.GetCenterPoint()));
        using PathGradientBrush pathGradientBrush = (PathGradientBrush)ConvertBrush(clone);
        // The converted brush's Rectangle is the area that gets mapped onto the mask bitmap.
        RectangleF rectangle = pathGradientBrush.Rectangle;
        return RenderToTexture(rectangle, pathGradientBrush, CreateMaskBitmap(clone, rectangle, drawingBoundsInPixels));
    }

    private static Bitmap CreateMaskBitmap(PatternBrush gradient, RectangleF rect, RectangleF boundsInPixels)
    {
        // Each side is the ceiling of the larger of the drawing bounds and the brush rect, clamped
        // to 10..100. Bounds 37.2 over rect 20 gives 38, 3 gives 10, and 250 gives 100.
        int width = (boundsInPixels.IsEmpty ? 100 : Math.Max(Math.Min(100, (int)Math.Ceiling(Math.Max(boundsInPixels.Width, rect.Width))), 10));
        int height = (boundsInPixels.IsEmpty ? 100 : Math.Max(Math.Min(100, (int)Math.Ceiling(Math.Max(boundsInPixels.Height, rect.Height))), 10));
        // Both canvas sides end up as the larger of width and height, so the canvas is square;
        // 38x60 becomes 60x60.
        int canvasWidth = Math.Max(width, height);
        int canvasHeight = Math.Max(canvasWidth, height);
        BitmapCanvas canvas = new BitmapCanvas(canvasWidth, canvasHeight);
        // The fill color is the first child color, else the first surround color, else the center
        // color.
        ArgbColor3 fillColor;
        if (gradient.GetChildren() != null && gradient.GetChildren().Length != 0)
        {
            fillColor = gradient.GetChildren()[0].GetColor();
        }
        else if (gradient.GetSurroundColors() != null && gradient.GetSurroundColors().Length != 0)
        {
            fillColor = gradient.GetSurroundColors()[0];
        }
        else
        {
            fillColor = gradient.GetCenterColor();
        }
        TransformMatrix transform = TransformMatrix.CreateMapping(rect, new RectangleF(0f, 0f, canvas.GetWidth(), canvas.GetHeight()));
        if (gradient.GetBrush() != null)
        {
            // The gradient's own transform is prepended, so it acts before the rect-to-canvas
            // mapping.
            transform.Multiply(gradient.GetBrush(), MatrixOrder.Prepend);
        }
        Graphics2 graphics2 = new Graphics2(canvas);
        try
        {
            graphics2.FillRectangleFromColorSource(fillColor, 0f, 0f, canvas.GetWidth(), canvas.GetHeight());
            // The mask color must differ from the fill color so that only the filled path carries
            // it; a red fill switches the mask to black.
            ArgbColor3 maskColor = ((fillColor == ArgbColor3.Red) ? ArgbColor3.Black : ArgbColor3.Red);
            using (GraphicsPath path = PathBuilder3.ToGraphicsPath(gradient.GetPath()))
            {
                Graphics graphics = graphics2.GetGraphics();
                graphics.PageUnit = GraphicsUnit.Pixel;
                using (Matrix matrix = MatrixSerializer.ToMatrix(transform))
                {
                    graphics.Transform = matrix;
                }
                using (SolidBrush brush = new SolidBrush(maskColor.ToColor()))
                {
                    graphics.FillPath(brush, path);
                }
            }
            ColorFilter filter = new ColorFilter();
            filter.AddRange(new ColorRange2(maskColor, maskColor));
            // The filter covers exactly one color, the mask color.
            canvas.ApplyFilter(filter);
        }
        finally
        {
            ((IDisposable)graphics2).Dispose();
        }
        // The Graphics2 wrapper is already disposed here, so the canvas drawing is complete before
        // conversion.
        return canvas.ToBitmap();
    }

    public static ElementNode5 RasterizeLinearGradientDefault(BoundedElement2 brush)
    {
        // Gamma correction is off by default.
        return RasterizeLinearGradient(brush, false);
    }

    public static ElementNode5 RasterizeLinearGradient(BoundedElement2 brush, bool gammaCorrection)
    {
        // The transform is removed for rendering, so the gradient is drawn untransformed, and
        // restored afterwards.
        TransformMatrix transform = brush.GetBrush();
        brush.SetBrush(null);
        using LinearGradientBrush linearGradientBrush = (LinearGradientBrush)ConvertBrush(brush);
        linearGradientBrush.GammaCorrection = gammaCorrection;
        ElementNode5 result = RenderToTexture(linearGradientBrush.Rectangle, linearGradientBrush, null);
        brush.SetBrush(transform);
        // The original transform is appended after the texture's inverse mapping, so the texture
        // lands where the transformed gradient would.
        result.GetBrush().Multiply(transform, MatrixOrder.Append);
        // Clamp becomes TileFlipXY, and every other tiling mode is kept.
        result.SetTilingMode((brush.GetTilingMode() == System.Drawing.Drawing2D.WrapMode.Clamp) ? System.Drawing.Drawing2D.WrapMode.TileFlipXY : brush.GetTilingMode());
        return result;
    }

    /// <summary>
    /// Takes ownership of a supplied bitmap and disposes it; without one, a 100x100 bitmap is used.
    /// </summary>
    private static ElementNode5 RenderToTexture(RectangleF rect, System.Drawing.Brush brush, Bitmap bmp)
    {
        using Bitmap bitmap = ((bmp == null) ? new Bitmap(100, 100) : bmp);
        // 96 DPI together with pixel page units keeps the mapping in plain pixels.
        bitmap.SetResolution(96f, 96f);
        TransformMatrix transform = TransformMatrix.CreateMapping(rect, new RectangleF(0f, 0f, bitmap.Width, bitmap.Height));
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            graphics.PageUnit = GraphicsUnit.Pixel;
            using (Matrix matrix = MatrixSerializer.ToMatrix(transform))
            {
                graphics.Transform = matrix;
            }
            // Filling rect under the mapping covers the whole bitmap with the brush.
            graphics.FillRectangle(brush, rect);
        }
        MemoryStream memoryStream = new MemoryStream();
        byte[] array;
        try
        {
            bitmap.Save(memoryStream, ImageFormat.Png);
            array = StreamUtils.ReadAllBytes(memoryStream);
        }
        finally
        {
            memoryStream.Dispose();
        }
        ElementNode5 texture = new ElementNode5(array);
        // The inverse mapping takes texture pixels back into rect coordinates.
        texture.SetBrush(transform.GetInverse());
        return texture;
    }
}
