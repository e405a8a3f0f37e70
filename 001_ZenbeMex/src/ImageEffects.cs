/*
 * Produces effect images from encoded image bytes. The bitmap is padded, grown by repeated offset
 * redraws in Dilate, and recoloured or filtered through BlockNode kernels, then returned as bytes
 * or placed in a ShapeGroup. The byte-level methods chain together: ProcessBytes is Quantize
 * followed by EncodeToBytes, and EncodeBytes is ApplyBorderSimple followed by EncodeToBytes. Each
 * Render method passes its bytes to CreateShape, which scales the image by the inverse of the
 * context's scale and centres it on the context's bounds. Binary paths edit palette entries and
 * save GIF, while the others finish with a BlockNode pass.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal static class ImageEffects
{
    public static byte[] ProcessBytes(byte[] input, int size, ColorValue2 color, bool hasBinary)
    {
        return EncodeToBytes(Quantize(input, size, hasBinary, true), color);
    }

    public static byte[] ApplyOutline(byte[] input, int size, bool hasBinary)
    {
        // Same inverted quantize step as ProcessBytes, without the colour filter.
        return Quantize(input, size, hasBinary, true);
    }

    public static ShapeGroup RenderImage(FilterContext context, byte[] input, int size, ColorValue2 color, bool hasBinary)
    {
        byte[] bytes = ProcessBytes(input, size, color, hasBinary);
        return CreateShape(context, bytes);
    }

    public static ShapeGroup RenderOffsetImage(FilterContext context, byte[] input, int size, ColorValue2 color, bool hasBinary, Point offset)
    {
        // The coloured input is both the source of the shadow and the base it is blended with.
        input = EncodeToBytes(input, color);
        using (BlockNode node = new BlockNode(input))
        {
            node.GetKernel().SetFilter(ImageFilters.CreateDefault());
            node.Apply();
            // A non-inverted quantize pads by only a quarter of size and skips the palette path
            // even when hasBinary is set.
            byte[] shadow = Quantize(node.ToBytes(), size, hasBinary, false);
            using (Bitmap2 bmp = new Bitmap2(shadow))
            {
                // The shifted copy keeps the shadow's size, so the offset moves the shadow within
                // a frame of the same dimensions.
                using (Bitmap2 moved = new Bitmap2(bmp.GetWidth(), bmp.GetHeight()))
                {
                    Rectangle srcRect = new Rectangle(0, 0, bmp.GetWidth(), bmp.GetHeight());
                    Rectangle destRect = new Rectangle(offset.X, offset.Y, bmp.GetWidth(), bmp.GetHeight());
                    bmp.DrawTo(srcRect, moved, destRect);
                    using (MemoryStream memStream = new MemoryStream())
                    {
                        moved.Save(memStream);
                        shadow = memStream.ToArray();
                    }
                }
            }
            byte[] blended = ImageTransformer.BlendMasks(input, shadow, true);
            return CreateShape(context, blended);
        }
    }

    public static byte[] EncodeBytes(byte[] input, int size, ColorValue2 color, bool hasBinary)
    {
        return EncodeToBytes(ApplyBorderSimple(input, size, hasBinary), color);
    }

    public static ShapeGroup RenderEncoded(FilterContext context, byte[] input, int size, ColorValue2 color, bool hasBinary)
    {
        byte[] bytes = EncodeBytes(input, size, color, hasBinary);
        return CreateShape(context, bytes);
    }

    public static byte[] ApplyNegative(byte[] input, int size, bool hasBinary)
    {
        using (Bitmap2 bmp = new Bitmap2(Quantize(input, size, hasBinary, true)))
        {
            InvertColorPalette(bmp);
            using (MemoryStream memStream = new MemoryStream())
            {
                bmp.SaveAs(memStream, ImageFormat3.Gif);
                return StreamUtil.ReadAllBytes(memStream);
            }
        }
    }

    public static byte[] ApplyEdge(byte[] input, int size, bool hasBinary, bool scaleSize)
    {
        using (Bitmap2 src = new Bitmap2(input))
        {
            // The canvas grows by size on every side, and the source is drawn at (size, size).
            using (Bitmap2 final = new Bitmap2(src.GetWidth() + 2 * size, src.GetHeight() + 2 * size))
            {
                src.DrawTo(new Rectangle(0, 0, src.GetWidth(), src.GetHeight()), final, new Rectangle(size, size, src.GetWidth(), src.GetHeight()));
                if (hasBinary)
                {
                    // Only this path can rescale; ApplyBorderSimple always passes false.
                    if (scaleSize)
                    {
                        size = ScaleSize(size);
                    }
                    Dilate(final, size);
                    using (MemoryStream memStream = new MemoryStream())
                    {
                        final.SaveAs(memStream, ImageFormat3.Gif);
                        return StreamUtil.ReadAllBytes(memStream);
                    }
                }

                // Without binary data only half of size is dilated, using integer division so size
                // 5 gives 2, before the default filter and the sized BlockNode pass.
                Dilate(final, size / 2);
                using (BlockNode node = new BlockNode(final))
                {
                    node.GetKernel().SetFilter(ImageFilters.CreateDefault());
                    node.Apply();
                    node.Apply(size, true, true);
                    return node.ToBytes();
                }
            }
        }
    }

    private static int ScaleSize(int size)
    {
        // Grows the radius non-linearly and truncates the result. Example: size 4 gives 20^0.7283
        // ≈ 8.86, so 8; size 10 gives 50^0.7283 ≈ 17.3, so 17.
        size = (int)Math.Pow(size * 5f, 0.7283);
        return size;
    }

    public static byte[] ApplyBorderSimple(byte[] input, int size, bool hasBinary)
    {
        return ApplyEdge(input, size, hasBinary, false);
    }

    public static byte[] EncodeToBytes(byte[] input, ColorValue2 color)
    {
        using (BlockNode node = new BlockNode(input))
        {
            node.GetKernel().SetFilter(ImageFilters.CreateColorFilter(color));
            node.Apply();
            return node.ToBytes();
        }
    }

    private static byte[] Quantize(byte[] input, int size, bool hasBinary, bool isInverted)
    {
        using (Bitmap2 src = new Bitmap2(input))
        {
            // Inverted output gets a margin of size, otherwise size >> 2, and the canvas grows by
            // twice the margin. Example: size 8 gives margin 8 and 16 extra pixels per dimension,
            // or margin 2 and 4 extra.
            int margin = isInverted ? size : size >> 2;
            int extra = margin << 1;
            using (Bitmap2 final = new Bitmap2(src.GetWidth() + extra, src.GetHeight() + extra))
            {
                src.DrawTo(new Rectangle(0, 0, src.GetWidth(), src.GetHeight()), final, new Rectangle(margin, margin, src.GetWidth(), src.GetHeight()));
                if (hasBinary && isInverted)
                {
                    PixelBuffer palette = final.GetPalette();
                    int count = palette.GetEntryCount();
                    // Every palette entry keeps its alpha, but its colour becomes RGB 255, 0, 0
                    // before dilation.
                    for (int i = 0; i < count; i++)
                    {
                        palette.SetEntry(i, palette.GetAlpha(i), 255, 0, 0);
                    }
                    palette.Commit();

                    Dilate(final, size);

                    palette = final.GetPalette();
                    // Alpha values rotate up by one entry while colours stay: entry n takes the
                    // alpha of n - 1, and entry 0 takes the old alpha of the last entry. Example:
                    // alphas [a, b, c] become [c, a, b].
                    int length = palette.GetEntryCount() - 1;
                    byte first = palette.GetAlpha(length);
                    for (int n = length; n > 0; n--)
                    {
                        palette.SetEntry(n, palette.GetAlpha(n - 1), palette.GetRed(n), palette.GetGreen(n), palette.GetBlue(n));
                    }
                    palette.SetEntry(0, first, palette.GetRed(0), palette.GetGreen(0), palette.GetBlue(0));
                    palette.Commit();

                    using (MemoryStream memStream = new MemoryStream())
                    {
                        final.SaveAs(memStream, ImageFormat3.Gif);
                        return StreamUtil.ReadAllBytes(memStream);
                    }
                }

                // All other cases, including hasBinary with isInverted false, finish with the
                // sized BlockNode pass.
                using (BlockNode node = new BlockNode(final))
                {
                    node.Apply(size, true, true);
                    return node.ToBytes();
                }
            }
        }
    }

    private static void InvertColorPalette(Bitmap2 bmp)
    {
        PixelBuffer palette = bmp.GetPalette();
        // Each entry's alpha becomes 255 minus itself, so 0 and 255 swap; the colour bytes are
        // kept.
        for (int length = palette.GetEntryCount(), i = 0; i < length; i++)
        {
            byte alpha = palette.GetAlpha(i);
            byte red = palette.GetRed(i);
            byte green = palette.GetGreen(i);
            byte blue = palette.GetBlue(i);
            palette.SetEntry(i, (byte)(255 - alpha), red, green, blue);
        }
        palette.Commit();
    }

    private static void Dilate(Bitmap2 src, int iterations)
    {
        // Passes use offsets 0, 1, 2, ... while total adds 1, 2, 3, ... until it reaches
        // iterations. Example: iterations 4 runs offsets 0, 1 and 2 (total 6), iterations 1 runs
        // offset 0 only, and 0 or less runs none.
        int total = 0;
        int delta = 0;
        while (total < iterations)
        {
            DilateOnePass(src, delta++);
            total += delta;
        }
        // After the loop, total is at least iterations, so the extra pass runs only when
        // iterations is 2, at offset 1 after passes 0 and 1.
        int rest = iterations == 2 ? 1 : iterations - total;
        if (rest > 0)
        {
            DilateOnePass(src, rest);
        }
    }

    private static void DilateOnePass(Bitmap2 src, int delta)
    {
        using (Bitmap2 dest = new Bitmap2(src.GetWidth(), src.GetHeight()))
        {
            int width = src.GetWidth();
            int height = src.GetHeight();

            Rectangle srcRect = new Rectangle(0, 0, width, height);
            Rectangle destRect = new Rectangle(0, 0, width, height);

            // dest starts as a copy of src and gets the colour filter; src is then drawn over with
            // it.
            src.DrawTo(srcRect, dest, destRect);

            ImageKernel kernel = new ImageKernel();
            kernel.SetFilter(ImageFilters.CreateColorFilter(50));
            dest.ApplyKernel(kernel);

            Rectangle fullRect = new Rectangle(0, 0, width, height);

            // Nine placements: the four diagonals and four sides at distance delta, plus the
            // unshifted one; with delta 0 all nine coincide.
            Rectangle[] rectangles = {
                new Rectangle(delta, delta, width, height),
                new Rectangle(-delta, -delta, width, height),
                new Rectangle(delta, -delta, width, height),
                new Rectangle(-delta, delta, width, height),
                new Rectangle(0, 0, width, height),
                new Rectangle(0, -delta, width, height),
                new Rectangle(0, delta,  width, height),
                new Rectangle(-delta, 0, width, height),
                new Rectangle(delta, 0, width, height),
            };

            for (int i = 0; i < rectangles.Length; i++)
            {
                // The starting placement rotates with delta. Example: delta 2 draws entries 2
                // through 8, then 0 and 1.
                dest.DrawTo(fullRect, src, rectangles[Mod(delta + i, rectangles.Length)]);
            }
        }
    }

    private static int Mod(int value, int length)
    {
        // Gives the same result as value % length for non-negative input; smaller values are
        // returned as they are.
        if (value >= length)
        {
            return value % length;
        }
        return value;
    }

    private static ShapeGroup CreateShape(FilterContext context, byte[] image)
    {
        ImageInfo2 info = ImageCodecHelper.LoadFromBytes(image);
        RectangleF imageRect = new RectangleF(0f, 0f, info.GetWidth(), info.GetHeight());
        TransformMatrix matrix = new TransformMatrix();
        // The image is scaled by the inverse of the context scale, then moved so its centre
        // matches the centre of the bounds. Example: bounds with left 10 and width 100 and a
        // 400-pixel image at scale 2 give width 200 and left 10 - 50 = -40, spanning -40 to 160
        // around centre 60.
        float scale = 1f / context.GetScale();
        matrix.Scale(scale, scale, MatrixOrder.Prepend);
        RectangleF scaledRect = matrix.TransformRect(imageRect);
        RectangleF bounds = context.GetBounds();
        float left = bounds.Left - (scaledRect.Width - bounds.Width) / 2f;
        float top = bounds.Top - (scaledRect.Height - bounds.Height) / 2f;
        matrix.Translate(left, top, MatrixOrder.Append);
        RectangleF targetRect = matrix.TransformRect(imageRect);
        Border3 border = new Border3(targetRect.Location, targetRect.Size, image);
        // The group holds one Border3 placed by targetRect and has an identity transform of its
        // own.
        ShapeGroup group = new ShapeGroup(null);
        group.SetTransform(new TransformMatrix());
        group.AddChild(border);
        return group;
    }
}
