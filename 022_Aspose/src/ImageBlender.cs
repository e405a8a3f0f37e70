/*
 * Composites ARGB32 pixel buffers for PSD layers. It copies and crops rectangular regions between
 * flat int arrays and chunked byte arrays, packs planar 8- and 16-bit channels into pixels, and
 * applies layer masks and opacity. Every buffer is a row-major array paired with a Rectangle
 * giving its placement, so most methods index a pixel as (x - Left) + (y - Top) * Width of that
 * buffer's rectangle. Masking runs LoadLayerPixels, then DrawLayerInto, then
 * CombinePixelsWithMask. Along that path GetCombiner picks ScaleArgbAlpha or ReplaceAlpha from the
 * mask flags, and GetUserMask supplies the mask bytes and their rectangle. Every method is static
 * and no state is kept between calls.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed class ImageBlender
{
    /// <summary>
    /// Combines one pixel with a mask byte and returns the new pixel. GetCombiner hands out either
    /// ScaleArgbAlpha or ReplaceAlpha, and the public ApplyMaskToPixels overload always uses
    /// ReplaceAlpha.
    /// </summary>
    internal delegate int PixelCombiner(int argb, byte alpha);
    /// <summary>
    /// Wraps each flat array with its rectangle as PixelsData and hands both to
    /// BlendingEngine.Blend. imageToSave is laid out over layerBounds and maskToApply over
    /// maskRectangle.
    /// </summary>
    public static void BlendPixels(int[] imageToSave, Rectangle layerBounds, int[] maskToApply, Rectangle maskRectangle, 
        BlendMode blendMode, byte opacity)
    {
        BlendingEngine.Blend(new PixelsData(imageToSave, layerBounds), new PixelsData(maskToApply, maskRectangle), blendMode, opacity, true, true);
    }
    /// <summary>
    /// Same blend for callers that already hold PixelsData.
    /// </summary>
    public static void BlendPixels(PixelsData destImage, PixelsData mask, BlendMode blendMode, byte opacity)
    {
        BlendingEngine.Blend(destImage, mask, blendMode, opacity, true, true);
    }
    /// <summary>
    /// Copies inputImage, laid out over imageRect, into destImage, laid out over layerBounds, with
    /// each pixel's alpha scaled by opacity. imageRect has to lie within layerBounds, or the
    /// destination index runs outside the array.
    /// </summary>
    public static void DrawWithOpacity(int[] destImage, Rectangle layerBounds, int[] inputImage, Rectangle imageRect, byte opacity)
    {
        for (int x = imageRect.Left; x < imageRect.Right; x++)
        {
            for (int y = imageRect.Top; y < imageRect.Bottom; y++)
            {
                // Each index is a row-major offset from its own rectangle's top-left corner.
                int destptr = (x - layerBounds.Left) + (y - layerBounds.Top) * layerBounds.Width;
                int imageptr = (x - imageRect.Left) + (y - imageRect.Top) * imageRect.Width;
                
                var px = inputImage[imageptr];
                byte a = (byte)(px >> 24);
                // Fully transparent source pixels are skipped, so the destination keeps what it
                // already held there.
                if (a == 0)
                    continue;
                    
                // The new alpha is opacity * a / 255, truncated by the byte cast: opacity 0 gives
                // 0, and opacity 128 on alpha 200 gives 25600 / 255 = 100.39, so 100.
                byte da = (byte)(opacity * a * (1.0 / 255.0));
                // The three colour bytes go back into the same bit positions they came from, so
                // only the alpha byte changes, whatever the local names say.
                byte blue = (byte)(px >> 16);
                byte green = (byte)(px >> 8);
                byte red = (byte)(px);

                destImage[destptr] = da << 24 | blue << 16 | green << 8 | red;
            }
        }
    }
    /// <summary>
    /// In both branches the colour's alpha is scaled by opacity. imageMode 0 just repacks the
    /// colour with that alpha; any other mode lets blendMode.BlendColor produce the result.
    /// </summary>
    public static int BlendColorWithOpacity(BlendModeBase blendMode, int imageMode, int color, byte opacity)
    {
        if (imageMode == 0)
        {
            var newAlpha = (byte)(opacity * (color >> 24 & 255) * (1.0 / 255.0));
            // A colour whose scaled alpha truncates to 0 returns 0 outright, dropping its colour
            // bytes.
            if (newAlpha == 0)
                return 0;

            byte r, g, b;
            ColorConverter2.UnpackRgb(color, out r, out g, out b);
            return ColorConverter2.PackArgb(r, g, b, newAlpha);
        }

        var a = (byte)(opacity * (color >> 24 & 255) * (1.0 / 255.0));
        return blendMode.BlendColor(imageMode, color, a);
    }
    /// <summary>
    /// Copies the rows of frg that overlap bckRect into bckImage. Despite the names, destOffset is
    /// the start in frg, the source, and srcOffset is the start in bckImage, the destination.
    /// </summary>
    public static void CopyIntersectingPixels(int[] bckImage, Rectangle bckRect, int[] frg, Rectangle frgRect)
    {
        Rectangle merged = Rectangle.Intersect(bckRect, frgRect);

        int destOffset = (merged.Left - frgRect.Left) + (merged.Top - frgRect.Top) * frgRect.Width;
        int srcOffset = (merged.Left - bckRect.Left) + (merged.Top - bckRect.Top) * bckRect.Width;
        for (int i = 0; i < merged.Height; ++i)
        {
            // Buffer.BlockCopy counts bytes, so every pixel offset and length is multiplied by 4,
            // the size of an int. One copy is made per overlapping row.
            Buffer.BlockCopy(frg, (destOffset + i * frgRect.Width) * 4, bckImage, (srcOffset + i * bckRect.Width) * 4, merged.Width * 4);
        }
    }
    /// <summary>
    /// Same row-by-row copy as CopyIntersectingPixels, for chunked byte storage at 4 bytes per
    /// pixel. The offsets are long, which keeps the byte positions of large images from overflowing
    /// int.
    /// </summary>
    public static void CopyIntersectingBytes(ChunkedByteArray bckImage, Rectangle bckRect, ChunkedByteArray frg, Rectangle frgRect)
    {
        Rectangle merged = Rectangle.Intersect(bckRect, frgRect);

        long destOffset = (merged.Left - frgRect.Left) + (long)(merged.Top - frgRect.Top) * frgRect.Width;
        long srcOffset = (merged.Left - bckRect.Left) + (long)(merged.Top - bckRect.Top) * bckRect.Width;
        for (int i = 0; i < merged.Height; ++i)
        {
            ChunkedByteArray.Copy(frg, (destOffset + i * frgRect.Width) * 4, bckImage, (srcOffset + i * bckRect.Width) * 4, merged.Width * 4);
        }
    }
    /// <summary>
    /// Builds a new buffer over the union of both rectangles. maskImage is copied in first and
    /// destImage second, so destImage wins where they overlap, and then the overlapping part of
    /// maskImage is blended back over the result. Union pixels covered by neither rectangle stay 0.
    /// </summary>
    public static Pair<int[], Rectangle> CompositeLayers(int[] destImage, Rectangle destRect, int[] maskImage, Rectangle maskRect, BlendMode blendMode, byte opacity)
    {
        Rectangle mergedRect = Rectangle.Union(destRect, maskRect);
        var result = new int[mergedRect.Width * mergedRect.Height];

        CopyIntersectingPixels(result, mergedRect, maskImage, maskRect);
        CopyIntersectingPixels(result, mergedRect, destImage, destRect);

        var intersected = Rectangle.Intersect(destRect, maskRect);
        // Only the part of maskImage inside the intersection is cut out for the blend, at 4 bytes
        // per int.
        var intersection = CropArray(maskImage, maskRect, intersected, 4);
        BlendPixels(result, mergedRect, intersection, intersected, blendMode, opacity);

        return new Pair<int[], Rectangle>(result, mergedRect);
    }
    /// <summary>
    /// The result covers destRect alone, and destMask is read with the result's index, so destMask
    /// must be laid out over destRect. Where frgRect also covers a pixel the two bytes multiply,
    /// e.g. 128 * 128 / 255 = 64.25, truncated to 64. Elsewhere the destMask byte is copied
    /// unchanged.
    /// </summary>
    public static Pair<byte[], Rectangle> MultiplyAlphaMask(ChunkedByteArray destMask, Rectangle destRect, ChunkedByteArray frgMask, Rectangle frgRect)
    {
        int x;
        int y;
        int index1;

        Rectangle mergedRect = destRect;
        var result = new byte[mergedRect.Height * mergedRect.Width];

        for (x = mergedRect.Left; x < mergedRect.Right; x++)
        {
            for (y = mergedRect.Top; y < mergedRect.Bottom; y++)
            {
                int index2 = (x - frgRect.Left) + (y - frgRect.Top) * frgRect.Width;
                index1 = (x - mergedRect.Left) + (y - mergedRect.Top) * mergedRect.Width;

                if (frgRect.Contains(x, y))
                {
                    result[index1] = (byte)(destMask[index1] * frgMask[index2] * (1.0 / 255.0));
                }
                else
                {
                    result[index1] = destMask[index1];
                }
            }
        }

        return new Pair<byte[], Rectangle>(result, mergedRect);
    }
    /// <summary>
    /// Copies rect out of sourceImage, which is laid out over frameRect, into resultImage as a
    /// tightly packed rect-sized buffer. It throws when rect sticks out of frameRect.
    /// </summary>
    public static void CopySubRegion(int[] sourceImage, Rectangle frameRect, int[] resultImage, Rectangle rect)
    {
        if (rect.Left < frameRect.Left || rect.Top < frameRect.Top || rect.Right > frameRect.Right || rect.Bottom > frameRect.Bottom)
        {
            throw new ArgumentException(StringTable.DecodeString(2109619770));
        }

        int xDelta = rect.Left - frameRect.Left;
        int yDelta = rect.Top - frameRect.Top;

        int rectLeftAndTopOffset = rect.Width * 4;
        int frameLeftAndTopOffset = frameRect.Width * 4;

        for (int j = 0; j < rect.Height; j++)
        {
            // Row j starts xDelta pixels in and yDelta + j rows down in the source, measured in
            // bytes. Example: frame width 10, rect at offset (2, 3) and width 4 give source offset
            // 8 + (j + 3) * 40, destination offset j * 16, and 16 bytes per row.
            Buffer.BlockCopy(sourceImage, 4 * xDelta + (j + yDelta) * frameLeftAndTopOffset, resultImage, j * rectLeftAndTopOffset, rectLeftAndTopOffset);
        }
    }
    /// <summary>
    /// Chunked-byte version of CopySubRegion. The deltas are long, so the byte offsets are computed
    /// in 64 bits.
    /// </summary>
    public static void CopySubRegionBytes(ChunkedByteArray frgImage, Rectangle framgRect, ChunkedByteArray resImage, Rectangle rect)
    {
        if (rect.Left < framgRect.Left || rect.Top < framgRect.Top || rect.Right > framgRect.Right || rect.Bottom > framgRect.Bottom)
        {
            throw new ArgumentException(StringTable.DecodeString(2109619770));
        }

        long xDelta = (long)rect.Left - framgRect.Left;
        long yDelta = (long)rect.Top - framgRect.Top;

        int rectLeftAndTopOffset = rect.Width * 4;
        int frameLeftAndTopOffset = framgRect.Width * 4;

        for (int j = 0; j < rect.Height; j++)
        {
            ChunkedByteArray.Copy(frgImage, 4 * xDelta + (j + yDelta) * frameLeftAndTopOffset, resImage, j * (long)rectLeftAndTopOffset, rectLeftAndTopOffset);
        }
    }

    /// <summary>
    /// Interleaves four planar 8-bit channels into ARGB32: aA fills bits 24–31, aR bits 16–23, bR
    /// bits 8–15 and cR bits 0–7. ppc's length sets the pixel count, so every channel needs at
    /// least that many bytes.
    /// </summary>
    public static void PackChannelsToArgb(ChunkedByteArray aR, ChunkedByteArray bR, ChunkedByteArray cR, ChunkedByteArray aA, int[] ppc)
    {
        for (int i = 0; i < ppc.Length; i++)
        {
            ppc[i] = aA[i] << 24 | aR[i] << 16 | bR[i] << 8 | cR[i];
        }
    }
    /// <summary>
    /// Same packing as PackChannelsToArgb, but alpha is fixed at 255.
    /// </summary>
    public static void PackRgbToArgb(ChunkedByteArray aR, ChunkedByteArray bR, ChunkedByteArray cR, int[] ppc)
    {
        for (int i = 0; i < ppc.Length; i++)
        {
            ppc[i] = 255 << 24 | aR[i] << 16 | bR[i] << 8 | cR[i];
        }
    }
    /// <summary>
    /// Each channel holds two bytes per pixel, low byte first, so pixel i reads bytes 2i and 2i + 1
    /// of every channel.
    /// </summary>
    public static void Pack16BitChannelsToArgb(ChunkedByteArray aR, ChunkedByteArray bR, ChunkedByteArray cR, ChunkedByteArray aA, int[] ppc)
    {
        for (int i = 0; i < ppc.Length; i++)
        {
            int j = i * 2;
            int r = aR[j + 1] << 8 | aR[j];
            int g = bR[j + 1] << 8 | bR[j];
            int b = cR[j + 1] << 8 | cR[j];
            int a = aA[j + 1] << 8 | aA[j];

            // (v + 128) / 257 maps 0–65535 onto 0–255 with rounding. 65535 gives 255, 32768 gives
            // 32896 / 257 = 128, and 0 gives 0.
            ppc[i] = (byte)((a + 128) / 257) << 24 | (byte)((r + 128) / 257) << 16 | (byte)((g + 128) / 257) << 8 | (byte)((b + 128) / 257);
        }
    }
    /// <summary>
    /// 16-bit RGB variant with alpha fixed at 255. It uses the same byte order and rounding as
    /// Pack16BitChannelsToArgb.
    /// </summary>
    public static void Pack16BitRgbToArgb(ChunkedByteArray aR, ChunkedByteArray bR, ChunkedByteArray cR, int[] ppc)
    {
        for (int i = 0; i < ppc.Length; i++)
        {
            int j = i * 2;
            int r = aR[j + 1] << 8 | aR[j];
            int g = bR[j + 1] << 8 | bR[j];
            int b = cR[j + 1] << 8 | cR[j];

            ppc[i] = 255 << 24 | (byte)((r + 128) / 257) << 16 | (byte)((g + 128) / 257) << 8 | (byte)((b + 128) / 257);
        }
    }
    /// <summary>
    /// Allocates len ints and sets every element to val through FillArray.
    /// </summary>
    public static int[] CreateFilled(int len, int val)
    {
        var a = new int[len];
        FillArray(a, val);
        return a;
    }
    /// <summary>
    /// Fills one block of 2024 * 4 = 8096 ints with val and block-copies it over each whole block
    /// of the array, then sets the remainder one element at a time. For 20000 elements, n = 2, so
    /// 16192 ints come from block copies and the last 3808 from the tail loop. Arrays shorter than
    /// one block use only the tail loop.
    /// </summary>
    public static void FillArray(int[] a, int val)
    {
        int arrLen = 2024 * 4;
        int n = a.Length / arrLen;
        int cLen = n * arrLen;

        if (n > 0)
        {
            int[] newArray = new int[arrLen];

            for (int i1 = 0; i1 < arrLen; i1++)
            {
                newArray[i1] = val;
            }

            for (int i = 0; i < n; i++)
            {
                // The destination offset is in bytes, hence the extra factor of 4.
                Buffer.BlockCopy(newArray, 0, a, i * arrLen * 4, arrLen * 4);
            }
        }

        for (int i = cLen; i < a.Length; i++)
        {
            a[i] = val;
        }
    }
    /// <summary>
    /// When the layer has no mask data, the same layerPixels array comes back unchanged. Otherwise
    /// the result is the array ApplyMaskToPixels builds. The mask rectangle is shifted by the
    /// layer's Left and Top so it is relative to the layer, and the combiner follows the mask
    /// flags.
    /// </summary>
    public static int[] ApplyLayerMask(int[] imageArgb32Pixels, Rectangle bounds, Layer layer, int[] layerPixels)
    {
        LayerMaskData maskData = layer.LayerMaskData;
        if (maskData != null)
        { 
            Rectangle cropRect = new Rectangle(maskData.MaskRectangle.Left - layer.Left, maskData.MaskRectangle.Top - layer.Top, maskData.MaskRectangle.Width, maskData.MaskRectangle.Height);
            var layerMaskFlags = GetCombiner(maskData.Flags);

            return ApplyMaskToPixels(imageArgb32Pixels, bounds, layerPixels, maskData.GetMaskBytes(), cropRect, maskData.DefaultColor, layerMaskFlags);
        }

        return layerPixels;
    }
    public static int[] ApplyMaskToPixels(int[] destImage, Rectangle destRect, int[] srcImage, ChunkedByteArray srcMask, Rectangle maskRect, byte maskDefaultColor)
    {
        return ApplyMaskToPixels(destImage, destRect, srcImage, srcMask, maskRect, maskDefaultColor, new PixelCombiner(ReplaceAlpha));
    }
    /// <summary>
    /// Returns a bounds-sized buffer holding the layer's pixels where they overlap bounds, with the
    /// mask applied; with no overlap every pixel stays 0. layerRegion is that overlap measured from
    /// the layer's full bounds, which is what LoadArgb32Pixels receives. The copy then places those
    /// pixels at intersectRect inside bounds.
    /// </summary>
    public static int[] LoadLayerPixels(Rectangle bounds, Layer layer)
    {
        int[] result;
        try
        {
            result = new int[bounds.Width * bounds.Height];
            var layerBounds = layer.GetFullBounds();
            var intersectRect = Rectangle.Intersect(bounds, layerBounds);
            var layerRegion = new Rectangle(intersectRect.Left - layerBounds.Left, intersectRect.Top - layerBounds.Top,
                intersectRect.Width, intersectRect.Height);

            if (layerRegion.HasArea())
            {
                var layerImage = layer.LoadArgb32Pixels(layerRegion);
                CopyIntersectingPixels(result, bounds, layerImage, intersectRect);
                // The mask goes on after the copy, in place on result, using the bit depth from
                // the layer's image header.
                DrawLayerInto(bounds, layer, result, (int)layer.GetImageHeader().GetBitDepth());
            }
        }
        catch (Exception)
        {
            throw;
        }

        return result;
    }
    /// <summary>
    /// Applies the layer's mask to result in place. Nothing happens for shape layers with a short
    /// mask record and flags other than None. Nothing happens either when the mask is missing,
    /// empty or flagged Disabled.
    /// </summary>
    public static void DrawLayerInto(Rectangle bounds, Layer layer, int[] result, int layerAlphaChannelValue)
    {
        if (IsShapeLayerWithShortMask(layer))
            return;

        LayerMaskData mask = layer.LayerMaskData;
        if ((mask != null) && (mask.GetMaskBytes() != null) && (mask.GetMaskBytes().GetLength() > 0) && !LayerMaskHelper.HasFlags(mask.Flags, LayerMaskFlags.Disabled))
        {
            PixelCombiner maskFunc = GetCombiner(mask.Flags);
            var kvp = GetUserMask(layer);
            Rectangle maskRect = kvp.Second();
            var mskImg = kvp.First();

            // When samples take more than one byte, the mask bytes pass through
            // ColorConverter2.PackPixels before being combined.
            if (PsdStringIO.GetBytesPerSample(layerAlphaChannelValue) > 1)
            {
                mskImg = ColorConverter2.PackPixels(mskImg, layerAlphaChannelValue);
            }

            CombinePixelsWithMask(result, bounds, mskImg, maskRect, mask.DefaultColor, maskFunc);
        }
    }
    /// <summary>
    /// Applies srcMask, laid out over maskRect, to destImage, laid out over destRect, through
    /// maskFunc. Default colours 0 and 255 are handled by the block after the switch. Any other
    /// default walks the union of both rectangles, so destination pixels outside the mask are
    /// combined with the default value.
    /// </summary>
    public static void CombinePixelsWithMask(int[] destImage, Rectangle destRect, ChunkedByteArray srcMask, Rectangle maskRect, byte maskDefaultColor, PixelCombiner maskFunc)
    {
        switch (maskDefaultColor)
        {
            case 0:
                break;

            case 255:
                break;

            default:
                Rectangle union = Rectangle.Union(destRect, maskRect);

                for (int x = union.Left; x < union.Right; x++)
                {
                    for (int y = union.Top; y < union.Bottom; y++)
                    {
                        var destIndex = (x - destRect.Left) + (y - destRect.Top) * destRect.Width;
                        // Union pixels outside destRect, or past the end of destImage, have no
                        // destination to write to.
                        if (!destRect.Contains(x, y) || destIndex >= destImage.Length)
                            continue;

                        var srcIndex = (x - maskRect.Left) + (y - maskRect.Top) * maskRect.Width;
                        // Mask bytes are used inside maskRect. Outside it, or past the mask's
                        // length, the default colour is used instead.
                        byte maskValue = maskRect.Contains(x, y) && srcIndex < srcMask.GetLength()
                            ? srcMask[srcIndex]
                            : maskDefaultColor;

                        destImage[destIndex] = maskFunc(destImage[destIndex], maskValue);
                    }
                }

                break;
        }

        // For default 0 the working array starts all zeros, so every pixel outside the mask
        // rectangle ends up 0. For 255 it starts as a copy of destImage, so those pixels keep
        // their values. Only the intersection is combined, reading original pixels from destImage,
        // and the working array then overwrites destImage.
        if ((maskDefaultColor == 0) || (maskDefaultColor == 255))
        {
            int[] removeMask = new int[destImage.Length];

            if (maskDefaultColor == 255)
            {
                Buffer.BlockCopy(destImage, 0, removeMask, 0, destImage.Length * 4);
            }

            Rectangle intersection = Rectangle.Intersect(maskRect, destRect);

            for (int x = intersection.Left; x < intersection.Right; x++)
            {
                for (int y = intersection.Top; y < intersection.Bottom; y++)
                {
                    var destIndex = (x - destRect.Left) + (y - destRect.Top) * destRect.Width;
                    var srcIndex = (x - maskRect.Left) + (y - maskRect.Top) * maskRect.Width;
                    removeMask[destIndex] = maskFunc(destImage[destIndex], srcMask[srcIndex]);
                }
            }

            Buffer.BlockCopy(removeMask, 0, destImage, 0, destImage.Length * 4);
        }
    }
    /// <summary>
    /// Scales each pixel's alpha by the matching opacityMask byte. Arrays of different lengths
    /// throw ArgumentException.
    /// </summary>
    public static void ApplyAlphaBytes(int[] destImage, byte[] opacityMask)
    {
        if (destImage.Length != opacityMask.Length)
            throw new ArgumentException(StringTable.DecodeString(2109619789));

        for (int i = 0; i < destImage.Length; i++)
        {
            destImage[i] = ScaleArgbAlpha(destImage[i], opacityMask[i]);
        }
    }
    /// <summary>
    /// The new alpha is mask * alpha / 255, truncated: mask 0 clears it, and mask 128 on alpha 200
    /// gives 100. Like ReplaceAlpha, it passes PackArgb the bytes from bits 16–23, 8–15 and 0–7 in
    /// that order, so both combiners treat the colour bytes alike despite the local names.
    /// </summary>
    public static int ScaleArgbAlpha(int destVal, byte alpha)
    {
        var b = (byte)(destVal >> 16);
        var g = (byte)(destVal >> 8);
        var r = (byte)(destVal);
        var a = (byte)(alpha * (destVal >> 24 & 255) * (1.0 / 255.0));

        return ColorConverter2.PackArgb(b, g, r, a);
    }
    /// <summary>
    /// Ignores the pixel's own alpha; the mask byte becomes the new alpha.
    /// </summary>
    public static int ReplaceAlpha(int argb32, byte alpha)
    {
        var r = (byte)(argb32 >> 16);
        var g = (byte)(argb32 >> 8);
        var b = (byte)(argb32);

        return ColorConverter2.PackArgb(r, g, b, alpha);
    }
    /// <summary>
    /// Returns the layer's alpha bytes over rect, paired with rect itself. rect is shifted by the
    /// layer's Left and Top before loading. When that shifted rectangle misses the layer bounds,
    /// the buffer stays all 0.
    /// </summary>
    public static Pair<byte[], Rectangle> ReadLayerAlpha(Layer layer, Rectangle rect)
    {
        Rectangle layerRect = new Rectangle(rect.Left - layer.Left, rect.Top - layer.Top, rect.Width, rect.Height);
        Rectangle layerBounds = layer.Bounds;
        Rectangle intersectRect = Rectangle.Intersect(layerRect, layerBounds);
        var alphaValues = new byte[rect.Height * rect.Width];

        if (intersectRect.HasArea())
        {
            var argb32 = layer.LoadArgb32Pixels(layerRect);
            for (int i = 0; i < argb32.Length; i++)
            {
                alphaValues[i] = (byte)(argb32[i] >> 24);
            }
        }

        return new Pair<byte[], Rectangle>(alphaValues, rect);
    }
    /// <summary>
    /// When mask data exists, returns the mask bytes as an array with the mask's own rectangle and
    /// ignores rect. Otherwise it falls back to the layer's alpha over rect.
    /// </summary>
    public static Pair<byte[], Rectangle> ReadLayerMaskAlpha(Layer layer, Rectangle rect)
    {
        if (layer.LayerMaskData != null)
        {
            Rectangle maskRect = layer.LayerMaskData.MaskRectangle;
            var maskImage = layer.LayerMaskData.GetMaskBytes();
            return new Pair<byte[], Rectangle>(maskImage.ToArray(), maskRect);
        }

        return ReadLayerAlpha(layer, rect);
    }
    /// <summary>
    /// Walks the overlap of the two PixelsData rectangles. It changes destination alpha only where
    /// the mask pixel's alpha is non-zero; every other pixel is left alone. When inverted, alpha is
    /// scaled by 255 minus the mask alpha, so mask 200 gives factor 55. Otherwise a fully opaque
    /// mask pixel scales alpha by 0 and a partial one by 255.
    /// </summary>
    public static void BlendInvertedAlpha(PixelsData destImage, PixelsData mask, bool inverted)
    {
        if (destImage == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109619591));

        if (mask == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109619634));

        var intersected = Rectangle.Intersect(destImage.Bounds, mask.Bounds);
        if (intersected.IsEmpty)
            return;

        int destWidth = destImage.Bounds.Width;
        int maskWidth = mask.Bounds.Width;
        int bottom = intersected.Bottom;
        int right = intersected.Right;
        int left = intersected.Left;
        int destX = destImage.Bounds.X;
        int destY = destImage.Bounds.Y;
        int maskX = mask.Bounds.X;
        int maskY = mask.Bounds.Y;
        for (int y = intersected.Top; y < bottom; y++)
        {
            // Row offsets into both arrays are computed once per row, each relative to its own
            // Bounds.
            var destOffset = (y - destY) * destWidth;
            var maskOffset = (y - maskY) * maskWidth;
            for (int x = left; x < right; x++)
            {
                var maskIndex = maskOffset + (x - maskX);
                var maskingColor = mask.Pixels[maskIndex];
                var alpha = (byte)(maskingColor >> 24);
                if (alpha == 0)
                    continue;

                var destIndex = destOffset + (x - destX);

                if (inverted)
                {
                    destImage.Pixels[destIndex] = ScaleArgbAlpha(destImage.Pixels[destIndex], (byte)(255 - alpha));
                }
                else
                {
                    destImage.Pixels[destIndex] = ScaleArgbAlpha(destImage.Pixels[destIndex],
                        alpha == 255 ? (byte)0 : (byte)255);
                }
            }
        }
    }
    /// <summary>
    /// Overwrites with color every destination pixel in the overlap whose mask pixel has non-zero
    /// alpha, with no blending. Pixels outside the overlap, or under a transparent mask pixel, keep
    /// their value.
    /// </summary>
    public static void StampColorThroughAlpha(PixelsData destImage, PixelsData mask, int color)
    {
        if (destImage == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109619641));

        if (mask == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109619620));

        var intersected = Rectangle.Intersect(destImage.Bounds, mask.Bounds);
        if (intersected.IsEmpty)
            return;

        int destWidth = destImage.Bounds.Width;
        int maskWidth = mask.Bounds.Width;
        int bottom = intersected.Bottom;
        int right = intersected.Right;
        int left = intersected.Left;
        int destX = destImage.Bounds.X;
        int destY = destImage.Bounds.Y;
        int maskX = mask.Bounds.X;
        int maskY = mask.Bounds.Y;
        for (int y = intersected.Top; y < bottom; y++)
        {
            var destOffset = (y - destY) * destWidth;
            var maskOffset = (y - maskY) * maskWidth;
            for (int x = left; x < right; x++)
            {
                var maskIndex = maskOffset + (x - maskX);
                var maskingColor = mask.Pixels[maskIndex];
                var alpha = (byte)(maskingColor >> 24);
                if (alpha == 0)
                    continue;

                var destIndex = destOffset + (x - destX);
                destImage.Pixels[destIndex] = color;
            }
        }
    }
    /// <summary>
    /// srcImage is indexed with destRect's layout, so it must cover destRect. The result starts all
    /// zeros for default 0 and as a clone of srcImage for any other default. With an empty mask
    /// rectangle that starting array is returned as is.
    /// </summary>
    private static int[] ApplyMaskToPixels(int[] destImage, Rectangle destRect, int[] srcImage, ChunkedByteArray srcMask, Rectangle maskRect, byte maskDefaultColor, PixelCombiner maskFunc)
    {
        int x;
        int y;
        int[] maskRes;

        if (maskDefaultColor == 0)
        {
            maskRes = new int[srcImage.Length];
        }
        else
        {
            maskRes = ArrayHelper.CloneInts(srcImage);
        }

        if (!maskRect.IsEmpty)
        {
            Rectangle intersection = Rectangle.Intersect(maskRect, destRect);

            for (x = destRect.Left; x < destRect.Right; x++)
            {
                for (y = destRect.Top; y < destRect.Bottom; y++)
                {
                    var maskIndex = (x - destRect.Left) + (y - destRect.Top) * destRect.Width;
                    byte maskBackgroundColor;

                    // Outside the mask, default 0 leaves the pixel 0 and default 255 keeps the
                    // cloned source pixel. Any other default is combined as if it were the mask
                    // byte.
                    if ((x < intersection.Left || x >= intersection.Right) || (y < intersection.Top || y >= intersection.Bottom))
                    {
                        if (maskDefaultColor == 0)
                        {
                            maskRes[maskIndex] = 0;
                            continue;
                        }
                        else if (maskDefaultColor == 255)
                        {
                            continue;
                        }
                        else
                        {
                            maskBackgroundColor = maskDefaultColor;
                        }
                    }
                    else
                    {
                        // Inside the overlap, the mask byte is read using maskRect's own layout.
                        var anotherIndex = (x - maskRect.Left) + (y - maskRect.Top) * maskRect.Width;
                        maskBackgroundColor = srcMask[anotherIndex];
                    }

                    maskRes[maskIndex] = maskFunc(srcImage[maskIndex], maskBackgroundColor);
                }
            }
        }

        return maskRes;
    }
    /// <summary>
    /// ScaleArgbAlpha, which multiplies alpha by the mask, is chosen when any of the three tested
    /// flags is set. Otherwise ReplaceAlpha is used.
    /// </summary>
    private static PixelCombiner GetCombiner(LayerMaskFlags flags)
    {
        return LayerMaskHelper.HasFlags(flags, LayerMaskFlags.UserMaskFromRenderingOtherData) || LayerMaskHelper.HasFlags(flags, LayerMaskFlags.None) || LayerMaskHelper.HasFlags(flags, LayerMaskFlags.RelativeToLayer)
            ? new PixelCombiner(ScaleArgbAlpha)
            : new PixelCombiner(ReplaceAlpha);
    }
    /// <summary>
    /// Non-shape layers return their mask bytes and mask rectangle directly. A shape layer with
    /// full mask data and user mask bytes gets a new mask over the union of its full bounds and the
    /// user mask rectangle, filled with 255 outside the user mask. A shape layer without user mask
    /// bytes falls back to the mask bytes, and throws when those are null too.
    /// </summary>
    private static Pair<ChunkedByteArray, Rectangle> GetUserMask(Layer layer)
    {
        LayerMaskDataFull layerMaskData;
        var maskData = layer.LayerMaskData;

        if (layer is ShapeLayer)
        {
            layerMaskData = maskData as LayerMaskDataFull;
            if (layerMaskData != null && layerMaskData.UserMaskData != null)
            {
                Rectangle resRect = Rectangle.Union(layer.GetFullBounds(), layerMaskData.UserMaskRectangle);
                var resMask = new ChunkedByteArray((long)(resRect.Height * resRect.Width));

                for (int x = resRect.Left; x < resRect.Right; x++)
                {
                    for (int y = resRect.Top; y < resRect.Bottom; y++)
                    {
                        int userMaskIndex = (x - layerMaskData.UserMaskRectangle.Left) + (y - layerMaskData.UserMaskRectangle.Top) * layerMaskData.UserMaskRectangle.Width;
                        int resultIndex = (x - resRect.Left) + (y - resRect.Top) * resRect.Width;

                        if (layerMaskData.UserMaskRectangle.Contains(x, y))
                        {
                            resMask[resultIndex] = layerMaskData.UserMaskData[userMaskIndex];
                        }
                        else
                        {
                            resMask[resultIndex] = 255;
                        }
                    }
                }

                return new Pair<ChunkedByteArray, Rectangle>(resMask, resRect);
            }
            else if (maskData.GetMaskBytes() != null)
            {
                return new Pair<ChunkedByteArray, Rectangle>(maskData.GetMaskBytes(), maskData.MaskRectangle);
            }

            throw new Exception(StringTable.DecodeString(2109619667));
        }

        return new Pair<ChunkedByteArray, Rectangle>(maskData.GetMaskBytes(), maskData.MaskRectangle);
    }
    /// <summary>
    /// Copies rect out of imgArray, laid out over imgRect, into a new rect-sized array. sizeofT is
    /// the element size in bytes that Buffer.BlockCopy needs. rect must lie inside imgRect or
    /// ArgumentException is thrown.
    /// </summary>
    private static T[] CropArray<T>(T[] imgArray, Rectangle imgRect, Rectangle rect, int sizeofT)
    {
        T[] resArr = new T[rect.Width * rect.Height];
        if (rect.Left < imgRect.Left || rect.Top < imgRect.Top || rect.Right > imgRect.Right || rect.Bottom > imgRect.Bottom)
        {
            throw new ArgumentException(StringTable.DecodeString(2109619688));
        }

        for (int j = 0; j < rect.Height; j++)
        {
            Buffer.BlockCopy(imgArray, (rect.Left - imgRect.Left + (j + rect.Top - imgRect.Top) * imgRect.Width) * sizeofT, resArr, j * rect.Width * sizeofT, rect.Width * sizeofT);
        }

        return resArr;
    }
    /// <summary>
    /// True only for a shape layer whose mask data is the short form and whose flags are anything
    /// but None.
    /// </summary>
    private static bool IsShapeLayerWithShortMask(Layer layer)
    {
        return layer is ShapeLayer && layer.LayerMaskData is LayerMaskDataShort && !(layer.LayerMaskData.Flags == LayerMaskFlags.None);
    }
    /// <summary>
    /// Scans the layer's pixels row by row and returns the smallest rectangle holding every
    /// non-zero pixel, measured from the layer's own top-left. Any non-zero value counts, including
    /// a zero-alpha pixel with colour bytes set. Example: non-zero pixels only in row 2, columns 3
    /// to 5, give (3, 2, 3, 1).
    /// </summary>
    public static Rectangle GetOpaqueBounds(Layer layer)
    {
        var width = layer.Width;
        var height = layer.Height;
        var pixels = layer.LoadArgb32Pixels(layer.Bounds);

        var top = height;
        var bottom = -1;
        var left = width;
        var right = -1;

        // jj walks the pixel array in row-major order, which assumes width * height pixels were
        // loaded.
        var jj = 0;

        for (var j = 0; j < height; j++)
        {
            for (var i = 0; i < width; i++)
            {
                if (pixels[jj] != 0x00)
                {
                    if (i < left)
                    {
                        left = i;
                    }

                    if (i > right)
                    {
                        right = i;
                    }

                    if (j < top)
                    {
                        top = j;
                    }

                    if (j > bottom)
                    {
                        bottom = j;
                    }
                }

                jj++;
            }
        }

        // When no pixel is non-zero, left stays above right and layer.Bounds is returned instead.
        if (left > right || top > bottom)
        {
            return layer.Bounds;
        }

        return new Rectangle(left, top, right - left + 1, bottom - top + 1);
    }
}
