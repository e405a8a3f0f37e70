/*
 * Composites 32-bit ARGB pixel arrays, each laid out row-major over a rectangle so that point (x,
 * y) sits at (x - Left) + (y - Top) * Width, with alpha in the top byte. Row copies use
 * Buffer.BlockCopy, which counts bytes, hence the factor of 4 per int. ComposeLayers merges two
 * layers over their union and blends the overlap, while the render and compose methods fill an
 * area from a source and then apply a byte mask through a BlendFunction that replaces or scales
 * each pixel's alpha.
 */
using System;
using Rectangle = ZenviNor.Rectangle;

[StringValue]
internal sealed partial class PixelCompositor
{
    /// <summary>
    /// Walks every point of sourceBounds, column by column, writing into target at the same
    /// coordinates, so sourceBounds must lie inside targetBounds. A target pixel of exactly 0 takes
    /// the source colour with its alpha scaled by opacity; any other pixel goes through the blender
    /// for mode. Example: opacity 128 and source alpha 100 give 128 * 100 / 255.0 = 50.2, stored as
    /// 50.
    /// </summary>
    public static void BlendPixels(int[] target, Rectangle targetBounds, int[] source, Rectangle sourceBounds, ArgbColor4 mode, byte opacity)
    {
        int sourceIndex;
        int x;
        int y;
        int targetIndex;
        byte alpha;
        ColorBlenderBase2 blender = HandlerRegistry.GetHandler(mode);
        x = sourceBounds.Left;
        while (x < sourceBounds.Right)
        {
            y = sourceBounds.Top;
            while (y < sourceBounds.Bottom)
            {
                targetIndex = x - targetBounds.Left + (y - targetBounds.Top) * targetBounds.Width;
                sourceIndex = x - sourceBounds.Left + (y - sourceBounds.Top) * sourceBounds.Width;
                if (target[targetIndex] == 0)
                {
                    alpha = (byte)(opacity * (source[sourceIndex] >> 24 & 255) / 255.0);
                    if (alpha == 0)
                    {
                        target[targetIndex] = 0;
                    }
                    else
                    {
                        byte red = (byte)(source[sourceIndex] >> 16);
                        byte green = (byte)(source[sourceIndex] >> 8);
                        byte blue = (byte)source[sourceIndex];
                        target[targetIndex] = alpha << 24 | red << 16 | green << 8 | blue;
                    }
                }
                else
                {
                    alpha = (byte)(opacity * (source[sourceIndex] >> 24 & 255) / 255.0);
                    target[targetIndex] = blender.Blend(target[targetIndex], source[sourceIndex], alpha);
                }
                y++;
                continue;
            }
            x++;
        }
    }

    /// <summary>
    /// Single-pixel form of the rule in BlendPixels, unpacking and repacking the colour through
    /// ColorConverter2.
    /// </summary>
    public static int ComputePixel(ColorBlenderBase2 blender, int background, int foreground, byte opacity)
    {
        byte alpha;
        if (background == 0)
        {
            alpha = (byte)(opacity * (foreground >> 24 & 255) / 255.0);
            if (alpha == 0)
            {
                return 0;
            }
            byte red;
            byte green;
            byte blue;
            ColorConverter2.UnpackRgb(foreground, out red, out green, out blue);
            return ColorConverter2.PackArgb(red, green, blue, alpha);
        }
        alpha = (byte)(opacity * (foreground >> 24 & 255) / 255.0);
        return blender.Blend(background, foreground, alpha);
    }

    /// <summary>
    /// Copies the intersection row by row; sourceStart and targetStart are the flat indexes of its
    /// top-left corner in each array. Example: source (0,0,10,10), target (5,5,10,10): overlap
    /// (5,5,5,5), sourceStart 5 + 5 * 10 = 55, targetStart 0, five rows of 20 bytes.
    /// </summary>
    public static void CopyOverlap(int[] target, Rectangle targetBounds, int[] source, Rectangle sourceBounds)
    {
        Rectangle overlap = Rectangle.Intersect(targetBounds, sourceBounds);
        int sourceStart = overlap.Left - sourceBounds.Left + (overlap.Top - sourceBounds.Top) * sourceBounds.Width;
        int targetStart = overlap.Left - targetBounds.Left + (overlap.Top - targetBounds.Top) * targetBounds.Width;
        int row = 0;
        while (row < overlap.Height)
        {
            Buffer.BlockCopy(source, (sourceStart + row * sourceBounds.Width) * 4, target, (targetStart + row * targetBounds.Width) * 4, overlap.Width * 4);
            row++;
        }
    }

    /// <summary>
    /// Builds a new array over the union, where points covered by neither layer stay 0. The second
    /// layer is copied first and the first over it, so the first is the background in the overlap;
    /// the second layer's overlap pixels, packed to the overlap's size, are then blended on top.
    /// For (0,0,10,10) and (5,5,10,10) the union is (0,0,15,15), 225 ints.
    /// </summary>
    public static Pair5<int[], Rectangle> ComposeLayers(Rectangle firstBounds, int[] first, Rectangle secondBounds, int[] second, ArgbColor4 mode, byte opacity)
    {
        Rectangle union = Rectangle.Union(firstBounds, secondBounds);
        int[] result = new int[union.Width * union.Height];
        CopyOverlap(result, union, second, secondBounds);
        CopyOverlap(result, union, first, firstBounds);
        Rectangle overlap = Rectangle.Intersect(firstBounds, secondBounds);
        int[] secondOverlap = CopyRegion(second, secondBounds, overlap);
        BlendPixels(result, union, secondOverlap, overlap, mode, opacity);
        return new Pair5<int[], Rectangle>(result, union);
    }

    /// <summary>
    /// Packs region into target with region.Width as stride, so target needs region.Width *
    /// region.Height ints; a region reaching outside sourceBounds throws before anything is copied.
    /// </summary>
    public static void CopyRegion(int[] source, Rectangle sourceBounds, int[] target, Rectangle region)
    {
        if (region.Left < sourceBounds.Left || region.Top < sourceBounds.Top || region.Right > sourceBounds.Right || region.Bottom > sourceBounds.Bottom)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923675889));
        }
        int row = 0;
        while (row < region.Height)
        {
            Buffer.BlockCopy(source, 4 * (region.Left - sourceBounds.Left + (row + region.Top - sourceBounds.Top) * sourceBounds.Width), target, 4 * row * region.Width, region.Width * 4);
            row++;
        }
    }

    /// <summary>
    /// elementSize is the byte size of T, needed because Buffer.BlockCopy works in bytes and
    /// accepts only primitive element types.
    /// </summary>
    private static T[] CopyRegion<T>(T[] source, Rectangle sourceBounds, Rectangle region, int elementSize)
    {
        T[] result = new T[region.Width * region.Height];
        if (region.Left < sourceBounds.Left || region.Top < sourceBounds.Top || region.Right > sourceBounds.Right || region.Bottom > sourceBounds.Bottom)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923675400));
        }
        int row = 0;
        while (row < region.Height)
        {
            Buffer.BlockCopy(source, (region.Left - sourceBounds.Left + (row + region.Top - sourceBounds.Top) * sourceBounds.Width) * elementSize, result, row * region.Width * elementSize, region.Width * elementSize);
            row++;
        }
        return result;
    }

    public static int[] CreateFilledArray(int length, int value)
    {
        int[] result = new int[length];
        FillArray(result, value);
        return result;
    }

    /// <summary>
    /// Builds one pattern chunk of 8096 ints and block-copies it, then sets the tail one by one.
    /// Example: 20000 ints give 2 chunks covering 16192, and the loop fills 16192 to 19999; under
    /// 8096 ints the loop alone fills everything.
    /// </summary>
    public static void FillArray(int[] array, int value)
    {
        int chunkSize = 8096;
        int index;
        int chunk;
        int tail;
        int chunkCount = array.Length / chunkSize;
        int filled = chunkCount * chunkSize;
        if (chunkCount > 0)
        {
            int[] pattern = new int[chunkSize];
            index = 0;
            while (index < chunkSize)
            {
                pattern[index] = value;
                index++;
            }
            chunk = 0;
            while (chunk < chunkCount)
            {
                Buffer.BlockCopy(pattern, 0, array, chunk * chunkSize * 4, chunkSize * 4);
                chunk++;
            }
        }
        tail = filled;
        while (tail < array.Length - filled + filled)
        {
            array[tail] = value;
            tail++;
        }
    }

    /// <summary>
    /// With no layer from elud() the pixels array itself is returned. Otherwise the layer bounds
    /// are shifted by eltj() and elth(), and a masked result is built with GetFlag() as the alpha
    /// outside the mask and a blend chosen by format.
    /// </summary>
    public static int[] ComposeSurface(int[] target, Rectangle bounds, ImageSource source, int[] pixels)
    {
        PlotItemBase layer = source.elud();
        if (layer != null)
        {
            Rectangle maskBounds = new Rectangle(layer.GetBounds().Left - source.eltj(), layer.GetBounds().Top - source.elth(), layer.GetBounds().Width, layer.GetBounds().Height);
            BlendFunction blend = SelectBlendFunction(layer.GetFormat());
            int[] result = ComposeMask(target, bounds, pixels, layer.GetData(), maskBounds, layer.GetFlag(), blend);
            return result;
        }
        return pixels;
    }

    /// <summary>
    /// Uses BlendColor, so mask bytes replace each pixel's alpha rather than scale it.
    /// </summary>
    public static int[] ComposeMask(int[] target, Rectangle bounds, int[] pixels, byte[] mask, Rectangle maskBounds, byte defaultAlpha)
    {
        int[] result = ComposeMask(target, bounds, pixels, mask, maskBounds, defaultAlpha, new BlendFunction(BlendColor));
        return result;
    }

    /// <summary>
    /// Returns an area-sized array that is zero where the source does not reach. ReadPixels is
    /// given the overlap in coordinates relative to the source bounds' corner, and its pixels are
    /// placed by the overlap's own coordinates before the layer mask is applied.
    /// </summary>
    public static int[] RenderSource(Rectangle area, ImageSource source)
    {
        int[] result;
        try
        {
            result = new int[area.Width * area.Height];
            Rectangle sourceBounds = source.elum();
            Rectangle overlap = Rectangle.Intersect(area, sourceBounds);
            Rectangle readArea = new Rectangle(overlap.Left - sourceBounds.Left, overlap.Top - sourceBounds.Top, overlap.Width, overlap.Height);
            if (readArea.IsVisible)
            {
                int[] pixels = source.ReadPixels(readArea);
                CopyOverlap(result, area, pixels, overlap);
                ApplyLayerMask(area, source.elud(), result);
            }
            return result;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            throw;
        }
    }

    /// <summary>
    /// Same as RenderSource for pixels already laid out over pixelBounds; when area and pixelBounds
    /// do not meet, the result stays all zeros.
    /// </summary>
    public static int[] RenderLayer(int[] pixels, Rectangle pixelBounds, Rectangle area, PlotItemBase layer)
    {
        int[] result = new int[area.Width * area.Height];
        Rectangle overlap = Rectangle.Intersect(area, pixelBounds);
        if (!overlap.IsEmpty)
        {
            CopyOverlap(result, area, pixels, pixelBounds);
            ApplyLayerMask(area, layer, result);
        }
        return result;
    }

    public static void ApplyLayerMask(Rectangle area, PlotItemBase layer, int[] pixels)
    {
        if (layer != null && layer.GetData() != null && layer.GetData().Length != 0)
        {
            ApplyBlend(pixels, area, layer.GetData(), layer.GetBounds(), layer.GetFlag(), SelectBlendFunction(layer.GetFormat()));
        }
    }

    /// <summary>
    /// Changes pixels in place: covered points are blended with their mask byte, and elsewhere
    /// defaultAlpha 0 clears the pixel, 255 leaves it and any other value is blended in as the
    /// alpha.
    /// </summary>
    public static void ApplyBlend(int[] pixels, Rectangle bounds, byte[] mask, Rectangle maskBounds, byte defaultAlpha, BlendFunction blend)
    {
        Rectangle area;
        int pixelIndex;
        int x;
        int y;
        int maskIndex;
        int overlapX;
        int overlapY;
        int[] result;
        // Values 1 to 254 must visit the whole union so uncovered points still get defaultAlpha; 0
        // and 255 fall through to the pass below, which visits only the intersection.
        switch (defaultAlpha)
        {
            case 0:
                break;
            case 255:
                break;
            default:
                area = Rectangle.Union(bounds, maskBounds);
                x = area.Left;
                while (x < area.Right)
                {
                    y = area.Top;
                    while (y < area.Bottom)
                    {
                        byte alpha;
                        pixelIndex = x - bounds.Left + (y - bounds.Top) * bounds.Width;
                        maskIndex = x - maskBounds.Left + (y - maskBounds.Top) * maskBounds.Width;
                        // The x checks keep an index from wrapping onto another row. The flat
                        // index checks cover rows above or below.
                        if (x < maskBounds.Left || x >= maskBounds.Right || maskIndex < 0 || maskIndex >= mask.Length)
                        {
                            alpha = defaultAlpha;
                        }
                        else
                        {
                            alpha = mask[maskIndex];
                        }
                        if (x >= bounds.Left && x < bounds.Right && pixelIndex >= 0 && pixelIndex < pixels.Length)
                        {
                            pixels[pixelIndex] = blend(pixels[pixelIndex], alpha);
                        }
                        y++;
                        continue;
                    }
                    x++;
                }
                break;
        }
        // The scratch array starts as zeros for 0 or as a copy of pixels for 255, so points
        // outside the mask come out cleared or unchanged; blending reads pixels, writes result,
        // and the final copy writes everything back.
        if (defaultAlpha == 0 || defaultAlpha == 255)
        {
            result = new int[pixels.Length];
            if (defaultAlpha == 255)
            {
                Buffer.BlockCopy(pixels, 0, result, 0, pixels.Length * 4);
            }
            Rectangle overlap = Rectangle.Intersect(maskBounds, bounds);
            overlapX = overlap.Left;
            while (overlapX < overlap.Right)
            {
                overlapY = overlap.Top;
                while (overlapY < overlap.Bottom)
                {
                    pixelIndex = overlapX - bounds.Left + (overlapY - bounds.Top) * bounds.Width;
                    maskIndex = overlapX - maskBounds.Left + (overlapY - maskBounds.Top) * maskBounds.Width;
                    result[pixelIndex] = blend(pixels[pixelIndex], mask[maskIndex]);
                    overlapY++;
                    continue;
                }
                overlapX++;
            }
            Buffer.BlockCopy(result, 0, pixels, 0, pixels.Length * 4);
        }
    }

    /// <summary>
    /// Scales each pixel's alpha by the matching byte; arrays of different lengths throw
    /// ArgumentException.
    /// </summary>
    public static void ApplyAlpha(int[] pixels, byte[] alphas)
    {
        if (pixels.Length != alphas.Length)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923675478));
        }
        int index = 0;
        while (index < pixels.Length)
        {
            pixels[index] = BlendAlpha(pixels[index], alphas[index]);
            index++;
        }
    }

    /// <summary>
    /// Keeps RGB and multiplies the alpha: byte 128 on a pixel with alpha 200 gives 128 * 200 /
    /// 255.0 = 100.4, stored as 100.
    /// </summary>
    public static int BlendAlpha(int color, byte alpha)
    {
        byte red = (byte)(color >> 16);
        byte green = (byte)(color >> 8);
        int result = ColorConverter2.PackArgb(red, green, (byte)color, (byte)(alpha * (color >> 24 & 255) / 255.0));
        return result;
    }

    /// <summary>
    /// Keeps RGB and replaces the alpha with the given byte, whatever the pixel had.
    /// </summary>
    public static int BlendColor(int color, byte alpha)
    {
        byte red = (byte)(color >> 16);
        byte green = (byte)(color >> 8);
        int result = ColorConverter2.PackArgb(red, green, (byte)color, alpha);
        return result;
    }

    /// <summary>
    /// Returns one alpha byte per point of area, in the caller's coordinates. The area is shifted
    /// by eltj() and elth(); if it meets the source bounds, pixels for the whole shifted area are
    /// read and their top bytes kept, otherwise all bytes stay 0.
    /// </summary>
    public static Pair5<byte[], Rectangle> GetAlphaChannel(ImageSource source, Rectangle area)
    {
        int index;
        byte[] alphas;
        int[] pixels;
        Rectangle localArea = new Rectangle(area.Left - source.eltj(), area.Top - source.elth(), area.Width, area.Height);
        Rectangle sourceBounds = source.__n18bb25ccec122b23cebc0db1();
        Rectangle resultBounds;
        Rectangle overlap = Rectangle.Intersect(localArea, sourceBounds);
        alphas = new byte[area.Height * area.Width];
        if (overlap.IsVisible)
        {
            pixels = source.ReadPixels(localArea);
            index = 0;
            while (index < pixels.Length)
            {
                alphas[index] = (byte)(pixels[index] >> 24);
                index++;
            }
        }
        resultBounds = area;
        return new Pair5<byte[], Rectangle>(alphas, resultBounds);
    }

    /// <summary>
    /// When the source has a layer, its data and bounds are returned as they are and area is
    /// ignored.
    /// </summary>
    public static Pair5<byte[], Rectangle> GetCachedAlphaChannel(ImageSource source, Rectangle area)
    {
        if (source.elud() != null)
        {
            Rectangle bounds = source.elud().GetBounds();
            return new Pair5<byte[], Rectangle>(source.elud().GetData(), bounds);
        }
        return GetAlphaChannel(source, area);
    }

    /// <summary>
    /// Starts from zeros when defaultAlpha is 0, otherwise from a copy of pixels, and returns that
    /// start directly for an empty maskBounds. Points in the mask overlap use their mask byte;
    /// other points are cleared for 0, kept for 255 and blended with defaultAlpha otherwise.
    /// </summary>
    private static int[] ComposeMask(int[] target, Rectangle bounds, int[] pixels, byte[] mask, Rectangle maskBounds, byte defaultAlpha, BlendFunction blend)
    {
        int x;
        int y;
        int[] result;
        if (defaultAlpha == 0)
        {
            result = new int[pixels.Length];
        }
        else
        {
            result = ArrayHelper.CloneInts(pixels);
        }
        if (maskBounds.IsEmpty)
        {
            return result;
        }
        int index;
        byte alpha;
        int maskIndex;
        Rectangle overlap = Rectangle.Intersect(maskBounds, bounds);
        x = bounds.Left;
        while (x < bounds.Right)
        {
            y = bounds.Top;
            while (y < bounds.Bottom)
            {
                index = x - bounds.Left + (y - bounds.Top) * bounds.Width;
                if (x < overlap.Left || x >= overlap.Right || y < overlap.Top || y >= overlap.Bottom)
                {
                    if (defaultAlpha == 0)
                    {
                        result[index] = 0;
                        y++;
                        continue;
                    }
                    if (defaultAlpha == 255)
                    {
                        y++;
                        continue;
                    }
                    alpha = defaultAlpha;
                }
                else
                {
                    maskIndex = x - maskBounds.Left + (y - maskBounds.Top) * maskBounds.Width;
                    alpha = mask[maskIndex];
                }
                result[index] = blend(pixels[index], alpha);
                y++;
                continue;
            }
            x++;
        }
        return result;
    }

    /// <summary>
    /// ColorMode6.Alpha replaces the alpha through BlendColor; every other mode scales it through
    /// BlendAlpha.
    /// </summary>
    private static BlendFunction SelectBlendFunction(ColorMode6 mode)
    {
        BlendFunction result;
        if (mode == ColorMode6.Alpha)
        {
            result = new BlendFunction(BlendColor);
        }
        else
        {
            result = new BlendFunction(BlendAlpha);
        }
        return result;
    }

    internal delegate int BlendFunction(int color, byte alpha);
}
