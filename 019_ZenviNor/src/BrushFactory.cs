/*
 * Turns a fill description into a brush: plain colours and gradients become solid fills, line and
 * cross patterns and shade levels become hatch brushes, and bitmap patterns become texture
 * brushes. CreateBrush and CreateBrushForTarget both pass unit scale to CreateBrushWithScale,
 * which chooses by the colour's kind and hands patterns to CreateFillBrush. CreateFillBrush
 * chooses by the pattern's runtime type. Its bitmap path may prepend a 1-bit bitmap header to the
 * raw pattern bytes, may redraw the result as PNG, and then sizes the texture from the scale
 * factors. ToArgbColor converts every foreground colour and turns null into transparent.
 */
using System.IO;

internal sealed class BrushFactory
{
    internal static Brush3 CreateBrush(Color5 color)
    {
        if (color == null)
        {
            return null;
        }
        // Black is only a placeholder: CreateBrushWithScale reads the target colour only for
        // pattern kinds, and for those it is replaced by the colour of the pattern, viewed as a
        // SpatialShape.
        Color5 targetColor = new Color5(0, 0, 0);
        if (color.GetKind().Equals(ColorModel3.Pattern))
        {
            targetColor = ((SpatialShape)color.GetFillPattern()).GetColor();
        }
        return CreateBrushWithScale(color, targetColor, 1f, 1f);
    }

    /// <summary>
    /// The caller's target colour becomes the pattern foreground directly, with no scaling (both
    /// factors 1).
    /// </summary>
    internal static Brush3 CreateBrushForTarget(Color5 color, Color5 targetColor)
    {
        return CreateBrushWithScale(color, targetColor, 1f, 1f);
    }

    /// <summary>
    /// Returns null for a null colour or for a kind none of the branches match. targetColor and the
    /// scale factors matter only for the pattern branch.
    /// </summary>
    internal static Brush3 CreateBrushWithScale(Color5 color, Color5 targetColor, float scaleX, float scaleY)
    {
        if (color == null)
        {
            return null;
        }
        // None is drawn exactly like a plain colour, as a solid fill of its RGB channels.
        if (color.GetKind().Equals(ColorModel3.Color) || color.GetKind().Equals(ColorModel3.None))
        {
            return new SolidFill(ToArgbColor(color));
        }
        if (color.GetKind().Equals(ColorModel3.Gradient))
        {
            // A gradient collapses to a grey built from the red channel alone; red 200 gives RGB
            // (200, 200, 200).
            return new SolidFill(ArgbColor3.FromRgb((int)color.GetRed(), (int)color.GetRed(), (int)color.GetRed()));
        }
        if (color.GetKind().Equals(ColorModel3.Pattern))
        {
            // The target colour becomes the hatch or texture foreground. The colour's enabled flag
            // is passed as the transparent flag, which controls the background.
            return CreateFillBrush(color.GetFillPattern(), targetColor, scaleX, scaleY, color.GetIsEnabled());
        }
        return null;
    }

    /// <summary>
    /// The branch taken depends on the pattern's runtime type, tested in the order shown. A null
    /// pattern or an unmatched type returns null.
    /// </summary>
    public static Brush3 CreateFillBrush(Transform4 pattern, Color5 color, float scaleX, float scaleY, bool transparent)
    {
        if (pattern == null)
        {
            return null;
        }
        Brush3 result = null;
        // The foreground is computed once for all branches; a null colour gives a transparent
        // foreground.
        ArgbColor3 foreground = ToArgbColor(color);
        if (pattern is StyleSettings)
        {
            StyleSettings styleSettings = (StyleSettings)pattern;
            HatchStyle2 style = default(HatchStyle2);
            // OffsetX is treated as a line angle in degrees. Values of 180 or more are reduced
            // modulo 180, so 270 becomes 90 and gives Vertical. Negative values are not reduced.
            float angle = styleSettings.GetOffsetX();
            if (angle >= 180f)
            {
                angle %= 180f;
            }
            // After reduction, 0 gives Horizontal and 90 gives Vertical. Angles above 90, such as
            // 135, give ForwardDiagonal. All other angles below 90, such as 45 or a negative
            // angle, give BackwardDiagonal.
            if (angle == 0f)
            {
                style = HatchStyle2.Horizontal;
            }
            else if (angle == 90f)
            {
                style = HatchStyle2.Vertical;
            }
            else if (angle > 90f)
            {
                style = HatchStyle2.ForwardDiagonal;
            }
            else if (angle < 90f)
            {
                style = HatchStyle2.BackwardDiagonal;
            }
            ArgbColor3 background = ArgbColor3.White;
            // In the two line-hatch branches, transparency is expressed as a null background, not
            // as ArgbColor3.Transparent.
            if (transparent)
            {
                background = null;
            }
            result = new HatchEntityAdapter(style, foreground, background);
        }
        else if (pattern is LayoutSettings)
        {
            LayoutSettings layoutSettings = (LayoutSettings)pattern;
            // Only a reduced angle of exactly 0 or 90 keeps the square Cross. Thus 180 reduces to
            // 0 and stays Cross, while 45 gives DiagonalCross.
            HatchStyle2 style = HatchStyle2.Cross;
            float angle = layoutSettings.GetOffsetX();
            if (angle >= 180f)
            {
                angle %= 180f;
            }
            if (angle != 0f && angle != 90f)
            {
                style = HatchStyle2.DiagonalCross;
            }
            ArgbColor3 background = ArgbColor3.White;
            if (transparent)
            {
                background = null;
            }
            result = new HatchEntityAdapter(style, foreground, background);
        }
        else if (pattern is ImageBlock3)
        {
            if (pattern is IndexedBlock3)
            {
                IndexedBlock3 indexedBlock = (IndexedBlock3)pattern;
                // The level works as a percentage of coverage. Below 1 the result is a plain white
                // fill; above 90 it is a solid fill in the foreground colour. Both return early.
                int level = indexedBlock.GetLevel();
                if (level < 1)
                {
                    return new SolidFill(ArgbColor3.White);
                }
                else if (level > 90)
                {
                    return new SolidFill(foreground);
                }
                // The bands 1–5, 6–10, 11–20, 21–25, 26–30, 31–40, 41–50, 51–60, 61–70, 71–75,
                // 76–80 and 81–90 cover every level that reaches this point, so the Horizontal
                // default is never kept. For example, level 33 falls in 31–40 and gives Percent40.
                HatchStyle2 style = HatchStyle2.Horizontal;
                if (level > 0 && level < 6)
                {
                    style = HatchStyle2.Percent05;
                }
                else if (level > 5 && level < 11)
                {
                    style = HatchStyle2.Percent10;
                }
                else if (level > 10 && level < 21)
                {
                    style = HatchStyle2.Percent20;
                }
                else if (level > 20 && level < 26)
                {
                    style = HatchStyle2.Percent25;
                }
                else if (level > 25 && level < 31)
                {
                    style = HatchStyle2.Percent30;
                }
                else if (level > 30 && level < 41)
                {
                    style = HatchStyle2.Percent40;
                }
                else if (level > 40 && level < 51)
                {
                    style = HatchStyle2.Percent50;
                }
                else if (level > 50 && level < 61)
                {
                    style = HatchStyle2.Percent60;
                }
                else if (level > 60 && level < 71)
                {
                    style = HatchStyle2.Percent70;
                }
                else if (level > 70 && level < 76)
                {
                    style = HatchStyle2.Percent75;
                }
                else if (level > 75 && level < 81)
                {
                    style = HatchStyle2.Percent80;
                }
                else if (level > 80 && level < 91)
                {
                    style = HatchStyle2.Percent90;
                }
                ArgbColor3 background = ArgbColor3.White;
                // Here the background becomes transparent if either the transparent flag or the
                // block's compressed flag is set.
                if (transparent || indexedBlock.GetIsCompressed())
                {
                    background = ArgbColor3.Transparent;
                }
                result = new HatchEntityAdapter(style, foreground, background);
            }
            else
            {
                ImageBlock3 imageBlock = (ImageBlock3)pattern;
                if (imageBlock is RasterBuffer)
                {
                    // The row stride, minus one, selects the hatch: stride 2 gives Vertical, 3
                    // BackwardDiagonal, 4 ForwardDiagonal, 5 Cross and 6 DiagonalCross. A stride
                    // of 1, or any other value, leaves Horizontal.
                    int styleIndex = ((RasterBuffer)imageBlock).GetRowStride() - 1;
                    HatchStyle2 style = HatchStyle2.Horizontal;
                    if (styleIndex == 1)
                    {
                        style = HatchStyle2.Vertical;
                    }
                    else if (styleIndex == 2)
                    {
                        style = HatchStyle2.BackwardDiagonal;
                    }
                    else if (styleIndex == 3)
                    {
                        style = HatchStyle2.ForwardDiagonal;
                    }
                    else if (styleIndex == 4)
                    {
                        style = HatchStyle2.Cross;
                    }
                    else if (styleIndex == 5)
                    {
                        style = HatchStyle2.DiagonalCross;
                    }
                    ArgbColor3 background = ArgbColor3.White;
                    if (transparent || imageBlock.GetIsCompressed())
                    {
                        // The transparent background is white with alpha 0 rather than the
                        // Transparent constant.
                        background = ArgbColor3.FromArgb(0, 255, 255, 255);
                    }
                    result = new HatchEntityAdapter(style, foreground, background);
                }
                else
                {
                    byte[] data = imageBlock.GetData();
                    // Data that is not DoubleResFill is treated as raw 1-bit pixel rows, with the
                    // width taken from GetIndex and the height from GetCount. It gets a two-entry
                    // palette whose entry 1 is the foreground colour, so set bits paint in that
                    // colour.
                    if (!(pattern is DoubleResFill))
                    {
                        byte[] rawData = data;
                        int bitmapWidth = imageBlock.GetIndex();
                        int bitmapHeight = imageBlock.GetCount();
                        BitmapHeader3 header = new BitmapHeader3();
                        header.SetWidth(bitmapWidth);
                        header.SetHeight(bitmapHeight);
                        ColorTableBase palette = new MonochromePalette();
                        palette.SetMarked(true);
                        palette.GetColors()[1] = color;
                        header.SetPalette(palette);
                        header.SetBitsPerPixel(1);
                        header.SetPlanes(1);
                        header.SetColorsUsed(2);
                        // ComputeSizes must run after every header field is set, because
                        // GetFileSize, used for the stream capacity, depends on it.
                        header.ComputeSizes();
                        MemoryStream headerStream = new MemoryStream(header.GetFileSize());
                        try
                        {
                            BinaryWriterBase writer = new BinaryWriterBase(headerStream);
                            header.WriteTo(writer);
                            writer.WriteBytes(rawData, 0, rawData.Length);
                            writer.Flush();
                            // The header is written first and the pixel bytes directly after it.
                            // The combined bytes then replace data, so the code below sees a
                            // complete bitmap.
                            data = ((MemoryStream)writer.BaseStream).ToArray();
                        }
                        finally
                        {
                            headerStream.Dispose();
                        }
                    }
                    // When transparency is wanted, the bitmap is decoded and drawn onto a new
                    // image of the same size. That image is re-encoded as PNG, and the PNG bytes
                    // replace data.
                    if (transparent || imageBlock.GetIsCompressed())
                    {
                        Canvas2 canvas = Canvas2.OpenStream(new MemoryStream(data));
                        try
                        {
                            RasterImage3 image = new RasterImage3(canvas.GetWidth(), canvas.GetHeight());
                            try
                            {
                                RenderBridge bridge = RenderBridge.FromHandle(image);
                                try
                                {
                                    GraphicsState2 state = new GraphicsState2();
                                    state.SetPosition(Color2.GetTransparent(), Color2.GetTransparent());
                                    // The three points give the top-left, top-right and
                                    // bottom-left corners of the destination. With the source
                                    // rectangle covering the whole image in pixels, the drawing is
                                    // a one-to-one copy.
                                    bridge.Blit(canvas, new Offset2D[] { new Offset2D(0f, 0f), new Offset2D(image.GetWidth(), 0f), new Offset2D(0f, image.GetHeight()) }, new FloatRect(0f, 0f, (float)image.GetWidth(), (float)image.GetHeight()), UnitKind.Pixel, state);
                                    MemoryStream pngStream = new MemoryStream();
                                    try
                                    {
                                        image.Write6(pngStream, ImageFormatId.GetPng());
                                        data = pngStream.ToArray();
                                    }
                                    finally
                                    {
                                        pngStream.Dispose();
                                    }
                                }
                                finally
                                {
                                    // The bridge, the image and the canvas are released in reverse
                                    // order of creation, even if drawing or encoding throws.
                                    if (bridge != null)
                                    {
                                        bridge.Dispose();
                                    }
                                }
                            }
                            finally
                            {
                                image.Dispose();
                            }
                        }
                        finally
                        {
                            if (canvas != null)
                            {
                                canvas.Dispose();
                            }
                        }
                    }
                    TextureData texture = new TextureData(data);
                    // Each scale factor is 1 / (divisor × scale), with a divisor of 4, or 2 for
                    // DoubleResFill. At scale 1 this gives 0.25, or 0.5 for DoubleResFill; at
                    // scale 2 it gives 0.125, or 0.25.
                    float divisor = 4f;
                    if (imageBlock is DoubleResFill)
                    {
                        divisor = 2f;
                    }
                    float factorX = 1f / (divisor * scaleX);
                    float factorY = 1f / (divisor * scaleY);
                    float width = imageBlock.GetWidth();
                    float height = imageBlock.GetHeight();
                    // Only DoubleResFill shrinks its sampled area. A width of 8 at scale 1 gives 8
                    // × 2 × 0.5 = 8, and at scale 2 gives 4. Other bitmaps sample their full
                    // native size.
                    if (pattern is DoubleResFill)
                    {
                        width = imageBlock.GetWidth() * 2f * factorX;
                        height = imageBlock.GetHeight() * 2f * factorY;
                    }
                    // The scale factors sit on the diagonal and the last two arguments come from
                    // GetRotation and GetSkew. The matrix is then rotated by OffsetX, the same
                    // value the hatch branches read as their angle.
                    Transform2 transform = new Transform2(factorX, 0d, 0d, factorY, imageBlock.GetRotation(), imageBlock.GetSkew());
                    transform.Rotate(imageBlock.GetOffsetX());
                    texture.SetTransform(transform);
                    texture.SetSampleFormat(new FloatRect(0f, 0f, width, height));
                    result = texture;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Null maps to transparent rather than black. Each channel is truncated to an integer, and
    /// alpha is left to FromRgb.
    /// </summary>
    public static ArgbColor3 ToArgbColor(Color5 color)
    {
        if (color == null)
        {
            return ArgbColor3.Transparent;
        }
        return ArgbColor3.FromRgb((int)color.GetRed(), (int)color.GetGreen(), (int)color.GetBlue());
    }
}
