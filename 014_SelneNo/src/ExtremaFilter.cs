/*
 * Applies a separable minimum or maximum filter to each ARGB channel of a bitmap on its own. Each
 * output channel is the extreme of that channel over a window of (2 * radiusX + 1) by (2 * radiusY
 * + 1) pixels, clipped at the image edges. ApplyExtremaFilter first runs a horizontal pass from
 * source into target. It then runs a vertical pass that reads and overwrites target in place, so
 * that pass filters the horizontal result. Each pass keeps the window's values in per-channel
 * buffers plus the buffer index of the current extreme, and rescans only when that index leaves
 * the window. Rows and columns too small for a full window go to FilterRowsNarrow and
 * FilterColumnsShort.
 */
using System;
using System.Drawing;
using Newtonsoft.Json;

/// <summary>
/// With opt-in serialization only the five fields marked JsonProperty are written and read by
/// Json.NET, so the radii, mode and window sizes round-trip together.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class ExtremaFilter
{
    /// <summary>
    /// Horizontal half-width: output column c takes columns c - radiusX through c + radiusX,
    /// clipped to the row.
    /// </summary>
    [JsonProperty]
    private int radiusX;
    /// <summary>
    /// Vertical half-width, used like radiusX but over rows.
    /// </summary>
    [JsonProperty]
    private int radiusY;
    /// <summary>
    /// True selects the maximum in every channel and false the minimum; IsBetter reads it on every
    /// comparison.
    /// </summary>
    [JsonProperty]
    private bool useMaximum;
    /// <summary>
    /// Ring length for the horizontal pass, set by Configure to 2 * radiusX + 1, so radiusX 2 gives
    /// 5.
    /// </summary>
    [JsonProperty]
    private int windowWidth;
    /// <summary>
    /// Ring length for the vertical pass, 2 * radiusY + 1 as set by Configure.
    /// </summary>
    [JsonProperty]
    private int windowHeight;

    /// <summary>
    /// Finishes a linear rescan for the narrow-row and short-column paths. The caller has already
    /// seeded best and bestIndex with values[start + 1], so the loop only visits start + 2 up to
    /// end - 1, and the searched range is [start + 1, end). value is scratch and ends holding the
    /// last element read. Because IsBetter accepts ties, bestIndex lands on the highest index that
    /// holds the extreme.
    /// </summary>
    private void RescanFrom(int start, int end, ref int value, int[] values, ref int best, ref int bestIndex)
    {
        for (int index = start + 2; index < end; index++)
        {
            value = values[index];
            if (IsBetter(value, best, useMaximum))
            {
                best = value;
                bestIndex = index;
            }
        }
    }

    /// <summary>
    /// Folds count - 1 slots of a circular buffer of size length into best and bestIndex, starting
    /// at index and wrapping with the modulo. The caller seeds best with the newest slot and passes
    /// count as the number of values still in the window. The seed plus the scanned slots therefore
    /// cover the whole shrinking window. index is advanced through the ref, and value is scratch.
    /// </summary>
    private void RescanRing(int count, ref int value, ref int[] values, ref int index, ref int best, ref int bestIndex, int length)
    {
        // The loop starts at 1 because the seeded value already accounts for one of the count
        // entries.
        for (int step = 1; step < count; step++)
        {
            value = values[index];
            if (IsBetter(value, best, useMaximum))
            {
                best = value;
                bestIndex = index;
            }

            // Wrapping keeps the scan inside the ring, so a run that starts near the last slot
            // continues at slot 0.
            index = (index + 1) % length;
        }
    }

    /// <summary>
    /// Decides whether candidate replaces the current extreme. In maximum mode it returns true for
    /// candidate &gt;= current, and in minimum mode for candidate &lt;= current. Worked cases:
    /// maximum (6,5) true, (5,5) true, (4,5) false; minimum (4,5) true, (5,5) true, (6,5) false.
    /// Accepting ties moves the tracked index to the later position, so an equal value further
    /// along keeps the extreme in the window longer and delays a rescan.
    /// </summary>
    private static bool IsBetter(int candidate, int current, bool maximum)
    {
        if (candidate > current)
        {
            return maximum;
        }

        // Reached only when candidate <= current: equality is accepted in both modes, and a
        // strictly smaller candidate only in minimum mode.
        return candidate >= current || !maximum;
    }

    /// <summary>
    /// Horizontal pass for rows no wider than 2 * radiusX, where the ring in ApplyExtremaFilter
    /// cannot hold a full window. It buffers the whole row indexed by column instead, reads source,
    /// and for the middle columns copies the pixel it has just written to target.
    /// </summary>
    private void FilterRowsNarrow(Bitmap source, Bitmap target)
    {
        int width = source.Width;
        int height = source.Height;
        int alpha;
        int red;
        int green;
        int blue;
        int nextAlpha = 0;
        int nextRed = 0;
        int nextGreen = 0;
        int nextBlue = 0;

        // With width <= radiusX, every window covers the whole row: column c spans c - radiusX <=
        // 0 to c + radiusX >= width - 1. One row extreme is computed and written to every column;
        // width 3 with radiusX 4 is such a case.
        if (width <= radiusX)
        {
            for (int row = 0; row < height; row++)
            {
                int readIndex = row * source.Width;
                int writeIndex = row * target.Width;
                // Channels keep their packed positions: red is masked, not shifted, so it moves in
                // steps of 0x10000, which leaves the comparison order unchanged, and the write
                // shifts it back. The >>> is a logical shift, so alpha stays in 0..255 even when
                // the packed int is negative. A packed 0x80FF4020 gives alpha 0x80, red 0xFF0000,
                // green 0x4000 and blue 0x20.
                int first = ColorPacker.bdnm(ColorPacker.bdnk(source, readIndex++));
                alpha = first >>> 24;
                red = first & 0xFF0000;
                green = first & 0xFF00;
                blue = first & 0xFF;
                for (int column = 1; column < width; column++)
                {
                    int argb = ColorPacker.bdnm(ColorPacker.bdnk(source, readIndex++));
                    nextAlpha = argb >>> 24;
                    nextRed = argb & 0xFF0000;
                    nextGreen = argb & 0xFF00;
                    nextBlue = argb & 0xFF;
                    if (IsBetter(nextAlpha, alpha, useMaximum))
                    {
                        alpha = nextAlpha;
                    }

                    if (IsBetter(nextRed, red, useMaximum))
                    {
                        red = nextRed;
                    }

                    if (IsBetter(nextGreen, green, useMaximum))
                    {
                        green = nextGreen;
                    }

                    if (IsBetter(nextBlue, blue, useMaximum))
                    {
                        blue = nextBlue;
                    }
                }

                // Every column of the row receives the same extreme, and target is addressed with
                // its own width as the row stride.
                for (int column = 0; column < width; column++)
                {
                    ColorPacker.bdnl(ref target, writeIndex++, Color.FromArgb((byte)alpha, (byte)(red >> 16), (byte)(green >> 8), (byte)blue));
                }
            }

            return;
        }

        // Buffers span a whole row and are indexed by column, so no wrap is needed. They are
        // reused across rows, and every entry a row reads is written earlier in that same row.
        int[] alphas = new int[width];
        int[] reds = new int[width];
        int[] greens = new int[width];
        int[] blues = new int[width];
        for (int row = 0; row < height; row++)
        {
            int readIndex = row * source.Width;
            int writeIndex = row * target.Width;
            // start is the column that leaves the window next, and each channel's index holds the
            // column of its current extreme.
            int start = 0;
            int alphaIndex = 0;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int first = ColorPacker.bdnm(ColorPacker.bdnk(source, readIndex++));
            alpha = first >>> 24;
            red = first & 0xFF0000;
            green = first & 0xFF00;
            blue = first & 0xFF;
            alphas[0] = alpha;
            reds[0] = red;
            greens[0] = green;
            blues[0] = blue;
            // Loads columns 1..radiusX, which exist because width > radiusX on this path,
            // completing the window of output column 0.
            for (int offset = 1; offset <= radiusX; offset++)
            {
                int argb = ColorPacker.bdnm(ColorPacker.bdnk(source, readIndex++));
                nextAlpha = argb >>> 24;
                nextRed = argb & 0xFF0000;
                nextGreen = argb & 0xFF00;
                nextBlue = argb & 0xFF;
                alphas[offset] = nextAlpha;
                reds[offset] = nextRed;
                greens[offset] = nextGreen;
                blues[offset] = nextBlue;
                if (IsBetter(nextAlpha, alpha, useMaximum))
                {
                    alpha = nextAlpha;
                    alphaIndex = offset;
                }

                if (IsBetter(nextRed, red, useMaximum))
                {
                    red = nextRed;
                    redIndex = offset;
                }

                if (IsBetter(nextGreen, green, useMaximum))
                {
                    green = nextGreen;
                    greenIndex = offset;
                }

                if (IsBetter(nextBlue, blue, useMaximum))
                {
                    blue = nextBlue;
                    blueIndex = offset;
                }
            }

            // Output column 0 uses columns 0..radiusX.
            ColorPacker.bdnl(ref target, writeIndex++, Color.FromArgb((byte)alpha, (byte)(red >> 16), (byte)(green >> 8), (byte)blue));
            // Output column offset adds column offset + radiusX to its window. Nothing leaves,
            // because offset - radiusX is still negative when offset <= width - radiusX - 1 <
            // radiusX. The stored extreme is reloaded from its column and compared with the
            // newcomer. With width 5 and radiusX 3 this runs once, giving column 1 the extreme of
            // columns 0..4.
            for (int offset = 1; offset <= width - radiusX - 1; offset++)
            {
                int argb = ColorPacker.bdnm(ColorPacker.bdnk(source, readIndex++));
                int slot = offset + radiusX;
                alpha = alphas[alphaIndex];
                nextAlpha = argb >>> 24;
                alphas[slot] = nextAlpha;
                if (IsBetter(nextAlpha, alpha, useMaximum))
                {
                    alpha = nextAlpha;
                    alphaIndex = slot;
                }

                red = reds[redIndex];
                nextRed = argb & 0xFF0000;
                reds[slot] = nextRed;
                if (IsBetter(nextRed, red, useMaximum))
                {
                    red = nextRed;
                    redIndex = slot;
                }

                green = greens[greenIndex];
                nextGreen = argb & 0xFF00;
                greens[slot] = nextGreen;
                if (IsBetter(nextGreen, green, useMaximum))
                {
                    green = nextGreen;
                    greenIndex = slot;
                }

                blue = blues[blueIndex];
                nextBlue = argb & 0xFF;
                blues[slot] = nextBlue;
                if (IsBetter(nextBlue, blue, useMaximum))
                {
                    blue = nextBlue;
                    blueIndex = slot;
                }

                ColorPacker.bdnl(ref target, writeIndex++, Color.FromArgb((byte)alpha, (byte)(red >> 16), (byte)(green >> 8), (byte)blue));
            }

            // Columns width - radiusX through radiusX have windows that reach both ends of the
            // row, so they repeat the full-row extreme written just to their left. With width 5
            // and radiusX 3, columns 2 and 3 copy column 1. Because width <= 2 * radiusX, the loop
            // runs at least once.
            for (int column = width - radiusX; column <= radiusX; column++)
            {
                ColorPacker.bdnl(ref target, writeIndex, ColorPacker.bdnk(target, writeIndex - 1));
                writeIndex++;
            }

            // The last columns only lose column start = column - radiusX - 1 on the left. If a
            // channel's extreme sat there, it is recomputed over [start + 1, width) by seeding
            // with start + 1 and letting RescanFrom cover the rest. Otherwise the stored column
            // still holds the extreme. With width 5 and radiusX 3, column 4 drops column 0 and
            // uses columns 1..4.
            for (int column = radiusX + 1; column < width; column++)
            {
                if (alphaIndex == start)
                {
                    alpha = alphas[start + 1];
                    alphaIndex = start + 1;
                    RescanFrom(start, width, ref nextAlpha, alphas, ref alpha, ref alphaIndex);
                }
                else
                {
                    alpha = alphas[alphaIndex];
                }

                if (redIndex == start)
                {
                    red = reds[start + 1];
                    redIndex = start + 1;
                    RescanFrom(start, width, ref nextRed, reds, ref red, ref redIndex);
                }
                else
                {
                    red = reds[redIndex];
                }

                if (greenIndex == start)
                {
                    green = greens[start + 1];
                    greenIndex = start + 1;
                    RescanFrom(start, width, ref nextGreen, greens, ref green, ref greenIndex);
                }
                else
                {
                    green = greens[greenIndex];
                }

                if (blueIndex == start)
                {
                    blue = blues[start + 1];
                    blueIndex = start + 1;
                    RescanFrom(start, width, ref nextBlue, blues, ref blue, ref blueIndex);
                }
                else
                {
                    blue = blues[blueIndex];
                }

                // start advances only after all four checks, so the next column drops the
                // following position.
                start++;
                ColorPacker.bdnl(ref target, writeIndex++, Color.FromArgb((byte)alpha, (byte)(red >> 16), (byte)(green >> 8), (byte)blue));
            }
        }
    }

    /// <summary>
    /// Vertical counterpart of FilterRowsNarrow for columns no taller than 2 * radiusY. It reads
    /// and writes target in place with target.Width as the row stride, so it filters the horizontal
    /// pass's output. Within each column, reads stay ahead of writes, and the buffers keep the
    /// values that later writes overwrite.
    /// </summary>
    private void FilterColumnsShort(Bitmap source, Bitmap target)
    {
        int width = source.Width;
        int height = source.Height;
        // origin is 0, so column c starts at linear index c and each row adds step.
        int origin = 0;
        int step = target.Width;
        int alpha;
        int red;
        int green;
        int blue;
        int nextAlpha = 0;
        int nextRed = 0;
        int nextGreen = 0;
        int nextBlue = 0;

        // Same whole-span shortcut as in the row version. With height <= radiusY every window
        // covers the full column, so the column is read completely before any of its pixels is
        // overwritten, and the extreme is then written to every row.
        if (height <= radiusY)
        {
            for (int column = 0; column < width; column++)
            {
                int writeIndex = origin + column;
                int readIndex = origin + column;
                int first = ColorPacker.bdnm(ColorPacker.bdnk(target, readIndex));
                readIndex += step;
                alpha = first >>> 24;
                red = first & 0xFF0000;
                green = first & 0xFF00;
                blue = first & 0xFF;
                for (int row = 1; row < height; row++)
                {
                    int argb = ColorPacker.bdnm(ColorPacker.bdnk(target, readIndex));
                    readIndex += step;
                    nextAlpha = argb >>> 24;
                    nextRed = argb & 0xFF0000;
                    nextGreen = argb & 0xFF00;
                    nextBlue = argb & 0xFF;
                    if (IsBetter(nextAlpha, alpha, useMaximum))
                    {
                        alpha = nextAlpha;
                    }

                    if (IsBetter(nextRed, red, useMaximum))
                    {
                        red = nextRed;
                    }

                    if (IsBetter(nextGreen, green, useMaximum))
                    {
                        green = nextGreen;
                    }

                    if (IsBetter(nextBlue, blue, useMaximum))
                    {
                        blue = nextBlue;
                    }
                }

                for (int row = 0; row < height; row++)
                {
                    ColorPacker.bdnl(ref target, writeIndex, Color.FromArgb((byte)alpha, (byte)(red >> 16), (byte)(green >> 8), (byte)blue));
                    writeIndex += target.Width;
                }
            }

            return;
        }

        // Buffers span the full column height and are indexed by row.
        int[] alphas = new int[height];
        int[] reds = new int[height];
        int[] greens = new int[height];
        int[] blues = new int[height];
        for (int column = 0; column < width; column++)
        {
            int writeIndex = origin + column;
            int readIndex = origin + column;
            int start = 0;
            int alphaIndex = 0;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int first = ColorPacker.bdnm(ColorPacker.bdnk(target, readIndex));
            readIndex += step;
            alpha = first >>> 24;
            red = first & 0xFF0000;
            green = first & 0xFF00;
            blue = first & 0xFF;
            alphas[0] = alpha;
            reds[0] = red;
            greens[0] = green;
            blues[0] = blue;
            // Reads rows 1..radiusY, which exist because height > radiusY here, to complete the
            // window of row 0.
            for (int offset = 1; offset <= radiusY; offset++)
            {
                int argb = ColorPacker.bdnm(ColorPacker.bdnk(target, readIndex));
                readIndex += step;
                nextAlpha = argb >>> 24;
                nextRed = argb & 0xFF0000;
                nextGreen = argb & 0xFF00;
                nextBlue = argb & 0xFF;
                alphas[offset] = nextAlpha;
                reds[offset] = nextRed;
                greens[offset] = nextGreen;
                blues[offset] = nextBlue;
                if (IsBetter(nextAlpha, alpha, useMaximum))
                {
                    alpha = nextAlpha;
                    alphaIndex = offset;
                }

                if (IsBetter(nextRed, red, useMaximum))
                {
                    red = nextRed;
                    redIndex = offset;
                }

                if (IsBetter(nextGreen, green, useMaximum))
                {
                    green = nextGreen;
                    greenIndex = offset;
                }

                if (IsBetter(nextBlue, blue, useMaximum))
                {
                    blue = nextBlue;
                    blueIndex = offset;
                }
            }

            // From here writeIndex trails readIndex by radiusY rows, so a pixel is buffered before
            // this pass overwrites it.
            ColorPacker.bdnl(ref target, writeIndex, Color.FromArgb((byte)alpha, (byte)(red >> 16), (byte)(green >> 8), (byte)blue));
            writeIndex += step;
            // Rows 1 through height - radiusY - 1 grow the window downward only, as in the row
            // version.
            for (int offset = 1; offset <= height - radiusY - 1; offset++)
            {
                int argb = ColorPacker.bdnm(ColorPacker.bdnk(target, readIndex));
                readIndex += step;
                int slot = offset + radiusY;
                alpha = alphas[alphaIndex];
                nextAlpha = argb >>> 24;
                alphas[slot] = nextAlpha;
                if (IsBetter(nextAlpha, alpha, useMaximum))
                {
                    alpha = nextAlpha;
                    alphaIndex = slot;
                }

                red = reds[redIndex];
                nextRed = argb & 0xFF0000;
                reds[slot] = nextRed;
                if (IsBetter(nextRed, red, useMaximum))
                {
                    red = nextRed;
                    redIndex = slot;
                }

                green = greens[greenIndex];
                nextGreen = argb & 0xFF00;
                greens[slot] = nextGreen;
                if (IsBetter(nextGreen, green, useMaximum))
                {
                    green = nextGreen;
                    greenIndex = slot;
                }

                blue = blues[blueIndex];
                nextBlue = argb & 0xFF;
                blues[slot] = nextBlue;
                if (IsBetter(nextBlue, blue, useMaximum))
                {
                    blue = nextBlue;
                    blueIndex = slot;
                }

                ColorPacker.bdnl(ref target, writeIndex, Color.FromArgb((byte)alpha, (byte)(red >> 16), (byte)(green >> 8), (byte)blue));
                writeIndex += step;
            }

            // Rows height - radiusY through radiusY copy the pixel one row above, which already
            // holds the full-column extreme.
            for (int row = height - radiusY; row <= radiusY; row++)
            {
                ColorPacker.bdnl(ref target, writeIndex, ColorPacker.bdnk(target, writeIndex - target.Width));
                writeIndex += step;
            }

            // The last rows drop row start from the top, with the same seed-and-rescan rule as the
            // row version, bounded by height.
            for (int row = radiusY + 1; row < height; row++)
            {
                if (alphaIndex == start)
                {
                    alpha = alphas[start + 1];
                    alphaIndex = start + 1;
                    RescanFrom(start, height, ref nextAlpha, alphas, ref alpha, ref alphaIndex);
                }
                else
                {
                    alpha = alphas[alphaIndex];
                }

                if (redIndex == start)
                {
                    red = reds[start + 1];
                    redIndex = start + 1;
                    RescanFrom(start, height, ref nextRed, reds, ref red, ref redIndex);
                }
                else
                {
                    red = reds[redIndex];
                }

                if (greenIndex == start)
                {
                    green = greens[start + 1];
                    greenIndex = start + 1;
                    RescanFrom(start, height, ref nextGreen, greens, ref green, ref greenIndex);
                }
                else
                {
                    green = greens[greenIndex];
                }

                if (blueIndex == start)
                {
                    blue = blues[start + 1];
                    blueIndex = start + 1;
                    RescanFrom(start, height, ref nextBlue, blues, ref blue, ref blueIndex);
                }
                else
                {
                    blue = blues[blueIndex];
                }

                start++;
                ColorPacker.bdnl(ref target, writeIndex, Color.FromArgb((byte)alpha, (byte)(red >> 16), (byte)(green >> 8), (byte)blue));
                writeIndex += target.Width;
            }
        }
    }

    /// <summary>
    /// Sets both radii, both window sizes and the mode together, and only when both radii are
    /// positive; otherwise the call changes nothing and the earlier settings stay. Configure(2, 1,
    /// true) gives a 5 by 3 window and a maximum filter.
    /// </summary>
    public void Configure(int horizontalRadius, int verticalRadius, bool maximum)
    {
        if (horizontalRadius > 0 && verticalRadius > 0)
        {
            radiusX = horizontalRadius;
            radiusY = verticalRadius;
            windowWidth = 2 * horizontalRadius + 1;
            windowHeight = 2 * verticalRadius + 1;
            useMaximum = maximum;
        }
    }

    /// <summary>
    /// Rectangle at (0, 0) with the bitmap's width and height.
    /// </summary>
    public Rectangle GetBitmapBounds(Bitmap bitmap)
    {
        return new Rectangle(0, 0, bitmap.Width, bitmap.Height);
    }

    /// <summary>
    /// Rectangle at (0, 0) with the image's width and height.
    /// </summary>
    public Rectangle GetImageBounds(Image image)
    {
        return new Rectangle(0, 0, image.Width, image.Height);
    }

    /// <summary>
    /// Runs the horizontal pass from source into target, then the vertical pass on target alone,
    /// and returns target. width and height come from source and are also used to index target,
    /// with target.Width as its row stride.
    /// </summary>
    public Bitmap ApplyExtremaFilter(Bitmap source, Bitmap target)
    {
        // With both origins at 0, pixel (x, y) of either bitmap is linear index y * stride + x.
        int sourceOrigin = 0;
        int targetOrigin = 0;
        int width = source.Width;
        int height = source.Height;
        int sourceStride = source.Width;
        int targetStride = target.Width;
        // Falls back to a one-pixel window when Configure never accepted radii, so the ring buffers
        // are not zero-length.
        if (windowWidth == 0)
        {
            windowWidth = 2 * radiusX + 1;
        }

        if (windowHeight == 0)
        {
            windowHeight = 2 * radiusY + 1;
        }

        int alpha;
        int red;
        int green;
        int blue;
        int nextAlpha = 0;
        int nextRed = 0;
        int nextGreen = 0;
        int nextBlue = 0;

        // Rows no wider than 2 * radiusX cannot hold a full window anywhere, so they go to
        // FilterRowsNarrow. On the other branch width >= 2 * radiusX + 1, so columns 0..2 *
        // radiusX exist to fill the ring.
        if (width <= 2 * radiusX)
        {
            FilterRowsNarrow(source, target);
        }
        else
        {
            // Per-channel rings of windowWidth slots, reused for every row. After the two fill
            // loops, slot s holds column s for s = 0..2 * radiusX.
            int[] alphas = new int[windowWidth];
            int[] reds = new int[windowWidth];
            int[] greens = new int[windowWidth];
            int[] blues = new int[windowWidth];
            for (int row = 0; row < height; row++)
            {
                int readIndex = sourceOrigin + row * sourceStride;
                int writeIndex = targetOrigin + row * targetStride;
                // cursor is the ring slot holding the oldest column, the one the next read
                // replaces; each channel's index is the slot of its current extreme.
                int cursor = 0;
                int alphaIndex = 0;
                int redIndex = 0;
                int greenIndex = 0;
                int blueIndex = 0;
                int first = ColorPacker.bdnm(ColorPacker.bdnk(source, readIndex++));
                alpha = first >>> 24;
                red = first & 0xFF0000;
                green = first & 0xFF00;
                blue = first & 0xFF;
                alphas[0] = alpha;
                reds[0] = red;
                greens[0] = green;
                blues[0] = blue;
                // Fills slots 1..radiusX with columns 1..radiusX, so output column 0 sees columns
                // 0..radiusX.
                for (int offset = 1; offset <= radiusX; offset++)
                {
                    int argb = ColorPacker.bdnm(ColorPacker.bdnk(source, readIndex++));
                    nextAlpha = argb >>> 24;
                    nextRed = argb & 0xFF0000;
                    nextGreen = argb & 0xFF00;
                    nextBlue = argb & 0xFF;
                    alphas[offset] = nextAlpha;
                    reds[offset] = nextRed;
                    greens[offset] = nextGreen;
                    blues[offset] = nextBlue;
                    if (IsBetter(nextAlpha, alpha, useMaximum))
                    {
                        alpha = nextAlpha;
                        alphaIndex = offset;
                    }

                    if (IsBetter(nextRed, red, useMaximum))
                    {
                        red = nextRed;
                        redIndex = offset;
                    }

                    if (IsBetter(nextGreen, green, useMaximum))
                    {
                        green = nextGreen;
                        greenIndex = offset;
                    }

                    if (IsBetter(nextBlue, blue, useMaximum))
                    {
                        blue = nextBlue;
                        blueIndex = offset;
                    }
                }

                // FromArgb without byte casts gives the same color here, because every channel has
                // already been shifted back into 0..255.
                ColorPacker.bdnl(ref target, writeIndex++, Color.FromArgb(alpha, red >> 16, green >> 8, blue));

                // Output columns 1..radiusX grow the window on the right only. Column offset puts
                // column offset + radiusX into slot offset + radiusX, and nothing leaves because
                // the window still starts at column 0. The extreme is reloaded from its slot
                // before the newcomer is compared.
                for (int offset = 1; offset <= radiusX; offset++)
                {
                    int argb = ColorPacker.bdnm(ColorPacker.bdnk(source, readIndex++));
                    int slot = offset + radiusX;
                    alpha = alphas[alphaIndex];
                    nextAlpha = argb >>> 24;
                    alphas[slot] = nextAlpha;
                    if (IsBetter(nextAlpha, alpha, useMaximum))
                    {
                        alpha = nextAlpha;
                        alphaIndex = slot;
                    }

                    red = reds[redIndex];
                    nextRed = argb & 0xFF0000;
                    reds[slot] = nextRed;
                    if (IsBetter(nextRed, red, useMaximum))
                    {
                        red = nextRed;
                        redIndex = slot;
                    }

                    green = greens[greenIndex];
                    nextGreen = argb & 0xFF00;
                    greens[slot] = nextGreen;
                    if (IsBetter(nextGreen, green, useMaximum))
                    {
                        green = nextGreen;
                        greenIndex = slot;
                    }

                    blue = blues[blueIndex];
                    nextBlue = argb & 0xFF;
                    blues[slot] = nextBlue;
                    if (IsBetter(nextBlue, blue, useMaximum))
                    {
                        blue = nextBlue;
                        blueIndex = slot;
                    }

                    ColorPacker.bdnl(ref target, writeIndex++, Color.FromArgb((byte)alpha, (byte)(red >> 16), (byte)(green >> 8), (byte)blue));
                }

                // Steady state: each output column reads column + radiusX into the oldest slot at
                // cursor, dropping column - radiusX - 1. With radiusX 2 (windowWidth 5), output
                // column 3 reads column 5 into slot 0 and replaces column 0, so the ring holds
                // columns 1..5. The loop is empty when width is exactly 2 * radiusX + 1.
                for (int column = radiusX + 1; column <= width - 1 - radiusX; column++)
                {
                    int argb = ColorPacker.bdnm(ColorPacker.bdnk(source, readIndex++));
                    nextAlpha = argb >>> 24;
                    nextRed = argb & 0xFF0000;
                    nextGreen = argb & 0xFF00;
                    nextBlue = argb & 0xFF;
                    alphas[cursor] = nextAlpha;
                    reds[cursor] = nextRed;
                    greens[cursor] = nextGreen;
                    blues[cursor] = nextBlue;
                    // If the overwritten slot held this channel's extreme, the whole ring, which
                    // is now exactly the new window, is rescanned from slot 0; ties leave the
                    // index on the highest matching slot.
                    if (alphaIndex == cursor)
                    {
                        alpha = alphas[0];
                        alphaIndex = 0;
                        for (int index = 1; index < windowWidth; index++)
                        {
                            nextAlpha = alphas[index];
                            if (IsBetter(nextAlpha, alpha, useMaximum))
                            {
                                alpha = nextAlpha;
                                alphaIndex = index;
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the old extreme is still inside the window and only the new
                        // value can beat it. A tie moves the index to the new slot, which stays in
                        // the ring longest.
                        alpha = alphas[alphaIndex];
                        if (IsBetter(nextAlpha, alpha, useMaximum))
                        {
                            alpha = nextAlpha;
                            alphaIndex = cursor;
                        }
                    }

                    if (redIndex == cursor)
                    {
                        red = reds[0];
                        redIndex = 0;
                        for (int index = 1; index < windowWidth; index++)
                        {
                            nextRed = reds[index];
                            if (IsBetter(nextRed, red, useMaximum))
                            {
                                red = nextRed;
                                redIndex = index;
                            }
                        }
                    }
                    else
                    {
                        red = reds[redIndex];
                        if (IsBetter(nextRed, red, useMaximum))
                        {
                            red = nextRed;
                            redIndex = cursor;
                        }
                    }

                    if (greenIndex == cursor)
                    {
                        green = greens[0];
                        greenIndex = 0;
                        for (int index = 1; index < windowWidth; index++)
                        {
                            nextGreen = greens[index];
                            if (IsBetter(nextGreen, green, useMaximum))
                            {
                                green = nextGreen;
                                greenIndex = index;
                            }
                        }
                    }
                    else
                    {
                        green = greens[greenIndex];
                        if (IsBetter(nextGreen, green, useMaximum))
                        {
                            green = nextGreen;
                            greenIndex = cursor;
                        }
                    }

                    if (blueIndex == cursor)
                    {
                        blue = blues[0];
                        blueIndex = 0;
                        for (int index = 1; index < windowWidth; index++)
                        {
                            nextBlue = blues[index];
                            if (IsBetter(nextBlue, blue, useMaximum))
                            {
                                blue = nextBlue;
                                blueIndex = index;
                            }
                        }
                    }
                    else
                    {
                        blue = blues[blueIndex];
                        if (IsBetter(nextBlue, blue, useMaximum))
                        {
                            blue = nextBlue;
                            blueIndex = cursor;
                        }
                    }

                    ColorPacker.bdnl(ref target, writeIndex++, Color.FromArgb((byte)alpha, (byte)(red >> 16), (byte)(green >> 8), (byte)blue));
                    // Advancing cursor keeps it on the oldest slot for the next column.
                    cursor = (cursor + 1) % windowWidth;
                }

                // Trailing columns read nothing, so the window shrinks by one from the left at
                // each step. previous is the slot of the newest column read and stays fixed.
                // remaining counts the values left after the first drop, starting at windowWidth -
                // 1.
                int previous = cursor == 0 ? windowWidth - 1 : cursor - 1;
                int remaining = windowWidth - 1;
                for (int column = width - radiusX; column < width; column++)
                {
                    int next = (cursor + 1) % windowWidth;
                    // When the dropped slot at cursor held the extreme, previous seeds the search
                    // and RescanRing covers the other remaining - 1 live slots from next, ending
                    // just before previous. With radiusX 1 and width 4, column 3 drops slot 1 and
                    // scans only slot 2. If the seed wins outright, the index stays on the dropped
                    // slot; cursor does not return to it before the row ends, and the seed, from
                    // the newest column, stays valid.
                    if (alphaIndex == cursor)
                    {
                        alpha = alphas[previous];
                        int scanIndex = next;
                        RescanRing(remaining, ref nextAlpha, ref alphas, ref scanIndex, ref alpha, ref alphaIndex, windowWidth);
                    }

                    if (redIndex == cursor)
                    {
                        red = reds[previous];
                        int scanIndex = next;
                        RescanRing(remaining, ref nextRed, ref reds, ref scanIndex, ref red, ref redIndex, windowWidth);
                    }

                    if (greenIndex == cursor)
                    {
                        green = greens[previous];
                        int scanIndex = next;
                        RescanRing(remaining, ref nextGreen, ref greens, ref scanIndex, ref green, ref greenIndex, windowWidth);
                    }

                    if (blueIndex == cursor)
                    {
                        blue = blues[previous];
                        int scanIndex = next;
                        RescanRing(remaining, ref nextBlue, ref blues, ref scanIndex, ref blue, ref blueIndex, windowWidth);
                    }

                    ColorPacker.bdnl(ref target, writeIndex++, Color.FromArgb((byte)alpha, (byte)(red >> 16), (byte)(green >> 8), (byte)blue));
                    cursor = (cursor + 1) % windowWidth;
                    // One fewer value remains in the window for the next column.
                    remaining--;
                }
            }
        }

        // Vertical pass with the same scheme over the columns of target in place, using
        // windowHeight and targetStride; columns no taller than 2 * radiusY go to
        // FilterColumnsShort.
        if (height <= 2 * radiusY)
        {
            FilterColumnsShort(source, target);
        }
        else
        {
            int[] alphas = new int[windowHeight];
            int[] reds = new int[windowHeight];
            int[] greens = new int[windowHeight];
            int[] blues = new int[windowHeight];
            for (int column = 0; column < width; column++)
            {
                int writeIndex = targetOrigin + column;
                // readIndex starts equal to writeIndex, and once radiusY + 1 rows are read it
                // stays radiusY rows ahead. Every pixel is in the ring before this pass overwrites
                // it, so the windows only see horizontal-pass values.
                int readIndex = targetOrigin + column;
                int cursor = 0;
                int alphaIndex = 0;
                int redIndex = 0;
                int greenIndex = 0;
                int blueIndex = 0;
                int first = ColorPacker.bdnm(ColorPacker.bdnk(target, readIndex));
                readIndex += targetStride;
                alpha = first >>> 24;
                red = first & 0xFF0000;
                green = first & 0xFF00;
                blue = first & 0xFF;
                alphas[0] = alpha;
                reds[0] = red;
                greens[0] = green;
                blues[0] = blue;
                for (int offset = 1; offset <= radiusY; offset++)
                {
                    int argb = ColorPacker.bdnm(ColorPacker.bdnk(target, readIndex));
                    readIndex += targetStride;
                    nextAlpha = argb >>> 24;
                    nextRed = argb & 0xFF0000;
                    nextGreen = argb & 0xFF00;
                    nextBlue = argb & 0xFF;
                    alphas[offset] = nextAlpha;
                    reds[offset] = nextRed;
                    greens[offset] = nextGreen;
                    blues[offset] = nextBlue;
                    if (IsBetter(nextAlpha, alpha, useMaximum))
                    {
                        alpha = nextAlpha;
                        alphaIndex = offset;
                    }

                    if (IsBetter(nextRed, red, useMaximum))
                    {
                        red = nextRed;
                        redIndex = offset;
                    }

                    if (IsBetter(nextGreen, green, useMaximum))
                    {
                        green = nextGreen;
                        greenIndex = offset;
                    }

                    if (IsBetter(nextBlue, blue, useMaximum))
                    {
                        blue = nextBlue;
                        blueIndex = offset;
                    }
                }

                ColorPacker.bdnl(ref target, writeIndex, Color.FromArgb(alpha, red >> 16, green >> 8, blue));

                writeIndex += target.Width;
                // Rows 1..radiusY add row offset + radiusY to slot offset + radiusY without
                // dropping anything, like the horizontal fill.
                for (int offset = 1; offset <= radiusY; offset++)
                {
                    int slot = offset + radiusY;
                    int argb = ColorPacker.bdnm(ColorPacker.bdnk(target, readIndex));
                    readIndex += targetStride;
                    alpha = alphas[alphaIndex];
                    nextAlpha = argb >>> 24;
                    alphas[slot] = nextAlpha;
                    if (IsBetter(nextAlpha, alpha, useMaximum))
                    {
                        alpha = nextAlpha;
                        alphaIndex = slot;
                    }

                    red = reds[redIndex];
                    nextRed = argb & 0xFF0000;
                    reds[slot] = nextRed;
                    if (IsBetter(nextRed, red, useMaximum))
                    {
                        red = nextRed;
                        redIndex = slot;
                    }

                    green = greens[greenIndex];
                    nextGreen = argb & 0xFF00;
                    greens[slot] = nextGreen;
                    if (IsBetter(nextGreen, green, useMaximum))
                    {
                        green = nextGreen;
                        greenIndex = slot;
                    }

                    blue = blues[blueIndex];
                    nextBlue = argb & 0xFF;
                    blues[slot] = nextBlue;
                    if (IsBetter(nextBlue, blue, useMaximum))
                    {
                        blue = nextBlue;
                        blueIndex = slot;
                    }

                    ColorPacker.bdnl(ref target, writeIndex, Color.FromArgb((byte)alpha, (byte)(red >> 16), (byte)(green >> 8), (byte)blue));
                    writeIndex += targetStride;
                }

                // Steady state as in the horizontal pass. The full rescans stop at 2 * radiusY,
                // the last slot of the ring while windowHeight is 2 * radiusY + 1 as Configure and
                // the fallback set it.
                for (int row = radiusY + 1; row <= height - 1 - radiusY; row++)
                {
                    int argb = ColorPacker.bdnm(ColorPacker.bdnk(target, readIndex));
                    readIndex += targetStride;
                    nextAlpha = argb >>> 24;
                    nextRed = argb & 0xFF0000;
                    nextGreen = argb & 0xFF00;
                    nextBlue = argb & 0xFF;
                    alphas[cursor] = nextAlpha;
                    reds[cursor] = nextRed;
                    greens[cursor] = nextGreen;
                    blues[cursor] = nextBlue;
                    if (alphaIndex == cursor)
                    {
                        alpha = alphas[0];
                        alphaIndex = 0;
                        for (int index = 1; index <= 2 * radiusY; index++)
                        {
                            nextAlpha = alphas[index];
                            if (IsBetter(nextAlpha, alpha, useMaximum))
                            {
                                alpha = nextAlpha;
                                alphaIndex = index;
                            }
                        }
                    }
                    else
                    {
                        alpha = alphas[alphaIndex];
                        if (IsBetter(nextAlpha, alpha, useMaximum))
                        {
                            alpha = nextAlpha;
                            alphaIndex = cursor;
                        }
                    }

                    if (redIndex == cursor)
                    {
                        red = reds[0];
                        redIndex = 0;
                        for (int index = 1; index <= 2 * radiusY; index++)
                        {
                            nextRed = reds[index];
                            if (IsBetter(nextRed, red, useMaximum))
                            {
                                red = nextRed;
                                redIndex = index;
                            }
                        }
                    }
                    else
                    {
                        red = reds[redIndex];
                        if (IsBetter(nextRed, red, useMaximum))
                        {
                            red = nextRed;
                            redIndex = cursor;
                        }
                    }

                    if (greenIndex == cursor)
                    {
                        green = greens[0];
                        greenIndex = 0;
                        for (int index = 1; index <= 2 * radiusY; index++)
                        {
                            nextGreen = greens[index];
                            if (IsBetter(nextGreen, green, useMaximum))
                            {
                                green = nextGreen;
                                greenIndex = index;
                            }
                        }
                    }
                    else
                    {
                        green = greens[greenIndex];
                        if (IsBetter(nextGreen, green, useMaximum))
                        {
                            green = nextGreen;
                            greenIndex = cursor;
                        }
                    }

                    if (blueIndex == cursor)
                    {
                        blue = blues[0];
                        blueIndex = 0;
                        for (int index = 1; index <= 2 * radiusY; index++)
                        {
                            nextBlue = blues[index];
                            if (IsBetter(nextBlue, blue, useMaximum))
                            {
                                blue = nextBlue;
                                blueIndex = index;
                            }
                        }
                    }
                    else
                    {
                        blue = blues[blueIndex];
                        if (IsBetter(nextBlue, blue, useMaximum))
                        {
                            blue = nextBlue;
                            blueIndex = cursor;
                        }
                    }

                    ColorPacker.bdnl(ref target, writeIndex, Color.FromArgb((byte)alpha, (byte)(red >> 16), (byte)(green >> 8), (byte)blue));
                    writeIndex += targetStride;
                    // cursor again ends on the oldest slot, the one holding the row that leaves
                    // next.
                    cursor = (cursor + 1) % windowHeight;
                }

                // previous wraps to 2 * radiusY, the ring's last slot, when cursor is 0. Trailing
                // rows shrink the window from the top, seeded and rescanned as in the horizontal
                // trailing loop.
                int previous = cursor == 0 ? 2 * radiusY : cursor - 1;
                int remaining = windowHeight - 1;
                for (int row = height - radiusY; row < height; row++)
                {
                    int next = (cursor + 1) % windowHeight;
                    if (alphaIndex == cursor)
                    {
                        alpha = alphas[previous];
                        int scanIndex = next;
                        RescanRing(remaining, ref nextAlpha, ref alphas, ref scanIndex, ref alpha, ref alphaIndex, windowHeight);
                    }

                    if (redIndex == cursor)
                    {
                        red = reds[previous];
                        int scanIndex = next;
                        RescanRing(remaining, ref nextRed, ref reds, ref scanIndex, ref red, ref redIndex, windowHeight);
                    }

                    if (greenIndex == cursor)
                    {
                        green = greens[previous];
                        int scanIndex = next;
                        RescanRing(remaining, ref nextGreen, ref greens, ref scanIndex, ref green, ref greenIndex, windowHeight);
                    }

                    if (blueIndex == cursor)
                    {
                        blue = blues[previous];
                        int scanIndex = next;
                        RescanRing(remaining, ref nextBlue, ref blues, ref scanIndex, ref blue, ref blueIndex, windowHeight);
                    }

                    ColorPacker.bdnl(ref target, writeIndex, Color.FromArgb((byte)alpha, (byte)(red >> 16), (byte)(green >> 8), (byte)blue));
                    writeIndex += targetStride;
                    cursor = (cursor + 1) % windowHeight;
                    remaining--;
                }
            }
        }

        // target now holds the result of both passes.
        return target;
    }
}
