/*
 * Turns fill descriptions into System.Drawing brushes and, for gradients, into pre-rendered
 * picture tiles. CreateBrush dispatches on the fill kind to one builder per kind, and the tile
 * kind is first converted to a path-gradient fill and then handled like one. The gradient builders
 * copy stops, blend factors, wrap mode and transform onto the GDI+ brush. Picture fills decode
 * image bytes into a TextureBrush, with optional colour remapping and transparency.
 * CreateTileWithBounds and CreateLinearTile go the other way: they paint a gradient brush into a
 * small bitmap, save it as PNG and wrap the bytes in a BrushTarget that carries the matching
 * transform.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

internal static class BitmapFactory
{
    /// <summary>
    /// Dispatch is on the fill's own kind, and each cast relies on that kind matching the runtime
    /// type of d. The bounds e are used only by the tile case, and any kind outside the six listed
    /// throws InvalidOperationException.
    /// </summary>
    public static Brush CreateBrush(FillSource2 d, RectangleF e)
    {
        switch (d.GetFillKind())
        {
            case ShapeKind2.Solid:
                return BitmapFactory.CreateSolidBrush((SolidFill)d);
            case ShapeKind2.Hatch:
                return BitmapFactory.CreateHatchBrush((HatchBrushData)d);
            case ShapeKind2.Picture:
                return BitmapFactory.CreatePictureBrush((BrushTarget)d);
            case ShapeKind2.Gradient:
                return BitmapFactory.CreateLinearGradientBrush((GradientSource)d);
            case ShapeKind2.PathGradient:
                return BitmapFactory.CreatePathGradientBrush((BitmapImage)d);
            case ShapeKind2.Tile:
                return BitmapFactory.CreateTextureBrush((TextureBrush2)d, e);
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076916388));
        }
    }

    /// <summary>
    /// Tile fills get no brush type of their own: BrushFactory.CreatePathFill builds a
    /// path-gradient fill from d and the bounds e, and that fill is turned into a
    /// PathGradientBrush.
    /// </summary>
    private static Brush CreateTextureBrush(TextureBrush2 d, RectangleF e)
    {
        return BitmapFactory.CreatePathGradientBrush(BrushFactory.CreatePathFill(d, e));
    }

    /// <summary>
    /// Builds the brush from the fill's path, then copies onto it the centre point, the optional
    /// centre colour, the transform, the wrap mode, the optional interpolation colours, the
    /// optional blend and the surround colours. The transform is multiplied onto the brush's
    /// current one rather than assigned. The caller owns the returned brush and must dispose it,
    /// while the temporary path and matrix are disposed here.
    /// </summary>
    private static Brush CreatePathGradientBrush(BitmapImage d)
    {
        Brush result;
        using (GraphicsPath graphicsPath = PathConverter.ToGraphicsPath(d.GetPath()))
        {
            PathGradientBrush pathGradientBrush = new PathGradientBrush(graphicsPath);
            pathGradientBrush.CenterPoint = d.GetCenterPoint();
            // A null centre colour leaves the brush's centre colour as GDI+ set it.
            if (d.GetCenterColor() != null)
            {
                pathGradientBrush.CenterColor = d.GetCenterColor().ToColor();
            }
            using (Matrix matrix = BinaryValueEncoder.ToSystemMatrix(d.GetTransform()))
            {
                pathGradientBrush.MultiplyTransform(matrix);
            }
            pathGradientBrush.WrapMode = d.GetWrapMode();
            if (d.GetColorStops() != null)
            {
                pathGradientBrush.InterpolationColors = BitmapFactory.CreateColorBlend(d);
            }
            if (d.GetBlendFactors() != null)
            {
                pathGradientBrush.Blend = BitmapFactory.CreateBlend(d);
            }
            BitmapFactory.ApplySurroundColors(d, pathGradientBrush);
            result = pathGradientBrush;
        }
        return result;
    }

    /// <summary>
    /// Null or empty surround colours leave the brush unchanged; otherwise each stored colour is
    /// converted in order into a new array.
    /// </summary>
    private static void ApplySurroundColors(BitmapImage d, PathGradientBrush e)
    {
        if (d.GetSurroundColors() == null || d.GetSurroundColors().Length == 0)
        {
            return;
        }
        Color[] array = new Color[d.GetSurroundColors().Length];
        for (int i = 0; i < d.GetSurroundColors().Length; i++)
        {
            array[i] = d.GetSurroundColors()[i].ToColor();
        }
        e.SurroundColors = array;
    }

    /// <summary>
    /// Builds a horizontal gradient (angle 0) across the fill's rectangle, from the start colour to
    /// the end colour, then applies the transform, wrap mode, blend and colour stops.
    /// </summary>
    private static Brush CreateLinearGradientBrush(GradientSource d)
    {
        LinearGradientBrush linearGradientBrush = new LinearGradientBrush(d.GetRectangle(), d.GetStartColor().ToColor(), d.GetEndColor().ToColor(), 0f);
        using (Matrix matrix = BinaryValueEncoder.ToSystemMatrix(d.GetTransform()))
        {
            linearGradientBrush.MultiplyTransform(matrix);
        }
        // LinearGradientBrush rejects WrapMode.Clamp, so a clamped fill is drawn with Tile
        // instead.
        linearGradientBrush.WrapMode = ((d.GetWrapMode() == WrapMode.Clamp) ? WrapMode.Tile : d.GetWrapMode());
        if (d.GetBlendFactors() != null)
        {
            linearGradientBrush.Blend = BitmapFactory.CreateBlend(d);
        }
        if (d.GetColorStops() != null)
        {
            linearGradientBrush.InterpolationColors = BitmapFactory.CreateColorBlend(d);
        }
        return linearGradientBrush;
    }

    /// <summary>
    /// Splits the colour stops into the parallel Colors and Positions arrays that ColorBlend
    /// expects, keeping stop order. Linear and path gradients both pass in here as BrushOptions.
    /// Example: stops (red, 0) and (blue, 1) give Colors {red, blue} and Positions {0, 1}.
    /// </summary>
    private static ColorBlend CreateColorBlend(BrushOptions d)
    {
        Color[] array = new Color[d.GetColorStops().Length];
        float[] array2 = new float[d.GetColorStops().Length];
        for (int i = 0; i < d.GetColorStops().Length; i++)
        {
            array[i] = d.GetColorStops()[i].GetColor().ToColor();
            array2[i] = d.GetColorStops()[i].GetPosition();
        }
        return new ColorBlend
        {
            Colors = array,
            Positions = array2
        };
    }

    /// <summary>
    /// Factors and positions are passed through unchanged, so their lengths and ranges are whatever
    /// the fill stores.
    /// </summary>
    private static Blend CreateBlend(BrushOptions d)
    {
        return new Blend
        {
            Factors = d.GetBlendFactors(),
            Positions = d.GetBlendPositions()
        };
    }

    /// <summary>
    /// Decodes the fill's image bytes into a TextureBrush that has the fill's transform and wrap
    /// mode. A remap table is set whenever remap colours exist. An alpha in [0, 1) is applied in
    /// the same ImageAttributes only when there is no remap table. When both are present,
    /// CreatePictureTexture applies the alpha in a second pass over the already remapped texture.
    /// The attributes are disposed on every path.
    /// </summary>
    private static Brush CreatePictureBrush(BrushTarget d)
    {
        ImageAttributes imageAttributes = new ImageAttributes();
        Brush result;
        try
        {
            bool recolorOld = d.GetRemapColors() != null;
            // A negative alpha, or an alpha of 1 or more, means no transparency step: 0.4
            // qualifies, 1.0 does not.
            bool recolorAlpha = d.GetAlpha() >= 0f && d.GetAlpha() < 1f;
            BitmapFactory.ApplyRemapTable(d, imageAttributes);
            if (!recolorOld && recolorAlpha)
            {
                BitmapFactory.ApplyTransparency(d, imageAttributes);
            }
            // The decoded image is disposed in the finally block whether or not the texture is
            // built.
            Image image = Image.FromStream(new MemoryStream(d.GetImageBytes()));
            TextureBrush textureBrush;
            try
            {
                RectangleF srcRect = BitmapFactory.GetSourceRectangle(d, image);
                textureBrush = BitmapFactory.CreatePictureTexture(d, image, srcRect, imageAttributes, recolorOld && recolorAlpha);
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }
            using (Matrix matrix = BinaryValueEncoder.ToSystemMatrix(d.GetTransform()))
            {
                textureBrush.Transform = matrix;
            }
            textureBrush.WrapMode = d.GetWrapMode();
            result = textureBrush;
        }
        finally
        {
            imageAttributes.Dispose();
        }
        return result;
    }

    /// <summary>
    /// When flag is false, the first texture is returned as it is. Otherwise the first texture's
    /// image is used to build a second brush through fresh attributes that hold only the
    /// transparency matrix. That brush takes the whole image, because the source rectangle was
    /// already applied by the first texture. The temporary attributes and the first brush are then
    /// disposed, so only the returned brush remains.
    /// </summary>
    private static TextureBrush CreatePictureTexture(BrushTarget d, Image e, RectangleF x, ImageAttributes y, bool flag)
    {
        TextureBrush textureBrush = BitmapFactory.CreateTextureSafe(e, x, y);
        if (!flag)
        {
            return textureBrush;
        }
        y = new ImageAttributes();
        BitmapFactory.ApplyTransparency(d, y);
        TextureBrush textureBrush2 = textureBrush;
        using (Image image = textureBrush.Image)
        {
            textureBrush = BitmapFactory.CreateTextureSafe(image, new RectangleF(0f, 0f, (float)image.Width, (float)image.Height), y);
        }
        y.Dispose();
        textureBrush2.Dispose();
        return textureBrush;
    }

    /// <summary>
    /// Tries the TextureBrush constructor directly. If it throws for any reason, the image is
    /// copied into a new bitmap and the constructor is tried once more; a second failure propagates
    /// to the caller.
    /// </summary>
    private static TextureBrush CreateTextureSafe(Image d, RectangleF e, ImageAttributes x)
    {
        TextureBrush result;
        try
        {
            result = new TextureBrush(d, e, x);
        }
        catch
        {
            result = BitmapFactory.CreateTextureFromCopy(d, e, x);
        }
        return result;
    }

    /// <summary>
    /// The bounds e serve twice: they build the path-gradient fill and they size the bitmap that
    /// CreateTileWithBounds renders.
    /// </summary>
    internal static BrushTarget CreateTexture(TextureBrush2 d, RectangleF e, GlyphCache x)
    {
        return BitmapFactory.CreateTileWithBounds(BrushFactory.CreatePathFill(d, e), e, x);
    }

    /// <summary>
    /// Draws the image at its own size into a fresh bitmap with the same resolution, then builds
    /// the brush from that copy with the same source rectangle and attributes. The copy is disposed
    /// on return.
    /// </summary>
    private static TextureBrush CreateTextureFromCopy(Image d, RectangleF e, ImageAttributes x)
    {
        using (Bitmap bitmap = new Bitmap(d.Width, d.Height))
        {
            bitmap.SetResolution(d.HorizontalResolution, d.VerticalResolution);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.DrawImage(d, 0, 0, d.Width, d.Height);
            }
            return new TextureBrush(bitmap, e, x);
        }
    }

    /// <summary>
    /// Remap colours are stored as consecutive pairs, old colour then new colour. Integer division
    /// drops an unpaired last entry: five entries give two maps, 0 to 1 and 2 to 3, and index 4 is
    /// ignored. A null list leaves the attributes untouched.
    /// </summary>
    private static void ApplyRemapTable(BrushTarget d, ImageAttributes e)
    {
        if (d.GetRemapColors() == null)
        {
            return;
        }
        ColorMap[] array = new ColorMap[d.GetRemapColors().Length / 2];
        for (int i = 0; i < array.Length; i++)
        {
            ColorMap colorMap = new ColorMap();
            colorMap.OldColor = d.GetRemapColors()[i * 2].ToColor();
            colorMap.NewColor = d.GetRemapColors()[i * 2 + 1].ToColor();
            array[i] = colorMap;
        }
        e.SetRemapTable(array);
    }

    /// <summary>
    /// An alpha equal to float.MinValue leaves the attributes unchanged. A new ColorMatrix starts
    /// as the identity, so only the chosen diagonal entries change. For CMYK image data the alpha
    /// scales all four entries from 0 to 3. For other formats only the alpha entry [3,3] is scaled,
    /// so an alpha of 0.5 halves every pixel's opacity. The matrix applies to bitmaps only.
    /// </summary>
    private static void ApplyTransparency(BrushTarget d, ImageAttributes e)
    {
        if (d.GetAlpha() == -3.40282347E+38f)
        {
            return;
        }
        ColorMatrix colorMatrix = new ColorMatrix();
        if (ImageCodecHelper.DetectFormat(d.GetImageBytes()) == ImageFormat3.Cmyk)
        {
            for (int i = 0; i < 4; i++)
            {
                colorMatrix[i, i] = d.GetAlpha();
            }
        }
        else
        {
            colorMatrix[3, 3] = d.GetAlpha();
        }
        e.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
    }

    /// <summary>
    /// An empty stored source rectangle means the whole image: a 200 by 100 image yields (0, 0,
    /// 200, 100).
    /// </summary>
    private static RectangleF GetSourceRectangle(BrushTarget d, Image e)
    {
        if (!(d.GetSourceRect() == RectangleF.Empty))
        {
            return d.GetSourceRect();
        }
        return new RectangleF(0f, 0f, (float)e.Width, (float)e.Height);
    }

    private static Brush CreateHatchBrush(HatchBrushData d)
    {
        return new HatchBrush(d.GetHatchStyle(), d.GetForeColor().ToColor(), d.GetBackColor().ToColor());
    }

    private static Brush CreateSolidBrush(SolidFill d)
    {
        return new SolidBrush(d.GetColor().ToColor());
    }

    /// <summary>
    /// Empty bounds make RenderPathGradientBitmap use a 100 by 100 bitmap.
    /// </summary>
    public static BrushTarget CreateTileFromFill(BitmapImage d, GlyphCache e)
    {
        return BitmapFactory.CreateTileWithBounds(d, RectangleF.Empty, e);
    }

    /// <summary>
    /// The clone's path and centre point are transformed by d's transform, and the clone's own
    /// transform is reset, so the geometry is in final coordinates when the brush is built. The
    /// brush's bounding rectangle then drives the rendering: RenderPathGradientBitmap paints a
    /// background, and RenderBrushTile paints the brush over it. Outside the path, where a path
    /// gradient paints nothing, the background stays. The tile takes d's wrap mode, with Clamp
    /// mapped to Tile.
    /// </summary>
    public static BrushTarget CreateTileWithBounds(BitmapImage d, RectangleF e, GlyphCache x)
    {
        BitmapImage bitmapImage = (BitmapImage)d.Clone();
        bitmapImage.SetTransform(new TransformMatrix());
        bitmapImage.GetPath().Transform(d.GetTransform());
        bitmapImage.SetCenterPoint(d.GetTransform().TransformPoint(d.GetCenterPoint()));
        BrushTarget result;
        // The brush is disposed once the tile has been rendered from it.
        using (PathGradientBrush pathGradientBrush = (PathGradientBrush)BitmapFactory.CreateBrush(bitmapImage, RectangleF.Empty))
        {
            RectangleF rectangle = pathGradientBrush.Rectangle;
            BrushTarget brushTarget = BitmapFactory.RenderBrushTile(rectangle, pathGradientBrush, BitmapFactory.RenderPathGradientBitmap(bitmapImage, rectangle, e));
            brushTarget.SetWrapMode((d.GetWrapMode() == WrapMode.Clamp) ? WrapMode.Tile : d.GetWrapMode());
            result = brushTarget;
        }
        return result;
    }

    /// <summary>
    /// No background bitmap is passed, so the gradient is rendered over its own bounding rectangle
    /// into a default 100 by 100 bitmap. Clamp is mapped to Tile as for linear brushes.
    /// </summary>
    public static BrushTarget CreateLinearTile(GradientSource d)
    {
        BrushTarget result;
        using (LinearGradientBrush linearGradientBrush = (LinearGradientBrush)BitmapFactory.CreateBrush(d, RectangleF.Empty))
        {
            BrushTarget brushTarget = BitmapFactory.RenderBrushTile(linearGradientBrush.Rectangle, linearGradientBrush, null);
            brushTarget.SetWrapMode((d.GetWrapMode() == WrapMode.Clamp) ? WrapMode.Tile : d.GetWrapMode());
            result = brushTarget;
        }
        return result;
    }

    /// <summary>
    /// Each side is 100 when the bounds x are empty. Otherwise it is the larger of the bounds and
    /// the brush rectangle, rounded up and clamped to [10, 100]. The bitmap is then made square
    /// using the larger side. Example: bounds 40 by 250 with a rectangle of 30 by 20 give 40 and
    /// 100, so the bitmap is 100 by 100. Bounds 5 by 5 with a rectangle of 3 by 3 give 10 by 10.
    /// </summary>
    private static Bitmap RenderPathGradientBitmap(BitmapImage d, RectangleF e, RectangleF x)
    {
        int num = (x.IsEmpty ? 100 : Math.Max(Math.Min(100, (int)Math.Ceiling((double)Math.Max(x.Width, e.Width))), 10));
        int num2 = (x.IsEmpty ? 100 : Math.Max(Math.Min(100, (int)Math.Ceiling((double)Math.Max(x.Height, e.Height))), 10));
        int num3 = Math.Max(num, num2);
        num2 = Math.Max(num3, num2);
        Bitmap2 bitmap = new Bitmap2(num3, num2);
        ColorValue2 fillColor;
        // The background colour is the first colour stop, else the first surround colour, else the
        // centre colour.
        if (d.GetColorStops() != null && d.GetColorStops().Length != 0)
        {
            fillColor = d.GetColorStops()[0].GetColor();
        }
        else if (d.GetSurroundColors() != null && d.GetSurroundColors().Length != 0)
        {
            fillColor = d.GetSurroundColors()[0];
        }
        else
        {
            fillColor = d.GetCenterColor();
        }
        // Built the same way RenderBrushTile later builds its transform, from rectangle e and the
        // bitmap size, with the fill's own transform prepended, so the path painted here lines up
        // with the brush painted there.
        TransformMatrix transform = TransformMatrix.FromRectangles(e, new RectangleF(0f, 0f, (float)bitmap.GetWidth(), (float)bitmap.GetHeight()));
        if (d.GetTransform() != null)
        {
            transform.Multiply(d.GetTransform(), MatrixOrder.Prepend);
        }
        using (GraphicsCanvas canvas = new GraphicsCanvas(bitmap))
        {
            canvas.FillRectangle(fillColor, 0f, 0f, (float)bitmap.GetWidth(), (float)bitmap.GetHeight());
            // The path is painted in a colour that always differs from the background: black on
            // white, and white on anything else.
            ColorValue2 contrastColor = (fillColor == ColorValue2.White) ? ColorValue2.Black : ColorValue2.White;
            using (GraphicsPath graphicsPath = PathConverter.ToGraphicsPath(d.GetPath()))
            {
                Graphics graphics = canvas.GetGraphics();
                graphics.PageUnit = GraphicsUnit.Pixel;
                using (Matrix matrix = BinaryValueEncoder.ToSystemMatrix(transform))
                {
                    graphics.Transform = matrix;
                }
                using (SolidBrush solidBrush = new SolidBrush(contrastColor.ToColor()))
                {
                    graphics.FillPath(solidBrush, graphicsPath);
                }
            }
            // The kernel's range contains only the contrast colour, which the background never
            // has, so it matches only pixels painted by the path fill.
            ImageKernel imageKernel = new ImageKernel();
            imageKernel.AddRange(new ColorRange(contrastColor, contrastColor));
            bitmap.ApplyKernel(imageKernel);
        }
        return bitmap.ToBitmap();
    }

    /// <summary>
    /// Paints brush e over rectangle d at 96 dpi, into bitmap x or into a new 100 by 100 bitmap
    /// when x is null. The using block disposes x, so the caller gives up ownership of it. The
    /// result is PNG bytes wrapped in a BrushTarget, together with a clone of the transform, so the
    /// tile keeps its own matrix.
    /// </summary>
    private static BrushTarget RenderBrushTile(RectangleF d, Brush e, Bitmap x)
    {
        BrushTarget result;
        using (Bitmap bitmap = ((x == null) ? new Bitmap(100, 100) : x))
        {
            bitmap.SetResolution(96f, 96f);
            TransformMatrix transform = TransformMatrix.FromRectangles(d, new RectangleF(0f, 0f, (float)bitmap.Width, (float)bitmap.Height));
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.PageUnit = GraphicsUnit.Pixel;
                using (Matrix matrix = BinaryValueEncoder.ToSystemMatrix(transform))
                {
                    graphics.Transform = matrix;
                }
                graphics.FillRectangle(e, d);
            }
            MemoryStream memoryStream = new MemoryStream();
            byte[] array;
            try
            {
                bitmap.Save(memoryStream, ImageFormat.Png);
                array = StreamUtil.ReadAllBytes(memoryStream);
            }
            finally
            {
                if (memoryStream != null)
                {
                    memoryStream.Dispose();
                }
            }
            BrushTarget brushTarget = new BrushTarget(array);
            brushTarget.SetTransform(transform.Clone());
            result = brushTarget;
        }
        return result;
    }
}
