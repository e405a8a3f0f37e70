/*
 * Paints one of its RawPixelSource overlays onto a target region, or an X of alternating white and
 * black pixels when none fits. Each entry point scans the sources in order and takes the first
 * whose width and height are both no larger than the image. That source is alpha-blended when
 * HasAlpha is true and copied otherwise, clipped to the intersection of the target rectangle and
 * the source bounds. If no source fits, two line walks run corner to corner. Variants cover a
 * Bitmap, 32-bit pixel lists, 64-bit pixel arrays and packed raw bytes. Each first hands the
 * region to an optional RegionCache.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using Bitmap = System.Drawing.Bitmap;

internal sealed partial class OverlayPainter : hgj
{
    /// <summary>
    /// Candidates in priority order; the first one small enough for the target is used.
    /// </summary>
    private readonly RawPixelSource[] sources;

    private readonly HeaderSettings headerSource = new HeaderSettings();

    private readonly ExportSettings3 exportSource = new ExportSettings3();

    public OverlayPainter()
    {
        // The export source is listed before the header source, so when both fit, the export
        // source wins.
        sources = new RawPixelSource[2] { exportSource, headerSource };
    }

    public OverlayPainter(RawPixelSource source)
    {
        // Uses only the given source; if it is larger than the target in either dimension, the X
        // is drawn instead.
        sources = new RawPixelSource[1] { source };
    }

    public RawPixelSource[] GetSources()
    {
        return sources;
    }

    /// <summary>
    /// Returns the rectangle GetSourceBounds picks, dropping which source was chosen.
    /// </summary>
    public override Rectangle __nef47beb3e3338f4bdd518dd4(Rectangle bounds)
    {
        RawPixelSource source;
        return GetSourceBounds(bounds, out source);
    }

    /// <summary>
    /// Returns the first fitting source's own bounds, not the input, and sets source to it. With no
    /// fit, source is null and bounds come back unchanged. Example: for a 100×50 target and sources
    /// of 120×40 then 64×32, the first fails on width, so the second's bounds are returned.
    /// </summary>
    public Rectangle GetSourceBounds(Rectangle bounds, out RawPixelSource source)
    {
        Rectangle result = bounds;
        source = null;
        foreach (RawPixelSource item in GetSources())
        {
            if (bounds.Width >= item.GetWidth() && bounds.Height >= item.GetHeight())
            {
                source = item;
                result = item.GetBounds();
                break;
            }
        }
        return result;
    }

    public override void __n5d0f60236f43d889a4f73892(Bitmap bitmap, IColorPalette palette, RegionCache cache)
    {
        Rectangle imageBounds = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
        RawPixelSource source;
        // The whole bitmap is the image; rectangle is either the chosen source's bounds or, with
        // no source, the full bitmap.
        Rectangle rectangle = GetSourceBounds(imageBounds, out source);
        // array holds only rectangle's pixels in row-major order, so only that area is read,
        // changed and written back.
        int[] array = new int[rectangle.Width * rectangle.Height];
        BitmapHelper.ReadPixels(bitmap, array, rectangle);
        // The cache receives the region as read, before any overlay or X is painted on it.
        cache?.WriteRegion(imageBounds, array, rectangle);
        if (source != null)
        {
            if (source.HasAlpha())
            {
                BlendOverlay(rectangle, array, source.GetBounds(), source.GetDefaultAlpha(), source.GetPixelData(), palette, cache);
            }
            else
            {
                CopyOverlay(rectangle, array, source.GetBounds(), source.GetDefaultAlpha(), source.GetPixelData(), palette, cache);
            }
        }
        else
        {
            // With no source, rectangle is the full bitmap, so the X runs corner to corner across
            // it.
            DrawDiagonal(0, 0, bitmap.Width - 1, bitmap.Height - 1, rectangle, palette, array);
            DrawDiagonal(bitmap.Width - 1, 0, 0, bitmap.Height - 1, rectangle, palette, array);
        }
        BitmapHelper.WritePixels(bitmap, array, rectangle, palette);
    }

    public override void __n5d0f60236f43d889a4f73892(IList<int> pixels, Rectangle rectangle, IObjectWithBounds image, IColorPalette palette, RegionCache cache)
    {
        // Here the caller supplies the pixel buffer and its rectangle; only image's size decides
        // which source is used.
        if (image == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312906938));
        }
        bool flag = false;
        foreach (RawPixelSource item in GetSources())
        {
            if (image.Width >= item.GetWidth() && image.Height >= item.GetHeight())
            {
                // The cache gets the buffer before the overlay changes it.
                cache?.WriteRegion(image.Bounds, pixels, rectangle);
                if (item.HasAlpha())
                {
                    BlendOverlay(rectangle, pixels, item.GetBounds(), item.GetDefaultAlpha(), item.GetPixelData(), palette, cache);
                }
                else
                {
                    CopyOverlay(rectangle, pixels, item.GetBounds(), item.GetDefaultAlpha(), item.GetPixelData(), palette, cache);
                }
                flag = true;
                break;
            }
        }
        if (!flag)
        {
            cache?.WriteRegion(image.Bounds, pixels, rectangle);
            // The diagonals span the whole image, but only points inside rectangle are written, so
            // pixels must hold exactly rectangle's area row by row.
            DrawDiagonal(0, 0, image.Width - 1, image.Height - 1, rectangle, palette, pixels);
            DrawDiagonal(image.Width - 1, 0, 0, image.Height - 1, rectangle, palette, pixels);
        }
    }

    /// <summary>
    /// Same selection as the 32-bit variant, but pixels are 64-bit values, so the 64-bit copy,
    /// blend and diagonal helpers are used.
    /// </summary>
    public override void __n1a89d1b07b1c5f78df225eae(long[] pixels, Rectangle rectangle, IObjectWithBounds image, IColorPalette palette, RegionCache cache)
    {
        if (image == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312906929));
        }
        bool flag = false;
        foreach (RawPixelSource item in GetSources())
        {
            if (image.Width >= item.GetWidth() && image.Height >= item.GetHeight())
            {
                cache?.WriteRegion(image.Bounds, pixels, rectangle);
                if (item.HasAlpha())
                {
                    BlendOverlay64(rectangle, pixels, item.GetBounds(), item.GetDefaultAlpha(), item.GetPixelData(), palette, cache);
                }
                else
                {
                    CopyOverlay64(rectangle, pixels, item.GetBounds(), item.GetDefaultAlpha(), item.GetPixelData(), palette, cache);
                }
                flag = true;
                break;
            }
        }
        if (!flag)
        {
            cache?.WriteRegion(image.Bounds, pixels, rectangle);
            DrawDiagonal64(0, 0, image.Width - 1, image.Height - 1, rectangle, palette, pixels);
            DrawDiagonal64(image.Width - 1, 0, 0, image.Height - 1, rectangle, palette, pixels);
        }
    }

    /// <summary>
    /// Same selection over packed raw bytes described by settings; options and flags go only to the
    /// copy and diagonal calls, since the blend call here takes neither.
    /// </summary>
    public override void __n5d0f60236f43d889a4f73892(byte[] data, RawDataSettings settings, Rectangle rectangle, IObjectWithBounds image, RegionCache cache, object options, ConversionFlags flags)
    {
        if (image == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312906820));
        }
        bool flag = false;
        foreach (RawPixelSource item in GetSources())
        {
            if (image.Width >= item.GetWidth() && image.Height >= item.GetHeight())
            {
                cache?.WriteRegion(image.Bounds, data, rectangle, settings);
                if (item.HasAlpha())
                {
                    BlendOverlay(rectangle, data, settings, item.GetBounds(), item.GetDefaultAlpha(), item.GetPixelData(), cache);
                }
                else
                {
                    CopyOverlay(rectangle, data, settings, item.GetBounds(), item.GetDefaultAlpha(), item.GetPixelData(), cache, options, flags);
                }
                flag = true;
                break;
            }
        }
        if (!flag)
        {
            cache?.WriteRegion(image.Bounds, data, rectangle, settings);
            DrawDiagonal(0, 0, image.Width - 1, image.Height - 1, rectangle, data, settings, options, flags);
            DrawDiagonal(image.Width - 1, 0, 0, image.Height - 1, rectangle, data, settings, options, flags);
        }
    }

    /// <summary>
    /// Walks a Bresenham line from (x0,y0) to (x1,y1) inclusive and colors only the points inside
    /// area. A point's color comes from its Euclidean distance to the end point, divided by unit
    /// and rounded: even steps take the first color and odd steps the second.
    /// </summary>
    private static void DrawDiagonal(int x0, int y0, int x1, int y1, Rectangle area, IColorPalette palette, IList<int> pixels)
    {
        int deltaX = Math.Abs(x1 - x0);
        int deltaY = Math.Abs(y1 - y0);
        int stepX = ((x0 < x1) ? 1 : (-1));
        int stepY = ((y0 < y1) ? 1 : (-1));
        long error = deltaX - deltaY;
        int spanX = Math.Abs(x0 - x1) + 1;
        int spanY = Math.Abs(y0 - y1) + 1;
        int maxSpan = Math.Max(spanX, spanY);
        // unit is the line's length over its point count along the major axis, so distance / unit
        // counts points from the end. Example: for (0,0) to (9,9), spanX = spanY = 10 and unit =
        // √200 / 10 ≈ 1.414. Point (3,3) lies √72 ≈ 8.49 from the end, giving 6.0; it rounds to 6,
        // so the point takes the first color.
        double unit = Math.Sqrt(spanX * spanX + spanY * spanY) / (double)maxSpan;
        int firstColor = ColorConversion4.GetWhiteArgb();
        int secondColor = ColorConversion4.GetBlackArgb();
        // With a palette, both colors are replaced by their nearest palette entries, so the X uses
        // only colors the palette holds.
        if (palette != null)
        {
            int nearestColorIndex = palette.GetNearestColorIndex(firstColor);
            firstColor = palette.GetArgb32Color(nearestColorIndex);
            int nearestColorIndex2 = palette.GetNearestColorIndex(secondColor);
            secondColor = palette.GetArgb32Color(nearestColorIndex2);
        }
        while (true)
        {
            if (area.Contains(x0, y0))
            {
                int distanceX = Math.Abs(x0 - x1);
                int distanceY = Math.Abs(y0 - y1);
                int step = (int)(Math.Sqrt(distanceX * distanceX + distanceY * distanceY) / unit + 0.5);
                // Maps image coordinates into area's row-major buffer. Example: (5,3) in an area
                // at (2,1) of width 10 gives 3 + 2 × 10 = 23.
                int index = x0 - area.Left + (y0 - area.Top) * area.Width;
                pixels[index] = ((step % 2 == 0) ? firstColor : secondColor);
            }
            // Checked after plotting, so the end point itself is drawn; when both ends are equal
            // the loop draws one point.
            if (x0 == x1 && y0 == y1)
            {
                break;
            }
            // Both tests use the error from before this step, so one step can move x and y
            // together; error starts at deltaX − deltaY.
            long doubledError = error * 2;
            if (error * 2 > -deltaY)
            {
                error -= deltaY;
                x0 += stepX;
            }
            if (doubledError < deltaX)
            {
                error += deltaX;
                y0 += stepY;
            }
        }
    }

    /// <summary>
    /// Same line walk and coloring as the 32-bit version, storing 64-bit values.
    /// </summary>
    private static void DrawDiagonal64(int x0, int y0, int x1, int y1, Rectangle area, IColorPalette palette, long[] pixels)
    {
        int deltaX = Math.Abs(x1 - x0);
        int deltaY = Math.Abs(y1 - y0);
        int stepX = ((x0 < x1) ? 1 : (-1));
        int stepY = ((y0 < y1) ? 1 : (-1));
        long error = deltaX - deltaY;
        int spanX = Math.Abs(x0 - x1) + 1;
        int spanY = Math.Abs(y0 - y1) + 1;
        int maxSpan = Math.Max(spanX, spanY);
        double unit = Math.Sqrt(spanX * spanX + spanY * spanY) / (double)maxSpan;
        int firstColor = ColorConversion4.GetWhiteArgb();
        int secondColor = ColorConversion4.GetBlackArgb();
        if (palette != null)
        {
            int nearestColorIndex = palette.GetNearestColorIndex(firstColor);
            firstColor = palette.GetArgb32Color(nearestColorIndex);
            int nearestColorIndex2 = palette.GetNearestColorIndex(secondColor);
            secondColor = palette.GetArgb32Color(nearestColorIndex2);
        }
        // The two colors are widened to 64-bit values once, before the loop, rather than per
        // point.
        long firstValue = ColorConversion4.ToArgb64(firstColor);
        long secondValue = ColorConversion4.ToArgb64(secondColor);
        while (true)
        {
            if (area.Contains(x0, y0))
            {
                int distanceX = Math.Abs(x0 - x1);
                int distanceY = Math.Abs(y0 - y1);
                int step = (int)(Math.Sqrt(distanceX * distanceX + distanceY * distanceY) / unit + 0.5);
                int index = x0 - area.Left + (y0 - area.Top) * area.Width;
                pixels[index] = ((step % 2 == 0) ? firstValue : secondValue);
            }
            if (x0 == x1 && y0 == y1)
            {
                break;
            }
            long doubledError = error * 2;
            if (error * 2 > -deltaY)
            {
                error -= deltaY;
                x0 += stepX;
            }
            if (doubledError < deltaX)
            {
                error += deltaX;
                y0 += stepY;
            }
        }
    }

    /// <summary>
    /// Same line walk, writing straight into packed rows of data. Bit-packed formats take two
    /// values from GetPaletteRange; CMYK formats take per-channel byte arrays from BuildColorBytes.
    /// </summary>
    private static void DrawDiagonal(int x0, int y0, int x1, int y1, Rectangle area, byte[] data, RawDataSettings settings, object options, ConversionFlags flags)
    {
        int deltaX = Math.Abs(x1 - x0);
        int deltaY = Math.Abs(y1 - y0);
        int stepX = ((x0 < x1) ? 1 : (-1));
        int stepY = ((y0 < y1) ? 1 : (-1));
        long error = deltaX - deltaY;
        int[] packedColors = null;
        byte[][] channelColors = null;
        int bitsPerPixel = settings.PixelDataFormat.BitsPerPixel;
        // CMYK and CMYKA pixels are written one byte per channel rather than bit-packed.
        if (settings.PixelDataFormat == PixelDataFormat.Cmyk || settings.PixelDataFormat == PixelDataFormat.Cmyka)
        {
            channelColors = RawDataConverter2.BuildColorBytes(ColorConversion4.GetWhiteArgb(), ColorConversion4.GetBlackArgb(), byte.MaxValue, settings, options, flags);
        }
        else
        {
            packedColors = RawDataConverter2.GetPaletteRange(byte.MaxValue, settings, options, flags);
            // Shifting left by 32 − bitsPerPixel moves each value's bits to the top of the int,
            // where the write loop takes them from. Example: at 4 bits per pixel, 0xF becomes
            // 0xF0000000.
            int shift = 32 - bitsPerPixel;
            packedColors[0] <<= shift;
            packedColors[1] <<= shift;
        }
        int lineSize = settings.LineSize;
        int top = area.Top;
        // data rows start at area's left edge, so this byte offset is subtracted while x0 stays in
        // image coordinates.
        int leftOffset = area.Left * bitsPerPixel / 8;
        int spanX = Math.Abs(x0 - x1) + 1;
        int spanY = Math.Abs(y0 - y1) + 1;
        int maxSpan = Math.Max(spanX, spanY);
        double unit = Math.Sqrt(spanX * spanX + spanY * spanY) / (double)maxSpan;
        while (true)
        {
            if (area.Contains(x0, y0))
            {
                int distanceX = Math.Abs(x0 - x1);
                int distanceY = Math.Abs(y0 - y1);
                int step = (int)(Math.Sqrt(distanceX * distanceX + distanceY * distanceY) / unit + 0.5);
                // Index 0 holds the color for even steps and index 1 the color for odd steps.
                int colorIndex = 1;
                if (step % 2 == 0)
                {
                    colorIndex = 0;
                }
                int bitOffset = x0 * bitsPerPixel;
                // Example at 4 bits per pixel with area.Left = 0: x0 = 3 gives bitOffset 12, so
                // byte 1 of the row with bitInByte 4, and all 4 bits fit in that byte.
                int byteIndex = (y0 - top) * lineSize + bitOffset / 8 - leftOffset;
                int bitsLeft = bitsPerPixel;
                int bitInByte = bitOffset % 8;
                int bitsToWrite = Math.Min(8 - bitInByte, bitsLeft);
                int freeBits = 8 - bitInByte;
                if (packedColors != null)
                {
                    int value = packedColors[colorIndex];
                    // Each pass fills the free bits of one byte. It takes value's top freeBits
                    // bits and masks them to the bitsToWrite bits starting at bitInByte from the
                    // high end. It clears those bits in data and ORs the new ones in, then shifts
                    // value up and moves to the next byte. Example: 4 bits at bitInByte 4 gives
                    // mask 0x0F, so the low nibble is replaced and the high nibble is kept.
                    while (bitsToWrite > 0)
                    {
                        int bitShift = 32 - freeBits;
                        byte bits = (byte)(value >> bitShift);
                        int mask = (1 << freeBits) - 1;
                        int lowMask = ~((1 << freeBits - bitsToWrite) - 1);
                        mask &= lowMask;
                        bits = (byte)(bits & mask);
                        mask = ~mask;
                        byte current = data[byteIndex];
                        current = (byte)(current & mask);
                        current |= bits;
                        data[byteIndex] = current;
                        value <<= bitsToWrite;
                        freeBits = 8;
                        bitsLeft -= bitsToWrite;
                        bitsToWrite = Math.Min(8, bitsLeft);
                        byteIndex++;
                    }
                }
                else
                {
                    // Writes ChannelsCount consecutive bytes of the chosen color, starting at the
                    // pixel's first byte.
                    int channelsCount = settings.PixelDataFormat.ChannelsCount;
                    byte[] color = channelColors[colorIndex];
                    int channel = 0;
                    while (channel < channelsCount)
                    {
                        data[byteIndex] = color[channel];
                        channel++;
                        byteIndex++;
                    }
                }
            }
            if (x0 == x1 && y0 == y1)
            {
                break;
            }
            long doubledError = error * 2;
            if (error * 2 > -deltaY)
            {
                error -= deltaY;
                x0 += stepX;
            }
            if (doubledError < deltaX)
            {
                error += deltaX;
                y0 += stepY;
            }
        }
    }

    /// <summary>
    /// Composites the overlay over the existing pixels within the intersection of area and the
    /// source bounds. It uses source-over blending, with the single constant alpha weighting every
    /// source pixel rather than any alpha byte read from the source.
    /// </summary>
    private static void BlendOverlay(Rectangle area, IList<int> pixels, Rectangle sourceBounds, byte alpha, byte[] sourceData, IColorPalette palette, RegionCache cache)
    {
        Rectangle intersection = Rectangle.Intersect(area, sourceBounds);
        // An empty intersection, or one starting at negative coordinates, leaves the pixels
        // untouched.
        if (intersection.X < 0 || intersection.Y < 0 || intersection.Width <= 0 || intersection.Height <= 0)
        {
            return;
        }

        CachedColorPalette cachedPalette = null;
        int fillColor = 0;
        // An empty palette is treated the same as no palette.
        if (palette != null && palette.EntriesCount != 0)
        {
            cachedPalette = new CachedColorPalette(palette, 262144, false);
            // fillColor starts as 0, transparent black in ARGB, and with a palette becomes its
            // nearest entry; it is written where both alphas are zero.
            int fillIndex = cachedPalette.GetNearestColorIndex(fillColor);
            fillColor = palette.GetArgb32Color(fillIndex);
        }

        // The reader gets no palette, so source colors are matched to the palette only after
        // blending.
        BitPackedPixelReader reader = new BitPackedPixelReader(alpha, sourceData, sourceBounds, null);
        Rectangle offsetArea = intersection;
        offsetArea.Offset(-area.X, -area.Y);
        // rowStart is the buffer index of the intersection's top-left corner relative to area, and
        // it advances one area row per outer iteration.
        int rowStart = offsetArea.X + offsetArea.Y * area.Width;
        // The returned array holds the whole intersection packed row by row, intersection.Width
        // values per row, so sourceIndex restarts at i × Width.
        int[] sourcePixels = reader.GetPixelRow(intersection);
        for (int i = 0; i < intersection.Height; i++)
        {
            int sourceIndex = i * intersection.Width;
            int targetIndex = rowStart;
            for (int j = 0; j < intersection.Width; j++)
            {
                int pixel = pixels[targetIndex];
                int pixelAlpha = (pixel >> 24) & 0xFF;
                int red = (pixel >> 16) & 0xFF;
                int green = (pixel >> 8) & 0xFF;
                int blue = pixel & 0xFF;
                double sourceAlpha = alpha / 255.0;
                double targetAlpha = pixelAlpha / 255.0;
                double inverseAlpha = 1.0 - sourceAlpha;
                // Source-over: resultAlpha = a_s + a_t(1 − a_s), and each channel = (c_s·a_s +
                // c_t·a_t(1 − a_s)) / resultAlpha. Example: alpha 128 (≈0.502) over an opaque
                // pixel gives resultAlpha 1.0, and source red 255 over target red 0 gives 128.
                double resultAlpha = sourceAlpha + targetAlpha * inverseAlpha;
                // When both alphas are zero, resultAlpha is zero, so this guard avoids dividing by
                // it and writes fillColor instead.
                if (alpha != 0 || pixelAlpha != 0)
                {
                    byte newRed = (byte)((((sourcePixels[sourceIndex] >> 16) & 0xFF) * sourceAlpha + red * targetAlpha * inverseAlpha) / resultAlpha);
                    byte newGreen = (byte)((((sourcePixels[sourceIndex] >> 8) & 0xFF) * sourceAlpha + green * targetAlpha * inverseAlpha) / resultAlpha);
                    byte newBlue = (byte)(((sourcePixels[sourceIndex] & 0xFF) * sourceAlpha + blue * targetAlpha * inverseAlpha) / resultAlpha);
                    // The alpha is truncated, not rounded: resultAlpha 0.999 gives 254.
                    int blended = (byte)(resultAlpha * 255.0) << 24 | newRed << 16 | newGreen << 8 | newBlue;
                    if (cachedPalette != null)
                    {
                        int nearestColorIndex = cachedPalette.GetNearestColorIndex(blended);
                        pixels[targetIndex] = palette.GetArgb32Color(nearestColorIndex);
                    }
                    else
                    {
                        pixels[targetIndex] = blended;
                    }
                }
                else if (cachedPalette != null)
                {
                    int nearestColorIndex2 = cachedPalette.GetNearestColorIndex(fillColor);
                    pixels[targetIndex] = palette.GetArgb32Color(nearestColorIndex2);
                }
                else
                {
                    pixels[targetIndex] = fillColor;
                }
                targetIndex++;
                sourceIndex++;
            }
            rowStart += area.Width;
        }
    }

    /// <summary>
    /// Copies overlay pixels into the intersection row by row without blending.
    /// </summary>
    private static void CopyOverlay(Rectangle area, IList<int> pixels, Rectangle sourceBounds, byte alpha, byte[] sourceData, IColorPalette palette, RegionCache cache)
    {
        Rectangle intersection = Rectangle.Intersect(area, sourceBounds);
        if (intersection.X < 0 || intersection.Y < 0 || intersection.Width <= 0 || intersection.Height <= 0)
        {
            return;
        }
        // Unlike in BlendOverlay, the palette is passed to the reader here.
        BitPackedPixelReader reader = new BitPackedPixelReader(alpha, sourceData, sourceBounds, palette);
        int sourceIndex = 0;
        Rectangle offsetArea = intersection;
        offsetArea.Offset(-area.X, -area.Y);
        // targetIndex steps by area.Width per row, while sourceIndex steps by intersection.Width
        // because the source rows are packed.
        int targetIndex = offsetArea.X + offsetArea.Y * area.Width;
        int[] sourcePixels = reader.GetPixelRow(intersection);
        for (int row = 0; row < intersection.Height; row++)
        {
            ArrayUtils.CopyElements(sourcePixels, sourceIndex, pixels, targetIndex, intersection.Width);
            sourceIndex += intersection.Width;
            targetIndex += area.Width;
        }
    }

    private static void CopyOverlay64(Rectangle area, long[] pixels, Rectangle sourceBounds, byte alpha, byte[] sourceData, IColorPalette palette, RegionCache cache)
    {
        Rectangle intersection = Rectangle.Intersect(area, sourceBounds);
        if (intersection.X < 0 || intersection.Y < 0 || intersection.Width <= 0 || intersection.Height <= 0)
        {
            return;
        }
        BitPackedPixelReader reader = new BitPackedPixelReader(alpha, sourceData, sourceBounds, palette);
        int sourceIndex = 0;
        Rectangle offsetArea = intersection;
        offsetArea.Offset(-area.X, -area.Y);
        int targetIndex = offsetArea.X + offsetArea.Y * area.Width;
        // The 32-bit row data is widened to 64-bit values once, before copying.
        long[] sourcePixels = ColorConversion4.ToArgb64Array(reader.GetPixelRow(intersection));
        for (int row = 0; row < intersection.Height; row++)
        {
            Array.Copy(sourcePixels, sourceIndex, pixels, targetIndex, intersection.Width);
            sourceIndex += intersection.Width;
            targetIndex += area.Width;
        }
    }

    private static void CopyOverlay(Rectangle area, byte[] data, RawDataSettings settings, Rectangle sourceBounds, byte alpha, byte[] sourceData, RegionCache cache, object options, ConversionFlags flags)
    {
        Rectangle intersection = Rectangle.Intersect(area, sourceBounds);
        // Applies the same intersection test in positive form, then leaves the row writing to
        // RawDataConverter2 with area as the target frame.
        if (intersection.X >= 0 && intersection.Y >= 0 && intersection.Width > 0 && intersection.Height > 0)
        {
            new RawDataConverter2(alpha, sourceData, sourceBounds, settings, options, flags).WritePixelRows(intersection, data, area);
        }
    }
}
