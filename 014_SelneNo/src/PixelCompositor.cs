/*
 * Composites 32-bit ARGB pixel buffers, each laid out row by row over a Rectangle, so pixel (x, y)
 * of a buffer covering R sits at index (x - R.Left) + (y - R.Top) * R.Width. Layers are blended
 * onto a backdrop through a blend handler, two buffers are merged into their union, and
 * sub-rectangles are copied or cropped row by row with Buffer.BlockCopy, whose offsets are in
 * bytes (index * 4 for ints). Masks either replace or scale each pixel's alpha. GetPixelOperation
 * picks the operation from the mask flags, and DelegateCache holds the delegates once they are
 * created.
 */
using System;
using SelneNo;

[Tag]
internal sealed partial class PixelCompositor
{
    /// <summary>
    /// cutted holds the pixels of rectangle, and dest covers destBounds. The loops index both
    /// buffers with these rectangles, so rectangle must lie inside destBounds.
    /// </summary>
    public static void BlendPixels(int[] dest, Rectangle destBounds, int[] cutted, Rectangle rectangle, BlendModeKind blendMode,
        byte globalOpacity)
    {
        int pixelOffset, x, y, bgOffset;
        byte currentOpacity;
        // The handler is looked up once per call and reused for every pixel.
        PixelBlender3 blender = HandlerRegistry.GetHandler(blendMode);

        for (x = rectangle.Left; x < rectangle.Right; x++)
        {
            for (y = rectangle.Top; y < rectangle.Bottom; y++)
            {
                // Example: destBounds Left 10, Top 5, Width 100 and pixel (12, 7) give 12 - 10 +
                // (7 - 5) * 100 = 202.
                bgOffset = x - destBounds.Left + (y - destBounds.Top) * destBounds.Width;
                pixelOffset = x - rectangle.Left + (y - rectangle.Top) * rectangle.Width;
                // A destination value of exactly 0 has nothing to blend against. The source pixel
                // is copied with its alpha scaled by globalOpacity, and the blender is skipped.
                if (dest[bgOffset] == 0)
                {
                    // Example: globalOpacity 128 and source alpha 255 give 128 * 255 / 255 = 128.
                    // Source alpha 1 gives 0.50, which truncates to 0.
                    currentOpacity = (byte)(globalOpacity * ((cutted[pixelOffset] >> 24) & 0xff) / 255d);
                    if (currentOpacity == 0)
                    {
                        dest[bgOffset] = 0;
                        continue;
                    }

                    byte r = (byte)(cutted[pixelOffset] >> 16);
                    byte g = (byte)(cutted[pixelOffset] >> 8);
                    byte b = (byte)cutted[pixelOffset];
                    // The source RGB is kept as is, and only the top byte carries the scaled
                    // alpha.
                    dest[bgOffset] = currentOpacity << 24 | r << 16 | g << 8 | b;
                    continue;
                }

                currentOpacity = (byte)(globalOpacity * ((cutted[pixelOffset] >> 24) & 0xff) / 255d);
                // Over a non-empty destination, the blend handler combines both pixels using the
                // scaled opacity.
                dest[bgOffset] = blender.Blend(dest[bgOffset], cutted[pixelOffset], currentOpacity);
            }
        }
    }

    /// <summary>
    /// This is the single-pixel form of the rule in BlendPixels: a zero backdrop takes c2 with
    /// scaled alpha, or 0 if that alpha truncates to 0. Any other backdrop goes through the
    /// blender.
    /// </summary>
    public static int ComputeBlendedPixel(PixelBlender3 blender, int c1, int c2, byte globalOpacity)
    {
        byte currentOpacity;
        if (c1 == 0)
        {
            currentOpacity = (byte)(globalOpacity * ((c2 >> 24) & 0xff) / 255d);
            if (currentOpacity == 0)
            {
                return 0;
            }

            byte r, g, b;
            ColorConverter.IntToRgb(c2, out r, out g, out b);
            return ColorConverter.PackArgb(r, g, b, currentOpacity);
        }

        currentOpacity = (byte)(globalOpacity * ((c2 >> 24) & 0xff) / 255d);
        return blender.Blend(c1, c2, currentOpacity);
    }

    /// <summary>
    /// Only the overlap of the two rectangles is copied. Each row is one BlockCopy, and each buffer
    /// advances by its own width.
    /// </summary>
    public static void CopyIntersectingRows(int[] dest, Rectangle destBounds, int[] source, Rectangle sourceBounds)
    {
        Rectangle rec = Rectangle.Intersect(destBounds, sourceBounds);
        // Example: sourceBounds at (0, 0) with width 50 and an overlap starting at (10, 3) give a
        // start index of 10 + 3 * 50 = 160.
        int sourceOffset = (rec.Left - sourceBounds.Left) + ((rec.Top - sourceBounds.Top) * sourceBounds.Width);
        int destOffset = (rec.Left - destBounds.Left) + ((rec.Top - destBounds.Top) * destBounds.Width);
        for (int y = 0; y < rec.Height; y++)
        {
            Buffer.BlockCopy(
                source, 
                (sourceOffset + (y * sourceBounds.Width)) * 4, 
                dest, 
                (destOffset + (y * destBounds.Width)) * 4, 
                rec.Width * 4);
        }
    }

    /// <summary>
    /// The result covers the union of both rectangles, and pixels outside both stay 0.
    /// </summary>
    public static Pair<int[], Rectangle> ComposeUnion(Rectangle bgBounds, int[] bg, Rectangle destBounds, int[] dest,
        BlendModeKind blendMode, byte globalOpacity)
    {
        Rectangle bounds = Rectangle.Union(bgBounds, destBounds);
        int[] resultArray = new int[bounds.Width * bounds.Height];
        CopyIntersectingRows(resultArray, bounds, dest, destBounds);
        // bg is copied after dest, so bg wins where they overlap. That gives the backdrop onto
        // which the dest pixels are then blended.
        CopyIntersectingRows(resultArray, bounds, bg, bgBounds);
        Rectangle intersection = Rectangle.Intersect(bgBounds, destBounds);
        int[] destPart = CropArray(dest, destBounds, intersection);
        // BlendPixels indexes destPart with the intersection's width, so the cropped part must be
        // laid out for that rectangle.
        BlendPixels(resultArray, bounds, destPart, intersection, blendMode, globalOpacity);
        return new Pair<int[], Rectangle>(resultArray, bounds);
    }

    /// <summary>
    /// Copies the dab area out of destBg, which covers rectBg, into dest, packed at dab.Width per
    /// row. dab must lie fully inside rectBg, or an ArgumentException is thrown.
    /// </summary>
    public static void CopyRegion(int[] destBg, Rectangle rectBg, int[] dest, Rectangle dab)
    {
        if (dab.Left < rectBg.Left || dab.Top<rectBg.Top || dab.Right > rectBg.Right || dab.Bottom > rectBg.Bottom)
        {
            throw new ArgumentException("Border");
        }

        for (int y = 0; y < dab.Height; y++)
        {
            Buffer.BlockCopy(
                destBg,
                ((dab.Left - rectBg.Left) + ((y + dab.Top) - rectBg.Top) * rectBg.Width) * 4,
                dest,
                (y * dab.Width) * 4,
                dab.Width*4
                );
        }
    }

    /// <summary>
    /// sizeofT is the element size in bytes, because BlockCopy offsets and lengths count bytes; an
    /// int array needs 4.
    /// </summary>
    private static T[] CropArray<T>(T[] input, Rectangle totalRectangle, Rectangle cropRectangle, int sizeofT)
    {
        T[] result = new T[cropRectangle.Width * cropRectangle.Height];
        if (cropRectangle.Left < totalRectangle.Left || cropRectangle.Top < totalRectangle.Top||
            cropRectangle.Right > totalRectangle.Right || cropRectangle.Bottom > totalRectangle.Bottom)
        {
            throw new ArgumentException("Border", nameof(cropRectangle)); 
        }

        for (int y = 0; y < cropRectangle.Height; y++)
        {
            Buffer.BlockCopy(
                input, 
                ((cropRectangle.Left - totalRectangle.Left) + ((y + cropRectangle.Top) - totalRectangle.Top) * totalRectangle.Width) * sizeofT,
                result, 
                y * cropRectangle.Width * sizeofT,
                cropRectangle.Width*sizeofT);
        }

        return result;
    }

    /// <summary>
    /// Every element receives the whole int passed as alpha, not only an alpha byte.
    /// </summary>
    public static int[] CreateFilledArray(int size, int alpha)
    {
        var result = new int[size];
        FillArray(result, alpha);
        return result;
    }

    /// <summary>
    /// Fills in chunks of 8096 ints copied from a prefilled buffer, then sets the remainder one by
    /// one. Example: length 20000 gives 2 chunks (16192 ints) and 3808 set by the loop. Arrays
    /// shorter than 8096 use only the loop.
    /// </summary>
    public static void FillArray(int[] array, int value)
    {
        const int stepSize = 8096;

        int copyCount = array.Length / stepSize;
        var copyLength = copyCount * stepSize;
        if (copyCount > 0)
        {
            var newArray = new int[stepSize];
            for (int i = 0; i < stepSize; i++)
            {
                newArray[i] = value;
            }

            for (int i = 0; i < copyCount; i++)
            {
                Buffer.BlockCopy(newArray, 0, array, i * stepSize * sizeof(int), stepSize * sizeof(int));
            }
        }

        int nextLength = array.Length - copyLength;
        // This runs from copyLength up to array.Length, covering exactly the tail the chunks did
        // not reach.
        for (int i = copyLength; i < nextLength + copyLength; i++)
        {
            array[i] = value;
        }
    }

    /// <summary>
    /// Without a mask, the same pixels array is returned unchanged.
    /// </summary>
    public static int[] ComposeLayers(int[] target, Rectangle bounds, PsdLayer layer, int[] pixels)
    {
        ImageSegment mask = layer.GetLayerMaskData();
        if (mask != null)
        {
            // The mask bounds are shifted into layer-local coordinates by subtracting the layer's
            // left and top.
            Rectangle maskRectangle = new Rectangle(
                mask.GetBounds().Left - layer.GetLeft(),
                mask.GetBounds().Top - layer.GetTop(),
                mask.GetBounds().Width,
                mask.GetBounds().Height);
            PixelOperation operation = GetPixelOperation(mask.GetFlags());
            return ComposeLayer(target, bounds, pixels, mask.GetImageData(), maskRectangle, mask.GetDefaultColor(), operation);
        }

        return pixels;
    }

    /// <summary>
    /// This overload always uses SetAlpha, so the mask values replace each pixel's alpha.
    /// </summary>
    public static int[] ComposeLayer(int[] target, Rectangle bounds, int[] pixels, byte[] mask, Rectangle maskBounds, byte defaultColor)
    {
        // The delegate is created on first use and reused from the cache afterwards.
        if (DelegateCache.SetAlphaOperation == null)
        {
            DelegateCache.SetAlphaOperation = SetAlpha;
        }

        return ComposeLayer(target, bounds, pixels, mask, maskBounds, defaultColor, DelegateCache.SetAlphaOperation);
    }

    /// <summary>
    /// Returns a region-sized buffer in which only the part overlapping the layer is filled. The
    /// layer is asked for that part in layer-local coordinates and then placed back at its region
    /// position.
    /// </summary>
    public static int[] ReadRegion(Rectangle region, PsdLayer layer)
    {
        int[] result = new int[region.Width * region.Height];
        Rectangle layerRectangle = layer.GetRectangle();
        Rectangle intersection = Rectangle.Intersect(region, layerRectangle);
        Rectangle localRectangle = new Rectangle(
            intersection.Left - layerRectangle.Left,
            intersection.Top - layerRectangle.Top,
            intersection.Width,
            intersection.Height);
        // With no overlap, the result stays all zeros and no mask is applied.
        if (localRectangle.HasArea)
        {
            int[] layerPixels = layer.LoadArgb32Pixels(localRectangle);
            CopyIntersectingRows(result, region, layerPixels, intersection);
            ApplyMaskLayer(region, layer.GetLayerMaskData(), result);
        }

        return result;
    }

    public static int[] ReadMaskedRegion(int[] pixels, Rectangle pixelsBounds, Rectangle region, ImageSegment mask)
    {
        int[] result = new int[region.Width * region.Height];
        Rectangle intersection = Rectangle.Intersect(region, pixelsBounds);
        if (!intersection.IsEmpty)
        {
            // CopyIntersectingRows intersects the rectangles itself, so the full pixelsBounds is
            // passed here.
            CopyIntersectingRows(result, region, pixels, pixelsBounds);
            ApplyMaskLayer(region, mask, result);
        }

        return result;
    }

    /// <summary>
    /// Does nothing when the mask is null or has no image data. The mask bounds are used as they
    /// are, in the same space as bounds.
    /// </summary>
    public static void ApplyMaskLayer(Rectangle bounds, ImageSegment mask, int[] pixels)
    {
        if (mask != null && mask.GetImageData() != null && mask.GetImageData().Length != 0)
        {
            Rectangle maskBounds = mask.GetBounds();
            PixelOperation operation = GetPixelOperation(mask.GetFlags());
            ApplyAlphaOperation(pixels, bounds, mask.GetImageData(), maskBounds, mask.GetDefaultColor(), operation);
        }
    }

    public static void ApplyAlphaOperation(int[] pixels, Rectangle pixelsBounds, byte[] mask, Rectangle maskBounds, byte defaultValue, PixelOperation operation)
    {
        int pixelOffset, maskOffset;
        // Defaults 0 and 255 start from a scratch buffer: zeros for 0, so pixels outside the mask
        // become transparent, and a copy for 255, so they stay unchanged. Only the intersection
        // runs the operation.
        if (defaultValue == 0 || defaultValue == 255)
        {
            int[] result = new int[pixels.Length];
            if (defaultValue == 255)
            {
                Buffer.BlockCopy(pixels, 0, result, 0, pixels.Length * 4);
            }

            Rectangle intersection = Rectangle.Intersect(maskBounds, pixelsBounds);
            for (int x = intersection.Left; x < intersection.Right; x++)
            {
                for (int y = intersection.Top; y < intersection.Bottom; y++)
                {
                    pixelOffset = x - pixelsBounds.Left + ((y - pixelsBounds.Top) * pixelsBounds.Width);
                    maskOffset = x - maskBounds.Left + ((y - maskBounds.Top) * maskBounds.Width);
                    result[pixelOffset] = operation(pixels[pixelOffset], mask[maskOffset]);
                }
            }

            Buffer.BlockCopy(result, 0, pixels, 0, pixels.Length * 4);
        }
        else
        {
            // For any other default, every point of the union is visited. Points outside the mask
            // use defaultValue, and only points inside pixelsBounds are written.
            Rectangle union = Rectangle.Union(pixelsBounds, maskBounds);
            for (int x = union.Left; x < union.Right; x++)
            {
                for (int y = union.Top; y < union.Bottom; y++)
                {
                    pixelOffset = x - pixelsBounds.Left + ((y - pixelsBounds.Top) * pixelsBounds.Width);
                    maskOffset = x - maskBounds.Left + ((y - maskBounds.Top) * maskBounds.Width);
                    byte maskPixel;
                    // The x test is needed because an x past a row's end still yields an in-range
                    // offset that lands on the next row. A y outside the mask shows up as an
                    // offset outside the array.
                    if (x < maskBounds.Left || x >= maskBounds.Right || maskOffset < 0 || maskOffset >= mask.Length)
                    {
                        maskPixel = defaultValue;
                    }
                    else
                    {
                        maskPixel = mask[maskOffset];
                    }

                    if (x >= pixelsBounds.Left && x < pixelsBounds.Right && pixelOffset >= 0 && pixelOffset < pixels.Length)
                    {
                        pixels[pixelOffset] = operation(pixels[pixelOffset], maskPixel);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The arrays must match one-to-one: each pixel's alpha is scaled by the byte at the same
    /// index.
    /// </summary>
    public static void ApplyAlphaMask(int[] srcArray, byte[] channelTransparency)
    {
        if (srcArray.Length != channelTransparency.Length)
        {
            throw new ArgumentException("Mask has wrong size!");
        }

        for (int i = 0; i < srcArray.Length; i++)
        {
            srcArray[i] = ScaleAlpha(srcArray[i], channelTransparency[i]);
        }
    }

    /// <summary>
    /// The new alpha is alpha * pixelAlpha / 255 with integer division, while RGB is kept. Example:
    /// 128 and 200 give 25600 / 255 = 100.
    /// </summary>
    public static int ScaleAlpha(int pixel, byte alpha)
    {
        int pixelTuple = pixel;
        byte r = (byte)(pixelTuple >> 16);
        byte g = (byte)(pixelTuple >> 8);
        byte b = (byte)(pixelTuple);
        return ColorConverter.PackArgb(r, g, b, (byte)(alpha * ((pixel >> 24) & 0xff) / 255));
    }

    /// <summary>
    /// Keeps RGB and replaces the alpha byte with mask.
    /// </summary>
    public static int SetAlpha(int color, byte mask)
    {
        int pixelTuple = color;
        byte r = (byte)(pixelTuple >> 16);
        byte g = (byte)(pixelTuple >> 8);
        byte b = (byte)(pixelTuple);
        return ColorConverter.PackArgb(r, g, b, mask);
    }

    /// <summary>
    /// The rectangle is moved into layer coordinates to test overlap with the layer bounds. The
    /// returned rectangle is the original one, not the local one.
    /// </summary>
    public static Pair<byte[], Rectangle> ExtractAlpha(PsdLayer layer, Rectangle rectangle)
    {
        Rectangle localRectangle = new Rectangle(
            rectangle.Left - layer.GetLeft(),
            rectangle.Top - layer.GetTop(),
            rectangle.Width,
            rectangle.Height);
        Rectangle intersection = Rectangle.Intersect(localRectangle, layer.Bounds);
        byte[] alpha = new byte[rectangle.Height * rectangle.Width];
        // With no overlap, the alpha array stays all zeros.
        if (intersection.HasArea)
        {
            int[] layerPixels = layer.LoadArgb32Pixels(localRectangle);
            for (int i = 0; i < layerPixels.Length; i++)
            {
                alpha[i] = (byte)(layerPixels[i] >> 24);
            }
        }

        return new Pair<byte[], Rectangle>(alpha, rectangle);
    }

    /// <summary>
    /// When the layer has a mask, its own data and bounds are returned and rectangle is ignored.
    /// Otherwise alpha is taken from the layer's pixels.
    /// </summary>
    public static Pair<byte[], Rectangle> GetAlphaMask(PsdLayer layer, Rectangle rectangle)
    {
        if (layer.GetLayerMaskData() != null)
        {
            Rectangle maskBounds = layer.GetLayerMaskData().GetBounds();
            return new Pair<byte[], Rectangle>(layer.GetLayerMaskData().GetImageData(), maskBounds);
        }

        return ExtractAlpha(layer, rectangle);
    }

    /// <summary>
    /// pixels is indexed with bounds, so it must cover bounds. A defaultColor of 0 starts from
    /// zeros, and any other value starts from a copy.
    /// </summary>
    private static int[] ComposeLayer(int[] target, Rectangle bounds, int[] pixels, byte[] mask, Rectangle maskBounds, byte defaultColor, PixelOperation operation)
    {
        int[] result;
        if (defaultColor == 0)
        {
            result = new int[pixels.Length];
        }
        else
        {
            result = ArrayUtils2.CloneInts(pixels);
        }

        // With empty mask bounds, the result is fully transparent for default 0 and an unchanged
        // copy otherwise.
        if (maskBounds.IsEmpty)
        {
            return result;
        }

        Rectangle intersectionRect = Rectangle.Intersect(maskBounds, bounds);

        for (int x = bounds.Left; x < bounds.Right; x++)
        {
            for (int y = bounds.Top; y < bounds.Bottom; y++)
            {
                int resultOffset = x - bounds.Left + ((y - bounds.Top) * bounds.Width);
                byte maskPixel;
                // Outside the mask, 0 clears the pixel, 255 keeps the copy, and any other default
                // goes through the operation. For example, SetAlpha with 128 sets alpha to 128.
                if (x < intersectionRect.Left || x >= intersectionRect.Right || y < intersectionRect.Top || y >= intersectionRect.Bottom)
                {
                    if (defaultColor == 0)
                    {
                        result[resultOffset] = 0;
                        continue;
                    }

                    if (defaultColor == 255)
                    {
                        continue;
                    }

                    maskPixel = defaultColor;
                }
                else
                {
                    int maskOffset = x - maskBounds.Left + ((y - maskBounds.Top) * maskBounds.Width);
                    maskPixel = mask[maskOffset];
                }

                result[resultOffset] = operation(pixels[resultOffset], maskPixel);
            }
        }

        return result;
    }

    /// <summary>
    /// Only flags exactly equal to ReplaceAlpha select SetAlpha. Every other value, including
    /// combinations, selects ScaleAlpha.
    /// </summary>
    private static PixelOperation GetPixelOperation(PixelFormat2 flags)
    {
        if (flags == PixelFormat2.ReplaceAlpha)
        {
            if (DelegateCache.SetAlphaOperation == null)
            {
                DelegateCache.SetAlphaOperation = SetAlpha;
            }

            return DelegateCache.SetAlphaOperation;
        }

        if (DelegateCache.ScaleAlphaOperation == null)
        {
            DelegateCache.ScaleAlphaOperation = ScaleAlpha;
        }

        return DelegateCache.ScaleAlphaOperation;
    }

    /// <summary>
    /// Holds one instance of each alpha delegate, created on first request.
    /// </summary>
    private static class DelegateCache
    {
        public static PixelOperation SetAlphaOperation;

        public static PixelOperation ScaleAlphaOperation;
    }

    /// <summary>
    /// Takes an ARGB pixel and a mask byte and returns the new ARGB pixel.
    /// </summary>
    internal delegate int PixelOperation(int pixel, byte alpha);
}
