[LabelAttribute]
internal sealed partial class PixelBlender2 {
    public PixelBlender2() {
    }
    /// <summary>
    /// Blends every pixel of sourceBounds into destination. Both arrays are row-major ARGB, each
    /// laid out by its own rectangle's width. sourceBounds has to lie inside destinationBounds, or
    /// the destination index leaves the array or wraps into another row.
    /// </summary>
    public static void BlendWithMask(int[] destination, SelneNo.Rectangle destinationBounds, int[] source, SelneNo.Rectangle sourceBounds, BlendMode mode, byte opacity) {
        int sourceIndex, column, row, destinationIndex;
        byte alpha;
        AlphaBlender blender = HandlerRegistry.FindHandler(mode);
        for (column = sourceBounds.Left; column < sourceBounds.Right; column++) {
            for (row = sourceBounds.Top; row < sourceBounds.Bottom; row++) {
                // Worked index: destinationBounds at Left 10, Top 5, Width 100 and pixel (12, 7)
                // give 2 + 2 * 100 = 202.
                destinationIndex = column - destinationBounds.Left + (row - destinationBounds.Top) * destinationBounds.Width;
                sourceIndex = column - sourceBounds.Left + (row - sourceBounds.Top) * sourceBounds.Width;
                // A destination of exactly 0 counts as empty. The source colour is written
                // directly with its alpha scaled by opacity instead of going through the blender.
                if (destination[destinationIndex] == 0)
                {
                    // Scaling example: opacity 128 and source alpha 200 give 128 * 200 / 255 =
                    // 100.39, which the byte cast truncates to 100.
                    alpha = (byte) (opacity * (source[sourceIndex] >> 24 & 255) / 255d);
                    if (alpha == 0)
                    {
                        // Writing 0 rather than a colour with zero alpha keeps the pixel empty by
                        // the same test, so a later blend still takes the direct path for it.
                        destination[destinationIndex] = 0;
                    }
                    else
                    {
                        byte red = (byte) (source[sourceIndex] >> 16);
                        byte green = (byte) (source[sourceIndex] >> 8);
                        byte blue = (byte) source[sourceIndex];
                        destination[destinationIndex] = alpha << 24 | red << 16 | green << 8 | blue;
                    }
                }
                else
                {
                    alpha = (byte) (opacity * (source[sourceIndex] >> 24 & 255) / 255d);
                    destination[destinationIndex] = blender.BlendPixel(destination[destinationIndex], source[sourceIndex], alpha);
                }
            }
        }
    }
    /// <summary>
    /// Single-pixel form of the rule in BlendWithMask. A background of 0 takes the foreground
    /// colour with opacity-scaled alpha, or returns 0 when that alpha truncates to zero (opacity 1
    /// with alpha 200 gives 0.78, so 0). Any other background goes to the blender with the scaled
    /// alpha.
    /// </summary>
    public static int BlendPixel(AlphaBlender blender, int background, int foreground, byte opacity) {
        byte alpha;
        if (background == 0) {
            alpha = (byte) (opacity * (foreground >> 24 & 255) / 255d);
            if (alpha == 0) {
                return 0;
            }
            
            byte red, green, blue;
            ColorConverter.UnpackRgb(foreground, out red, out green, out blue);
            return ColorConverter.PackArgb(red, green, blue, alpha);
        }
        
        alpha = (byte) (opacity * (foreground >> 24 & 255) / 255d);
        return blender.BlendPixel(background, foreground, alpha);
    }
    /// <summary>
    /// Copies the intersection of the two rectangles row by row. BlockCopy counts bytes, so every
    /// offset and length is multiplied by 4 for an int pixel. Example: destination at (0, 0) with
    /// width 10 and source at (3, 2) with width 4 give source offset 0 and destination offset 3 + 2
    /// * 10 = 23.
    /// </summary>
    public static void CopyRectangle(int[] destination, SelneNo.Rectangle destinationBounds, int[] source, SelneNo.Rectangle sourceBounds) {
        SelneNo.Rectangle overlap = SelneNo.Rectangle.Intersect(destinationBounds, sourceBounds);
        int sourceOffset = overlap.Left - sourceBounds.Left + (overlap.Top - sourceBounds.Top) * sourceBounds.Width;
        int destinationOffset = overlap.Left - destinationBounds.Left + (overlap.Top - destinationBounds.Top) * destinationBounds.Width;
        for (int row = 0; row < overlap.Height; row++) {
            System.Buffer.BlockCopy((System.Array) source, (sourceOffset + row * sourceBounds.Width) * 4, (System.Array) destination, (destinationOffset + row * destinationBounds.Width) * 4, overlap.Width * 4);
        }
    }
    /// <summary>
    /// Returns a canvas sized to the union of both rectangles. The second layer is copied first and
    /// the first layer over it, so the overlap holds the first layer's pixels. The second layer's
    /// overlap pixels are then blended on top with mode and opacity. Canvas pixels outside both
    /// rectangles stay 0.
    /// </summary>
    public static Pair2<int[], SelneNo.Rectangle> MergeLayers(SelneNo.Rectangle firstBounds, int[] firstPixels, SelneNo.Rectangle secondBounds, int[] secondPixels, BlendMode mode, byte opacity) {
        SelneNo.Rectangle union = SelneNo.Rectangle.Union(firstBounds, secondBounds);
        int[] result = new int[union.Width * union.Height];
        CopyRectangle(result, union, secondPixels, secondBounds);
        CopyRectangle(result, union, firstPixels, firstBounds);
        SelneNo.Rectangle overlap = SelneNo.Rectangle.Intersect(firstBounds, secondBounds);
        // The overlap pixels go into their own array laid out by the overlap's width, which is the
        // source layout BlendWithMask indexes by.
        int[] overlapPixels = ExtractRegion(secondPixels, secondBounds, overlap);
        BlendWithMask(result, union, overlapPixels, overlap, mode, opacity);
        return new Pair2<int[], SelneNo.Rectangle>(result, union);
    }
    /// <summary>
    /// The region must sit inside sourceBounds, or an ArgumentException is thrown before copying.
    /// Destination receives the rows packed at region.Width and must hold region.Width *
    /// region.Height ints.
    /// </summary>
    public static void CopySubRegion(int[] source, SelneNo.Rectangle sourceBounds, int[] destination, SelneNo.Rectangle region) {
        if (region.Left < sourceBounds.Left || region.Top < sourceBounds.Top || region.Right > sourceBounds.Right || region.Bottom > sourceBounds.Bottom) {
            throw new System.ArgumentException(StringTable.GetString(1522716582));
        }
        for (int row = 0; row < region.Height; row++) {
            System.Buffer.BlockCopy((System.Array) source, 4 * (region.Left - sourceBounds.Left + (row + region.Top - sourceBounds.Top) * sourceBounds.Width), (System.Array) destination, 4 * row * region.Width, region.Width * 4);
        }
    }
    /// <summary>
    /// elementSize is the byte size of one T, because BlockCopy works in bytes and accepts only
    /// arrays of primitive types. The result is allocated before the bounds check, so an
    /// out-of-range region throws without copying anything.
    /// </summary>
    private static T[] ExtractRegion<T>(T[] source, SelneNo.Rectangle sourceBounds, SelneNo.Rectangle region, int elementSize) {
        T[] result = new T[region.Width * region.Height];
        if (region.Left < sourceBounds.Left || region.Top < sourceBounds.Top || region.Right > sourceBounds.Right || region.Bottom > sourceBounds.Bottom) {
            throw new System.ArgumentException(StringTable.GetString(1522716287), StringTable.GetString(1522716237));
        }
        for (int row = 0; row < region.Height; row++) {
            System.Buffer.BlockCopy((System.Array) source, (region.Left - sourceBounds.Left + (row + region.Top - sourceBounds.Top) * sourceBounds.Width) * elementSize, (System.Array) result, row * region.Width * elementSize, region.Width * elementSize);
        }
        return result;
    }
    public static int[] CreateFilledArray(int length, int value) {
        int[] array = new int[length];
        FillArray(array, value);
        return array;
    }
    public static void FillArray(int[] array, int value) {
        // Builds one block of 8096 values with a loop, block-copies it chunkCount times, then sets
        // the rest with a plain loop. Example: length 20000 gives 2 chunks covering 16192 values
        // and a tail of 3808. A length below 8096 skips the chunks, and the loop fills everything.
        int chunkSize = 8096;
        int i, chunk, index;
        int chunkCount = array.Length / chunkSize;
        int filledLength = chunkCount * chunkSize;
        if (chunkCount > 0) {
            int[] block = new int[chunkSize];
            for (i = 0; i < chunkSize; i++) {
                block[i] = value;
            }
            for (chunk = 0; chunk < chunkCount; chunk++) {
                System.Buffer.BlockCopy((System.Array) block, 0, (System.Array) array, chunk * chunkSize * 4, chunkSize * 4);
            }
        }
        
        {
            int remainder = array.Length - filledLength;
            index = filledLength;
            // The bound remainder + filledLength equals array.Length, so the loop covers exactly
            // the tail after the copied chunks.
            for (; index < remainder + filledLength; index++) {
                array[index] = value;
            }
        }
    }
    /// <summary>
    /// With a layer mask, the mask rectangle is shifted into layer-local coordinates and target is
    /// rendered through it. The mask's flags give the alpha outside the mask, and its palette picks
    /// the blend function. Without a mask, the same target array is returned rather than a copy.
    /// </summary>
    public static int[] RenderLayer(int[] pixels, SelneNo.Rectangle bounds, PsdLayer layer, int[] target) {
        ObjectHeader mask = layer.GetLayerMask();
        if (mask != null) {
            // Example: a mask at (110, 60) of 20 x 10 on a layer whose left and top are 100 and 50
            // becomes (10, 10) of 20 x 10.
            SelneNo.Rectangle maskBounds = new SelneNo.Rectangle(mask.GetBounds().Left - layer.GetLeft(), mask.GetBounds().Top - layer.GetTop(), mask.GetBounds().Width, mask.GetBounds().Height);
            {
                PixelBlender2.BlendFunction function = GetMaskFunction(mask.GetPalette());
                return RenderWithAlpha(pixels, bounds, target, mask.GetData(), maskBounds, mask.GetFlags(), function);
            }
        }
        return target;
    }
    public static int[] RenderWithAlpha(int[] pixels, SelneNo.Rectangle bounds, int[] target, byte[] alpha, SelneNo.Rectangle alphaBounds, byte defaultAlpha) {
        // Uses ReplaceAlpha, so alpha values become the pixel alpha outright rather than scaling
        // it.
        return RenderWithAlpha(pixels, bounds, target, alpha, alphaBounds, defaultAlpha, new PixelBlender2.BlendFunction(ReplaceAlpha));
    }
    /// <summary>
    /// Returns an area-sized array that is 0 wherever the layer does not reach. The overlap of area
    /// and the layer bounds is converted to layer-local coordinates for loading. The loaded pixels
    /// are placed back at the overlap in area coordinates, and the layer mask is then applied to
    /// the whole buffer.
    /// </summary>
    public static int[] LoadSourcePixels(SelneNo.Rectangle area, PsdLayer layer) {
        int[] pixels;
        SelneNo.Rectangle layerBounds, overlap;
        int[] loaded, result;
        try {
            pixels = new int[area.Width * area.Height];
            layerBounds = layer.GetBounds();
            overlap = SelneNo.Rectangle.Intersect(area, layerBounds);
            // Example: area (0, 0, 100, 100) and layer bounds (40, 30, 200, 200) overlap at (40,
            // 30, 60, 70), which is (0, 0, 60, 70) inside the layer.
            SelneNo.Rectangle localArea = new SelneNo.Rectangle(overlap.Left - layerBounds.Left, overlap.Top - layerBounds.Top, overlap.Width, overlap.Height);
            // Loading and masking happen only when localArea.dqvu is true; otherwise the
            // zero-filled buffer is returned.
            if (localArea.dqvu) {
                loaded = layer.LoadArgb32Pixels(localArea);
                CopyRectangle(pixels, area, loaded, overlap);
                ApplyLayer(area, layer.GetLayerMask(), pixels);
            }
            
            result = pixels;
        } catch (System.Exception) {
            throw;
        }
        return result;
    }
    /// <summary>
    /// Works like LoadSourcePixels but starts from an array already in memory. The result is
    /// area-sized and stays all 0 when area and sourceBounds do not overlap. Otherwise
    /// CopyRectangle clips the copy and the mask is applied.
    /// </summary>
    public static int[] CopyLayerPixels(int[] source, SelneNo.Rectangle sourceBounds, SelneNo.Rectangle area, ObjectHeader mask) {
        int[] result = new int[area.Width * area.Height];
        SelneNo.Rectangle overlap = SelneNo.Rectangle.Intersect(area, sourceBounds);
        if (!overlap.IsEmpty) {
            CopyRectangle(result, area, source, sourceBounds);
            ApplyLayer(area, mask, result);
        }
        return result;
    }
    /// <summary>
    /// Masks that are null or carry no data are skipped. Unlike RenderLayer, this uses the mask
    /// bounds as given, so they must already be in the same coordinates as bounds.
    /// </summary>
    public static void ApplyLayer(SelneNo.Rectangle bounds, ObjectHeader mask, int[] pixels) {
        if (mask != null && mask.GetData() != null && mask.GetData().Length != 0) {
            SelneNo.Rectangle maskBounds = mask.GetBounds();
            PixelBlender2.BlendFunction function = GetMaskFunction(mask.GetPalette());
            BlendRegion(pixels, bounds, mask.GetData(), maskBounds, mask.GetFlags(), function);
        }
    }
    /// <summary>
    /// Applies mask values to pixels in place. For defaultValue 0 or 255, only the overlap of mask
    /// and pixels is recomputed, and pixels outside it become 0 or stay as they were. For any other
    /// default, the union of both rectangles is walked, so pixels outside the mask also pass
    /// through function with defaultValue.
    /// </summary>
    public static void BlendRegion(int[] pixels, SelneNo.Rectangle bounds, byte[] maskData, SelneNo.Rectangle maskBounds, byte defaultValue, PixelBlender2.BlendFunction function) {
        int pixelIndex, column, row, maskIndex, overlapColumn, overlapRow;
        int[] result;
        switch (defaultValue) {
            case 0:
                break;
            case 255:
                break;
            default:
                byte maskValue;
                SelneNo.Rectangle area = SelneNo.Rectangle.Union(bounds, maskBounds);
                for (column = area.Left; column < area.Right; column++) {
                    for (row = area.Top; row < area.Bottom; row++) {
                        pixelIndex = column - bounds.Left + (row - bounds.Top) * bounds.Width;
                        maskIndex = column - maskBounds.Left + (row - maskBounds.Top) * maskBounds.Width;
                        // The column checks keep an index from wrapping into a neighbouring row.
                        // The flat index checks cover rows above or below.
                        if (column < maskBounds.Left || column >= maskBounds.Right || maskIndex < 0 || maskIndex >= maskData.Length) {
                            // Example: with ScaleAlpha and a default of 128, a pixel of alpha 255
                            // outside the mask ends with alpha 128 * 255 / 255 = 128.
                            maskValue = defaultValue;
                        }
                        else {
                            maskValue = maskData[maskIndex];
                        }
                        if (column >= bounds.Left && column < bounds.Right && pixelIndex >= 0 && pixelIndex < pixels.Length) {
                            pixels[pixelIndex] = function.Invoke(pixels[pixelIndex], maskValue);
                        }
                    }
                }
                break;
        }
        
        if (defaultValue == 0 || defaultValue == 255) {
            // A fresh zero array leaves pixels outside the overlap at 0 for default 0. For 255 it
            // starts as a copy, so those pixels keep their values.
            result = new int[pixels.Length];
            if (defaultValue == 255) {
                System.Buffer.BlockCopy((System.Array) pixels, 0, (System.Array) result, 0, pixels.Length * 4);
            }
            SelneNo.Rectangle overlap = SelneNo.Rectangle.Intersect(maskBounds, bounds);
            for (overlapColumn = overlap.Left; overlapColumn < overlap.Right; overlapColumn++) {
                for (overlapRow = overlap.Top; overlapRow < overlap.Bottom; overlapRow++) {
                    pixelIndex = overlapColumn - bounds.Left + (overlapRow - bounds.Top) * bounds.Width;
                    maskIndex = overlapColumn - maskBounds.Left + (overlapRow - maskBounds.Top) * maskBounds.Width;
                    // The loops walk only the overlap, which lies inside both rectangles, so
                    // neither index is range-checked here.
                    result[pixelIndex] = function.Invoke(pixels[pixelIndex], maskData[maskIndex]);
                }
            }
            // Copies the result back so the caller's array holds the change, the same as the
            // default branch does in place.
            System.Buffer.BlockCopy((System.Array) result, 0, (System.Array) pixels, 0, pixels.Length * 4);
        }
    }
    /// <summary>
    /// Requires one alpha value per pixel in the same order. A length mismatch throws
    /// ArgumentException before any pixel changes.
    /// </summary>
    public static void ApplyAlphaMask(int[] pixels, byte[] alpha) {
        if (pixels.Length != alpha.Length) {
            throw new System.ArgumentException(StringTable.GetString(1522716214));
        }
        for (int i = 0; i < pixels.Length; i++) {
            pixels[i] = ScaleAlpha(pixels[i], alpha[i]);
        }
    }
    /// <summary>
    /// Multiplies the existing alpha by alpha / 255 with integer division, so 255 keeps it and 0
    /// clears it. Alpha 128 on pixel alpha 200 gives 25600 / 255 = 100.
    /// </summary>
    public static int ScaleAlpha(int pixel, byte alpha) {
        return ColorConverter.PackArgb((byte) (pixel >> 16), (byte) (pixel >> 8), (byte) pixel, (byte) (alpha * (pixel >> 24 & 255) / 255));
    }
    public static int ReplaceAlpha(int pixel, byte alpha) {
        return ColorConverter.PackArgb((byte) (pixel >> 16), (byte) (pixel >> 8), (byte) pixel, alpha);
    }
    /// <summary>
    /// Returns one alpha byte per pixel of area, with area as the result bounds. The request is
    /// converted to layer-local coordinates. Pixels are loaded only when the overlap with
    /// layer.Bounds passes dqvu, and then the top byte of each loaded ARGB value is kept; otherwise
    /// every byte stays 0.
    /// </summary>
    public static Pair2<byte[], SelneNo.Rectangle> GetAlphaChannel(PsdLayer layer, SelneNo.Rectangle area) {
        int i;
        byte[] alpha;
        int[] pixels;
        SelneNo.Rectangle localArea = new SelneNo.Rectangle(area.Left - layer.GetLeft(), area.Top - layer.GetTop(), area.Width, area.Height);
        SelneNo.Rectangle layerBounds = layer.Bounds;
        SelneNo.Rectangle resultBounds;
        SelneNo.Rectangle overlap = SelneNo.Rectangle.Intersect(localArea, layerBounds);
        alpha = new byte[area.Height * area.Width];
        if (overlap.dqvu) {
            pixels = layer.LoadArgb32Pixels(localArea);
            for (i = 0; i < pixels.Length; i++) {
                alpha[i] = (byte) (pixels[i] >> 24);
            }
        }
        resultBounds = area;
        return new Pair2<byte[], SelneNo.Rectangle>(alpha, resultBounds);
    }
    /// <summary>
    /// With a mask, its raw data and its own bounds are returned, not anything tied to area.
    /// Callers must go by the returned rectangle rather than by area.
    /// </summary>
    public static Pair2<byte[], SelneNo.Rectangle> GetAlphaChannelOrFallback(PsdLayer layer, SelneNo.Rectangle area) {
        if (layer.GetLayerMask() != null) {
            SelneNo.Rectangle maskBounds = layer.GetLayerMask().GetBounds();
            return new Pair2<byte[], SelneNo.Rectangle>(layer.GetLayerMask().GetData(), maskBounds);
        }
        return GetAlphaChannel(layer, area);
    }
    /// <summary>
    /// Renders target, laid out by bounds, through an alpha array laid out by alphaBounds. The
    /// result starts zeroed for default 0 and as a copy of target otherwise, and an empty
    /// alphaBounds returns that start unchanged. Outside the overlap, default 0 clears the pixel,
    /// 255 keeps the copy, and any other value goes through function.
    /// </summary>
    private static int[] RenderWithAlpha(int[] pixels, SelneNo.Rectangle bounds, int[] target, byte[] alpha, SelneNo.Rectangle alphaBounds, byte defaultAlpha, PixelBlender2.BlendFunction function) {
        int column, row;
        int[] result;
        if (defaultAlpha == 0) {
            result = new int[target.Length];
        }
        else {
            result = ArrayHelper2.CloneInt32s(target);
        }
        if (alphaBounds.IsEmpty) {
            return result;
        }
        int index;
        byte alphaValue;
        int alphaIndex;
        SelneNo.Rectangle overlap = SelneNo.Rectangle.Intersect(alphaBounds, bounds);
        for (column = bounds.Left; column < bounds.Right; column++) {
            for (row = bounds.Top; row < bounds.Bottom; row++) {
                index = column - bounds.Left + (row - bounds.Top) * bounds.Width;
                if (column < overlap.Left || column >= overlap.Right || row < overlap.Top || row >= overlap.Bottom) {
                    if (defaultAlpha == 0) {
                        result[index] = 0;
                        continue;
                    }
                    if (defaultAlpha == 255)
                    {
                        continue;
                    }
                    alphaValue = defaultAlpha;
                }
                else {
                    alphaIndex = column - alphaBounds.Left + (row - alphaBounds.Top) * alphaBounds.Width;
                    alphaValue = alpha[alphaIndex];
                }
                // Reads come from target, not result, so each output depends only on its input
                // pixel and its alpha value.
                result[index] = function.Invoke(target[index], alphaValue);
            }
        }
        return result;
    }
    /// <summary>
    /// Palette3.Replace selects ReplaceAlpha; every other kind selects ScaleAlpha.
    /// </summary>
    private static PixelBlender2.BlendFunction GetMaskFunction(Palette3 kind) {
        PixelBlender2.BlendFunction function;
        if (kind == Palette3.Replace) {
            function = new PixelBlender2.BlendFunction(ReplaceAlpha);
        }
        else {
            function = new PixelBlender2.BlendFunction(ScaleAlpha);
        }
        return function;
    }
    /// <summary>
    /// Takes an ARGB pixel and an alpha byte and returns the new pixel. ScaleAlpha and ReplaceAlpha
    /// are the two methods this class passes as it.
    /// </summary>
    internal delegate int BlendFunction(int pixel, byte alpha);
}
