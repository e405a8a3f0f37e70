/*
 * Applies a rectangular minimum or maximum filter to a bitmap, with alpha, red, green and blue
 * handled as independent channels. Apply runs a horizontal pass from source into target, then a
 * vertical pass that reads and rewrites target in place, so each pixel gets the extreme over a (2
 * * radiusX + 1) by (2 * radiusY + 1) box clipped to the image. Each pass keeps the window's
 * samples in per-channel arrays with the index of the current extreme, and rescans only when that
 * sample leaves. Images too small for a full window go to FilterRowsNarrow or FilterColumnsNarrow.
 * SetRadius supplies radii and mode; with the default zero radii each output pixel equals its
 * input.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Remoting;
using System.Security;
using System.Windows.Forms;

using System;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

/// <summary>
/// Holds the filter configuration. The five fields below are marked for serialization, so a
/// restored instance keeps its radii and mode, and Apply recomputes the window lengths if they come
/// back as zero.
/// </summary>
[ConfigurationAttribute(FormatKind.Internal)]
internal sealed class MinMaxFilter
{
    /// <summary>
    /// Horizontal half-extent: each output column takes the extreme of columns column - radiusX
    /// through column + radiusX, clipped to the row.
    /// </summary>
    [Serialized]
    private int radiusX;
    /// <summary>
    /// Vertical half-extent, used the same way for rows in the second pass.
    /// </summary>
    [Serialized]
    private int radiusY;
    /// <summary>
    /// Passed to every IsPreferred call; true keeps the largest channel value in the window, false
    /// the smallest.
    /// </summary>
    [Serialized]
    private bool isMaximum;
    /// <summary>
    /// Length of the horizontal ring buffers, 2 * radiusX + 1; for radiusX 3 that is 7 slots, one
    /// per column of a full window.
    /// </summary>
    [Serialized]
    private int windowWidth;
    /// <summary>
    /// Length of the vertical ring buffers, 2 * radiusY + 1, and the modulus used to advance the
    /// oldest slot in the column pass.
    /// </summary>
    [Serialized]
    private int windowHeight;

    public MinMaxFilter()
    {
    }

    /// <summary>
    /// Finishes a linear scan for the extreme after the sample at start has left the window. The
    /// caller has already loaded values[start + 1] as the candidate, so the loop begins at start +
    /// 2 and stops before length; value is only scratch. Because IsPreferred favours the candidate
    /// on ties, extremeIndex ends on the last position holding the extreme: for values 4, 9, 2, 9
    /// with start 0 in maximum mode it ends at 3.
    /// </summary>
    private void RescanExtreme(int start, int length, ref int value, int[] values, ref int extreme, ref int extremeIndex)
    {
        for (int index = start + 2; index < length; index++)
        {
            value = values[index];
            if (IsPreferred(value, extreme, this.isMaximum))
            {
                extreme = value;
                extremeIndex = index;
            }
        }
    }

    /// <summary>
    /// Scans count - 1 ring slots beginning at position and wrapping modulo size, folding each into
    /// extreme and extremeIndex. The caller seeds extreme with the newest slot's value first, so
    /// the newest slot plus these count - 1 slots make up the count samples still in the shrinking
    /// window. position is advanced through the ref, and value is scratch.
    /// </summary>
    private void RescanRing(int count, ref int value, ref int[] values, ref int position, ref int extreme, ref int extremeIndex, int size)
    {
        for (int step = 1; step < count; step++)
        {
            value = values[position];
            if (IsPreferred(value, extreme, this.isMaximum))
            {
                extreme = value;
                extremeIndex = position;
            }
            position = (position + 1) % size;
        }
    }

    /// <summary>
    /// Returns whether candidate should replace current: in maximum mode when candidate &gt;=
    /// current, in minimum mode when candidate &lt;= current. Equal values always return true, so
    /// later samples win ties. For example 7 against 5 gives true for maximum and false for
    /// minimum, and 5 against 5 gives true for both.
    /// </summary>
    private static bool IsPreferred(int candidate, int current, bool maximum)
    {
        if (candidate > current)
        {
            return maximum;
        }
        return candidate >= current || !maximum;
    }

    /// <summary>
    /// Horizontal pass for rows of at most 2 * radiusX pixels, where a full ring of windowWidth
    /// samples never fits. It reads source and writes target, indexing each row by that bitmap's
    /// own Width, and keeps a row's samples in plain arrays indexed by column, since every pixel
    /// read stays addressable until the row ends.
    /// </summary>
    private void FilterRowsNarrow(Bitmap source, Bitmap target)
    {
        int width = source.Width;
        int height = source.Height;
        int alpha, red, green, blue;
        int sampleAlpha = 0;
        int sampleRed = 0;
        int sampleGreen = 0;
        int sampleBlue = 0;
        int sourceIndex, targetIndex;
        // When width <= radiusX every column's window spans the whole row, so one extreme per
        // channel is computed and written to every column. For width 3 and radiusX 4, column 0
        // covers -4 to 4 and column 2 covers -2 to 6, both containing columns 0 to 2.
        if (width <= this.radiusX)
        {
            for (int row = 0; row < height; row++)
            {
                sourceIndex = row * source.Width;
                targetIndex = row * target.Width;
                int first = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(source, sourceIndex++));
                // Alpha is shifted down to 0-255, while red and green stay masked in their
                // original bit positions. Masking keeps the order of values within a channel, so
                // comparisons use the masked values and the shifts back happen only when the Color
                // is built.
                alpha = (int)(Convert.ToUInt32(first) >> 24);
                red = first & 0xff0000;
                green = first & 0xff00;
                blue = first & 0xff;
                for (int column = 1; column < width; column++)
                {
                    int pixel = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(source, sourceIndex++));
                    sampleAlpha = (int)(Convert.ToUInt32(pixel) >> 24);
                    sampleRed = pixel & 0xff0000;
                    sampleGreen = pixel & 0xff00;
                    sampleBlue = pixel & 0xff;
                    if (IsPreferred(sampleAlpha, alpha, this.isMaximum))
                    {
                        alpha = sampleAlpha;
                    }
                    if (IsPreferred(sampleRed, red, this.isMaximum))
                    {
                        red = sampleRed;
                    }
                    if (IsPreferred(sampleGreen, green, this.isMaximum))
                    {
                        green = sampleGreen;
                    }
                    if (IsPreferred(sampleBlue, blue, this.isMaximum))
                    {
                        blue = sampleBlue;
                    }
                }
                // Nothing ever leaves this window, so no index tracking is needed and one colour
                // fills the whole target row.
                for (int column = 0; column < width; column++)
                {
                    // The (byte) casts keep only the low eight bits after each shift back, giving
                    // the 0-255 arguments Color.FromArgb takes.
                    BitmapPixelHelper.SetPixelAt(ref target, targetIndex++, Color.FromArgb((int)(byte)alpha, (int)(byte)(red >> 16), (int)(byte)(green >> 8), (int)(byte)blue));
                }
            }
            return;
        }

        // Here radiusX < width <= 2 * radiusX. The arrays are sized to the row and indexed by
        // column number, so nothing wraps. They are reused for every row because each row writes
        // every slot it later reads.
        int[] alphaWindow = new int[width];
        int[] redWindow = new int[width];
        int[] greenWindow = new int[width];
        int[] blueWindow = new int[width];
        for (int row = 0; row < height; row++)
        {
            sourceIndex = row * source.Width;
            targetIndex = row * target.Width;
            // oldest is the column that leaves the window next; the four index variables point at
            // the slot holding each channel's current extreme.
            int oldest = 0;
            int alphaIndex = 0;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            // Each row starts over: the first pixel seeds every channel's extreme at index 0.
            int first = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(source, sourceIndex++));
            alpha = (int)(Convert.ToUInt32(first) >> 24);
            red = first & 0xff0000;
            green = first & 0xff00;
            blue = first & 0xff;
            alphaWindow[0] = alpha;
            redWindow[0] = red;
            greenWindow[0] = green;
            blueWindow[0] = blue;
            // Primes the window for column 0 with columns 0 to radiusX, the right half of its
            // window.
            for (int column = 1; column <= this.radiusX; column++)
            {
                int pixel = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(source, sourceIndex++));
                sampleAlpha = (int)(Convert.ToUInt32(pixel) >> 24);
                sampleRed = pixel & 0xff0000;
                sampleGreen = pixel & 0xff00;
                sampleBlue = pixel & 0xff;
                alphaWindow[column] = sampleAlpha;
                redWindow[column] = sampleRed;
                greenWindow[column] = sampleGreen;
                blueWindow[column] = sampleBlue;
                if (IsPreferred(sampleAlpha, alpha, this.isMaximum))
                {
                    alpha = sampleAlpha;
                    alphaIndex = column;
                }
                if (IsPreferred(sampleRed, red, this.isMaximum))
                {
                    red = sampleRed;
                    redIndex = column;
                }
                if (IsPreferred(sampleGreen, green, this.isMaximum))
                {
                    green = sampleGreen;
                    greenIndex = column;
                }
                if (IsPreferred(sampleBlue, blue, this.isMaximum))
                {
                    blue = sampleBlue;
                    blueIndex = column;
                }
            }
            BitmapPixelHelper.SetPixelAt(ref target, targetIndex++, Color.FromArgb((int)(byte)alpha, (int)(byte)(red >> 16), (int)(byte)(green >> 8), (int)(byte)blue));

            // Columns 1 to width - radiusX - 1 only gain column + radiusX, because their left edge
            // is still clipped at 0; nothing leaves, so each channel compares the new sample with
            // the tracked extreme. The loop ends once column + radiusX reaches width - 1, after
            // which every pixel of the row has been read.
            for (int column = 1; column <= width - this.radiusX - 1; column++)
            {
                int pixel = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(source, sourceIndex++));
                alpha = alphaWindow[alphaIndex];
                sampleAlpha = (int)(Convert.ToUInt32(pixel) >> 24);
                alphaWindow[column + this.radiusX] = sampleAlpha;
                if (IsPreferred(sampleAlpha, alpha, this.isMaximum))
                {
                    alpha = sampleAlpha;
                    alphaIndex = column + this.radiusX;
                }
                red = redWindow[redIndex];
                sampleRed = pixel & 0xff0000;
                redWindow[column + this.radiusX] = sampleRed;
                if (IsPreferred(sampleRed, red, this.isMaximum))
                {
                    red = sampleRed;
                    redIndex = column + this.radiusX;
                }
                green = greenWindow[greenIndex];
                sampleGreen = pixel & 0xff00;
                greenWindow[column + this.radiusX] = sampleGreen;
                if (IsPreferred(sampleGreen, green, this.isMaximum))
                {
                    green = sampleGreen;
                    greenIndex = column + this.radiusX;
                }
                blue = blueWindow[blueIndex];
                sampleBlue = pixel & 0xff;
                blueWindow[column + this.radiusX] = sampleBlue;
                if (IsPreferred(sampleBlue, blue, this.isMaximum))
                {
                    blue = sampleBlue;
                    blueIndex = column + this.radiusX;
                }
                BitmapPixelHelper.SetPixelAt(ref target, targetIndex++, Color.FromArgb((int)(byte)alpha, (int)(byte)(red >> 16), (int)(byte)(green >> 8), (int)(byte)blue));
            }

            // Columns width - radiusX through radiusX have windows covering the whole row, so
            // their extreme equals the previous column's and the previous target pixel is copied.
            // There are 2 * radiusX - width + 1 of them, at least one; for width 5 and radiusX 3,
            // columns 2 and 3 copy column 1.
            for (int column = width - this.radiusX; column <= this.radiusX; column++)
            {
                BitmapPixelHelper.SetPixelAt(ref target, targetIndex, BitmapPixelHelper.GetPixelAt(target, targetIndex - 1));
                targetIndex++;
            }

            // Columns radiusX + 1 to width - 1 read nothing new; each window loses column -
            // radiusX - 1, which is oldest, starting from 0. Only a channel whose extreme sat at
            // oldest is rescanned, from oldest + 1 to width - 1; the others keep their stored
            // extreme.
            for (int column = this.radiusX + 1; column < width; column++)
            {
                // Example: radiusX 2 and width 4 reach this loop at column 3 with oldest 0; if
                // alpha's extreme was column 0, the candidate becomes column 1 and RescanExtreme
                // checks columns 2 and 3, the rest of column 3's window.
                if (alphaIndex == oldest)
                {
                    alpha = alphaWindow[oldest + 1];
                    alphaIndex = oldest + 1;
                    RescanExtreme(oldest, width, ref sampleAlpha, alphaWindow, ref alpha, ref alphaIndex);
                }
                else
                {
                    alpha = alphaWindow[alphaIndex];
                }
                if (redIndex == oldest)
                {
                    red = redWindow[oldest + 1];
                    redIndex = oldest + 1;
                    RescanExtreme(oldest, width, ref sampleRed, redWindow, ref red, ref redIndex);
                }
                else
                {
                    red = redWindow[redIndex];
                }
                if (greenIndex == oldest)
                {
                    green = greenWindow[oldest + 1];
                    greenIndex = oldest + 1;
                    RescanExtreme(oldest, width, ref sampleGreen, greenWindow, ref green, ref greenIndex);
                }
                else
                {
                    green = greenWindow[greenIndex];
                }
                if (blueIndex == oldest)
                {
                    blue = blueWindow[oldest + 1];
                    blueIndex = oldest + 1;
                    RescanExtreme(oldest, width, ref sampleBlue, blueWindow, ref blue, ref blueIndex);
                }
                else
                {
                    blue = blueWindow[blueIndex];
                }
                // Advanced after the checks, so the next column drops the following sample.
                oldest = oldest + 1;
                BitmapPixelHelper.SetPixelAt(ref target, targetIndex++, Color.FromArgb((int)(byte)alpha, (int)(byte)(red >> 16), (int)(byte)(green >> 8), (int)(byte)blue));
            }
        }
    }

    /// <summary>
    /// Vertical counterpart of FilterRowsNarrow for columns of at most 2 * radiusY pixels. It reads
    /// from target, which holds the horizontal result, and writes back into target, stepping by
    /// target.Width between rows. In each column every row is read before it is written, so the
    /// in-place update never consumes its own output.
    /// </summary>
    private void FilterColumnsNarrow(Bitmap source, Bitmap target)
    {
        int width = source.Width;
        int height = source.Height;
        int stride = target.Width;
        int alpha, red, green, blue;
        int sampleAlpha = 0;
        int sampleRed = 0;
        int sampleGreen = 0;
        int sampleBlue = 0;
        int readIndex, targetIndex;
        // When height <= radiusY each window covers the whole column, so one extreme per channel
        // is computed and then written to every row of that column.
        if (height <= this.radiusY)
        {
            for (int column = 0; column < width; column++)
            {
                targetIndex = column;
                readIndex = column;
                int first = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(target, readIndex));
                readIndex += stride;
                alpha = (int)(Convert.ToUInt32(first) >> 24);
                red = first & 0xff0000;
                green = first & 0xff00;
                blue = first & 0xff;
                for (int row = 1; row < height; row++)
                {
                    int pixel = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(target, readIndex));
                    readIndex += stride;
                    sampleAlpha = (int)(Convert.ToUInt32(pixel) >> 24);
                    sampleRed = pixel & 0xff0000;
                    sampleGreen = pixel & 0xff00;
                    sampleBlue = pixel & 0xff;
                    if (IsPreferred(sampleAlpha, alpha, this.isMaximum))
                    {
                        alpha = sampleAlpha;
                    }
                    if (IsPreferred(sampleRed, red, this.isMaximum))
                    {
                        red = sampleRed;
                    }
                    if (IsPreferred(sampleGreen, green, this.isMaximum))
                    {
                        green = sampleGreen;
                    }
                    if (IsPreferred(sampleBlue, blue, this.isMaximum))
                    {
                        blue = sampleBlue;
                    }
                }
                for (int row = 0; row < height; row++)
                {
                    BitmapPixelHelper.SetPixelAt(ref target, targetIndex, Color.FromArgb((int)(byte)alpha, (int)(byte)(red >> 16), (int)(byte)(green >> 8), (int)(byte)blue));
                    targetIndex += target.Width;
                }
            }
            return;
        }

        // Sized to the column height and indexed by row number, reused for each column.
        int[] alphaWindow = new int[height];
        int[] redWindow = new int[height];
        int[] greenWindow = new int[height];
        int[] blueWindow = new int[height];
        for (int column = 0; column < width; column++)
        {
            targetIndex = column;
            readIndex = column;
            int oldest = 0;
            int alphaIndex = 0;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int first = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(target, readIndex));
            readIndex += stride;
            alpha = (int)(Convert.ToUInt32(first) >> 24);
            red = first & 0xff0000;
            green = first & 0xff00;
            blue = first & 0xff;
            alphaWindow[0] = alpha;
            redWindow[0] = red;
            greenWindow[0] = green;
            blueWindow[0] = blue;
            // Primes row 0's window with rows 0 to radiusY.
            for (int row = 1; row <= this.radiusY; row++)
            {
                int pixel = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(target, readIndex));
                readIndex += stride;
                sampleAlpha = (int)(Convert.ToUInt32(pixel) >> 24);
                sampleRed = pixel & 0xff0000;
                sampleGreen = pixel & 0xff00;
                sampleBlue = pixel & 0xff;
                alphaWindow[row] = sampleAlpha;
                redWindow[row] = sampleRed;
                greenWindow[row] = sampleGreen;
                blueWindow[row] = sampleBlue;
                if (IsPreferred(sampleAlpha, alpha, this.isMaximum))
                {
                    alpha = sampleAlpha;
                    alphaIndex = row;
                }
                if (IsPreferred(sampleRed, red, this.isMaximum))
                {
                    red = sampleRed;
                    redIndex = row;
                }
                if (IsPreferred(sampleGreen, green, this.isMaximum))
                {
                    green = sampleGreen;
                    greenIndex = row;
                }
                if (IsPreferred(sampleBlue, blue, this.isMaximum))
                {
                    blue = sampleBlue;
                    blueIndex = row;
                }
            }
            // Writes row 0 and moves targetIndex down one row; from here writes trail reads by
            // radiusY rows.
            BitmapPixelHelper.SetPixelAt(ref target, targetIndex, Color.FromArgb((int)(byte)alpha, (int)(byte)(red >> 16), (int)(byte)(green >> 8), (int)(byte)blue));
            targetIndex += stride;

            // Rows 1 to height - radiusY - 1 each add row + radiusY and lose nothing, since their
            // top edge is clipped at 0.
            for (int row = 1; row <= height - this.radiusY - 1; row++)
            {
                int pixel = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(target, readIndex));
                readIndex += stride;
                alpha = alphaWindow[alphaIndex];
                sampleAlpha = (int)(Convert.ToUInt32(pixel) >> 24);
                alphaWindow[row + this.radiusY] = sampleAlpha;
                if (IsPreferred(sampleAlpha, alpha, this.isMaximum))
                {
                    alpha = sampleAlpha;
                    alphaIndex = row + this.radiusY;
                }
                red = redWindow[redIndex];
                sampleRed = pixel & 0xff0000;
                redWindow[row + this.radiusY] = sampleRed;
                if (IsPreferred(sampleRed, red, this.isMaximum))
                {
                    red = sampleRed;
                    redIndex = row + this.radiusY;
                }
                green = greenWindow[greenIndex];
                sampleGreen = pixel & 0xff00;
                greenWindow[row + this.radiusY] = sampleGreen;
                if (IsPreferred(sampleGreen, green, this.isMaximum))
                {
                    green = sampleGreen;
                    greenIndex = row + this.radiusY;
                }
                blue = blueWindow[blueIndex];
                sampleBlue = pixel & 0xff;
                blueWindow[row + this.radiusY] = sampleBlue;
                if (IsPreferred(sampleBlue, blue, this.isMaximum))
                {
                    blue = sampleBlue;
                    blueIndex = row + this.radiusY;
                }
                BitmapPixelHelper.SetPixelAt(ref target, targetIndex, Color.FromArgb((int)(byte)alpha, (int)(byte)(red >> 16), (int)(byte)(green >> 8), (int)(byte)blue));
                targetIndex += stride;
            }

            // Rows whose window spans the whole column copy the pixel one row up, which holds the
            // same extreme; for height 4 and radiusY 3 these are rows 1 to 3.
            for (int row = height - this.radiusY; row <= this.radiusY; row++)
            {
                BitmapPixelHelper.SetPixelAt(ref target, targetIndex, BitmapPixelHelper.GetPixelAt(target, targetIndex - target.Width));
                targetIndex += stride;
            }

            // Tail rows drop row - radiusY - 1, which is oldest, and read nothing; a channel is
            // rescanned from oldest + 1 only if its extreme was the dropped row.
            for (int row = this.radiusY + 1; row < height; row++)
            {
                // Example: height 4 and radiusY 2 reach this loop at row 3 with oldest 0, so a
                // channel whose extreme came from row 0 is rescanned over rows 1 to 3.
                if (alphaIndex == oldest)
                {
                    alpha = alphaWindow[oldest + 1];
                    alphaIndex = oldest + 1;
                    RescanExtreme(oldest, height, ref sampleAlpha, alphaWindow, ref alpha, ref alphaIndex);
                }
                else
                {
                    alpha = alphaWindow[alphaIndex];
                }
                if (redIndex == oldest)
                {
                    red = redWindow[oldest + 1];
                    redIndex = oldest + 1;
                    RescanExtreme(oldest, height, ref sampleRed, redWindow, ref red, ref redIndex);
                }
                else
                {
                    red = redWindow[redIndex];
                }
                if (greenIndex == oldest)
                {
                    green = greenWindow[oldest + 1];
                    greenIndex = oldest + 1;
                    RescanExtreme(oldest, height, ref sampleGreen, greenWindow, ref green, ref greenIndex);
                }
                else
                {
                    green = greenWindow[greenIndex];
                }
                if (blueIndex == oldest)
                {
                    blue = blueWindow[oldest + 1];
                    blueIndex = oldest + 1;
                    RescanExtreme(oldest, height, ref sampleBlue, blueWindow, ref blue, ref blueIndex);
                }
                else
                {
                    blue = blueWindow[blueIndex];
                }
                oldest = oldest + 1;
                BitmapPixelHelper.SetPixelAt(ref target, targetIndex, Color.FromArgb((int)(byte)alpha, (int)(byte)(red >> 16), (int)(byte)(green >> 8), (int)(byte)blue));
                targetIndex += target.Width;
            }
        }
    }

    /// <summary>
    /// Sets both radii, the mode and the derived window lengths, e.g. radiusX 2 gives windowWidth
    /// 5. If either radius is zero or negative the call changes nothing, isMaximum included, so
    /// earlier settings or the defaults remain.
    /// </summary>
    public void SetRadius(int radiusX, int radiusY, bool isMaximum)
    {
        if (radiusX > 0 && radiusY > 0)
        {
            this.radiusX = radiusX;
            this.radiusY = radiusY;
            this.windowWidth = (2 * radiusX) + 1;
            this.windowHeight = (2 * radiusY) + 1;
            this.isMaximum = isMaximum;
        }
    }

    /// <summary>
    /// Both overloads return a rectangle at the origin with the image's width and height.
    /// </summary>
    public Rectangle GetBounds(System.Drawing.Bitmap a)
    {
        return new Rectangle(0, 0, a.Width, a.Height);
    }

    public Rectangle GetBounds(System.Drawing.Image a)
    {
        return new Rectangle(0, 0, a.Width, a.Height);
    }

    /// <summary>
    /// Runs the horizontal pass from source into target, then the vertical pass over target in
    /// place; the maximum over a box equals the maximum of its per-row maxima, so two
    /// one-dimensional passes give the box result, and likewise for the minimum. Loops use
    /// source.Width and source.Height while the vertical pass reads target, so target needs at
    /// least the source's size. The same target object is returned.
    /// </summary>
    public Bitmap Apply(System.Drawing.Bitmap source, System.Drawing.Bitmap target)
    {
        int width = source.Width;
        int height = source.Height;
        int sourceStride = source.Width;
        int targetStride = target.Width;
        // Window lengths are zero on a fresh or restored instance, so they are derived from the
        // radii here; radius 0 gives a one-slot window and each output pixel equals its input.
        if (this.windowWidth == 0)
        {
            this.windowWidth = (2 * this.radiusX) + 1;
        }
        if (this.windowHeight == 0)
        {
            this.windowHeight = (2 * this.radiusY) + 1;
        }
        int sampleAlpha = 0;
        int sampleRed = 0;
        int sampleGreen = 0;
        int sampleBlue = 0;
        int alpha, red, green, blue;
        int alphaIndex, redIndex, greenIndex, blueIndex;
        int oldest, targetIndex;

        // A full window needs width >= 2 * radiusX + 1; narrower rows go to FilterRowsNarrow. For
        // radiusX 2, width 4 takes that path and width 5 stays here.
        if (width <= 2 * this.radiusX)
        {
            FilterRowsNarrow(source, target);
        }
        else
        {
            // Ring buffers of windowWidth slots per channel, reused for every row; slot oldest
            // holds the sample that leaves next.
            int[] alphaWindow = new int[this.windowWidth];
            int[] redWindow = new int[this.windowWidth];
            int[] greenWindow = new int[this.windowWidth];
            int[] blueWindow = new int[this.windowWidth];
            for (int row = 0; row < height; row++)
            {
                int sourceIndex = row * sourceStride;
                targetIndex = row * targetStride;
                // Indices and oldest are reset for each row because the ring is refilled from slot
                // 0.
                oldest = 0;
                alphaIndex = 0;
                redIndex = 0;
                greenIndex = 0;
                blueIndex = 0;
                // Primes slots 0 to radiusX with columns 0 to radiusX and finds the extreme for
                // column 0, whose window is clipped on the left.
                int first = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(source, sourceIndex++));
                alpha = (int)(Convert.ToUInt32(first) >> 24);
                red = first & 0xff0000;
                green = first & 0xff00;
                blue = first & 0xff;
                alphaWindow[0] = alpha;
                redWindow[0] = red;
                greenWindow[0] = green;
                blueWindow[0] = blue;
                for (int column = 1; column <= this.radiusX; column++)
                {
                    int pixel = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(source, sourceIndex++));
                    sampleAlpha = (int)(Convert.ToUInt32(pixel) >> 24);
                    sampleRed = pixel & 0xff0000;
                    sampleGreen = pixel & 0xff00;
                    sampleBlue = pixel & 0xff;
                    alphaWindow[column] = sampleAlpha;
                    redWindow[column] = sampleRed;
                    greenWindow[column] = sampleGreen;
                    blueWindow[column] = sampleBlue;
                    if (IsPreferred(sampleAlpha, alpha, this.isMaximum))
                    {
                        alpha = sampleAlpha;
                        alphaIndex = column;
                    }
                    if (IsPreferred(sampleRed, red, this.isMaximum))
                    {
                        red = sampleRed;
                        redIndex = column;
                    }
                    if (IsPreferred(sampleGreen, green, this.isMaximum))
                    {
                        green = sampleGreen;
                        greenIndex = column;
                    }
                    if (IsPreferred(sampleBlue, blue, this.isMaximum))
                    {
                        blue = sampleBlue;
                        blueIndex = column;
                    }
                }
                // red >> 16 and green >> 8 undo the masking, giving channel values 0 to 255.
                BitmapPixelHelper.SetPixelAt(ref target, targetIndex++, Color.FromArgb(alpha, red >> 16, green >> 8, blue));

                // Columns 1 to radiusX each add column + radiusX into slots radiusX + 1 to 2 *
                // radiusX with nothing leaving; afterwards the ring holds columns 0 to 2 * radiusX
                // with oldest still 0.
                for (int column = 1; column <= this.radiusX; column++)
                {
                    int pixel = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(source, sourceIndex++));
                    alpha = alphaWindow[alphaIndex];
                    sampleAlpha = (int)(Convert.ToUInt32(pixel) >> 24);
                    alphaWindow[column + this.radiusX] = sampleAlpha;
                    if (IsPreferred(sampleAlpha, alpha, this.isMaximum))
                    {
                        alpha = sampleAlpha;
                        alphaIndex = column + this.radiusX;
                    }
                    red = redWindow[redIndex];
                    sampleRed = pixel & 0xff0000;
                    redWindow[column + this.radiusX] = sampleRed;
                    if (IsPreferred(sampleRed, red, this.isMaximum))
                    {
                        red = sampleRed;
                        redIndex = column + this.radiusX;
                    }
                    green = greenWindow[greenIndex];
                    sampleGreen = pixel & 0xff00;
                    greenWindow[column + this.radiusX] = sampleGreen;
                    if (IsPreferred(sampleGreen, green, this.isMaximum))
                    {
                        green = sampleGreen;
                        greenIndex = column + this.radiusX;
                    }
                    blue = blueWindow[blueIndex];
                    sampleBlue = pixel & 0xff;
                    blueWindow[column + this.radiusX] = sampleBlue;
                    if (IsPreferred(sampleBlue, blue, this.isMaximum))
                    {
                        blue = sampleBlue;
                        blueIndex = column + this.radiusX;
                    }
                    BitmapPixelHelper.SetPixelAt(ref target, targetIndex++, Color.FromArgb((int)(byte)alpha, (int)(byte)(red >> 16), (int)(byte)(green >> 8), (int)(byte)blue));
                }

                // Steady state: each column reads column + radiusX, which overwrites slot oldest,
                // holding column - radiusX - 1, the sample leaving. For radiusX 2 at column 3,
                // pixel 5 replaces pixel 0 in slot 0 and the window becomes pixels 1 to 5.
                for (int column = this.radiusX + 1; column <= width - 1 - this.radiusX; column++)
                {
                    int pixel = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(source, sourceIndex++));
                    sampleAlpha = (int)(Convert.ToUInt32(pixel) >> 24);
                    sampleRed = pixel & 0xff0000;
                    sampleGreen = pixel & 0xff00;
                    sampleBlue = pixel & 0xff;
                    // The slot is overwritten before the checks, so a rescan already sees the new
                    // sample.
                    alphaWindow[oldest] = sampleAlpha;
                    redWindow[oldest] = sampleRed;
                    greenWindow[oldest] = sampleGreen;
                    blueWindow[oldest] = sampleBlue;
                    // When the evicted slot held the extreme, every slot is rescanned; otherwise
                    // only the new sample is compared with the kept extreme.
                    if (alphaIndex == oldest)
                    {
                        // The full rescan starts from slot 0 rather than from oldest, so slot
                        // number, not arrival order, decides ties: the higher slot wins.
                        alpha = alphaWindow[0];
                        alphaIndex = 0;
                        for (int slot = 1; slot < this.windowWidth; slot++)
                        {
                            sampleAlpha = alphaWindow[slot];
                            if (IsPreferred(sampleAlpha, alpha, this.isMaximum))
                            {
                                alpha = sampleAlpha;
                                alphaIndex = slot;
                            }
                        }
                    }
                    else
                    {
                        // The kept extreme's slot was not overwritten, so its value is still valid
                        // and only the new sample can beat it.
                        alpha = alphaWindow[alphaIndex];
                        if (IsPreferred(sampleAlpha, alpha, this.isMaximum))
                        {
                            alpha = sampleAlpha;
                            alphaIndex = oldest;
                        }
                    }
                    if (redIndex == oldest)
                    {
                        red = redWindow[0];
                        redIndex = 0;
                        for (int slot = 1; slot < this.windowWidth; slot++)
                        {
                            sampleRed = redWindow[slot];
                            if (IsPreferred(sampleRed, red, this.isMaximum))
                            {
                                red = sampleRed;
                                redIndex = slot;
                            }
                        }
                    }
                    else
                    {
                        red = redWindow[redIndex];
                        if (IsPreferred(sampleRed, red, this.isMaximum))
                        {
                            red = sampleRed;
                            redIndex = oldest;
                        }
                    }
                    if (greenIndex == oldest)
                    {
                        green = greenWindow[0];
                        greenIndex = 0;
                        for (int slot = 1; slot < this.windowWidth; slot++)
                        {
                            sampleGreen = greenWindow[slot];
                            if (IsPreferred(sampleGreen, green, this.isMaximum))
                            {
                                green = sampleGreen;
                                greenIndex = slot;
                            }
                        }
                    }
                    else
                    {
                        green = greenWindow[greenIndex];
                        if (IsPreferred(sampleGreen, green, this.isMaximum))
                        {
                            green = sampleGreen;
                            greenIndex = oldest;
                        }
                    }
                    if (blueIndex == oldest)
                    {
                        blue = blueWindow[0];
                        blueIndex = 0;
                        for (int slot = 1; slot < this.windowWidth; slot++)
                        {
                            sampleBlue = blueWindow[slot];
                            if (IsPreferred(sampleBlue, blue, this.isMaximum))
                            {
                                blue = sampleBlue;
                                blueIndex = slot;
                            }
                        }
                    }
                    else
                    {
                        blue = blueWindow[blueIndex];
                        if (IsPreferred(sampleBlue, blue, this.isMaximum))
                        {
                            blue = sampleBlue;
                            blueIndex = oldest;
                        }
                    }
                    BitmapPixelHelper.SetPixelAt(ref target, targetIndex++, Color.FromArgb((int)(byte)alpha, (int)(byte)(red >> 16), (int)(byte)(green >> 8), (int)(byte)blue));
                    // After the last steady column oldest points at the slot holding column width
                    // - 2 * radiusX - 1, the first one the tail drops.
                    oldest = (oldest + 1) % this.windowWidth;
                }

                // newest is the slot just before oldest, holding the row's last pixel; with oldest
                // 0 it wraps to windowWidth - 1.
                int newest = oldest == 0 ? this.windowWidth - 1 : oldest - 1;
                // Counts the samples left after the next drop, starting at 2 * radiusX and falling
                // by one per tail column.
                int remaining = this.windowWidth - 1;
                // Tail columns width - radiusX to width - 1 add nothing and lose the oldest slot.
                // A channel whose extreme was there restarts from the newest slot and RescanRing
                // covers remaining - 1 more slots from next, so all remaining samples are checked;
                // for radiusX 2 the first tail column checks 4 slots, the second 3.
                for (int column = width - this.radiusX; column < width; column++)
                {
                    int next = (oldest + 1) % this.windowWidth;
                    if (alphaIndex == oldest)
                    {
                        alpha = alphaWindow[newest];
                        int position = next;
                        RescanRing(remaining, ref sampleAlpha, ref alphaWindow, ref position, ref alpha, ref alphaIndex, this.windowWidth);
                    }
                    if (redIndex == oldest)
                    {
                        red = redWindow[newest];
                        int position = next;
                        RescanRing(remaining, ref sampleRed, ref redWindow, ref position, ref red, ref redIndex, this.windowWidth);
                    }
                    if (greenIndex == oldest)
                    {
                        green = greenWindow[newest];
                        int position = next;
                        RescanRing(remaining, ref sampleGreen, ref greenWindow, ref position, ref green, ref greenIndex, this.windowWidth);
                    }
                    if (blueIndex == oldest)
                    {
                        blue = blueWindow[newest];
                        int position = next;
                        RescanRing(remaining, ref sampleBlue, ref blueWindow, ref position, ref blue, ref blueIndex, this.windowWidth);
                    }
                    BitmapPixelHelper.SetPixelAt(ref target, targetIndex++, Color.FromArgb((int)(byte)alpha, (int)(byte)(red >> 16), (int)(byte)(green >> 8), (int)(byte)blue));
                    oldest = (oldest + 1) % this.windowWidth;
                    remaining--;
                }
            }
        }

        // The vertical pass repeats the horizontal phases on target's columns; heights below 2 *
        // radiusY + 1 go to FilterColumnsNarrow.
        if (height <= 2 * this.radiusY)
        {
            FilterColumnsNarrow(source, target);
        }
        else
        {
            int[] alphaWindow = new int[this.windowHeight];
            int[] redWindow = new int[this.windowHeight];
            int[] greenWindow = new int[this.windowHeight];
            int[] blueWindow = new int[this.windowHeight];
            for (int column = 0; column < width; column++)
            {
                // Each column is read from target and rewritten in place. Reads run ahead of
                // writes and the ring keeps every sample still needed, so overwriting a row never
                // changes a later result.
                targetIndex = column;
                int readIndex = column;
                oldest = 0;
                alphaIndex = 0;
                redIndex = 0;
                greenIndex = 0;
                blueIndex = 0;
                int first = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(target, readIndex));
                readIndex += targetStride;
                alpha = (int)(Convert.ToUInt32(first) >> 24);
                red = first & 0xff0000;
                green = first & 0xff00;
                blue = first & 0xff;
                alphaWindow[0] = alpha;
                redWindow[0] = red;
                greenWindow[0] = green;
                blueWindow[0] = blue;
                for (int row = 1; row <= this.radiusY; row++)
                {
                    int pixel = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(target, readIndex));
                    readIndex += targetStride;
                    sampleAlpha = (int)(Convert.ToUInt32(pixel) >> 24);
                    sampleRed = pixel & 0xff0000;
                    sampleGreen = pixel & 0xff00;
                    sampleBlue = pixel & 0xff;
                    alphaWindow[row] = sampleAlpha;
                    redWindow[row] = sampleRed;
                    greenWindow[row] = sampleGreen;
                    blueWindow[row] = sampleBlue;
                    if (IsPreferred(sampleAlpha, alpha, this.isMaximum))
                    {
                        alpha = sampleAlpha;
                        alphaIndex = row;
                    }
                    if (IsPreferred(sampleRed, red, this.isMaximum))
                    {
                        red = sampleRed;
                        redIndex = row;
                    }
                    if (IsPreferred(sampleGreen, green, this.isMaximum))
                    {
                        green = sampleGreen;
                        greenIndex = row;
                    }
                    if (IsPreferred(sampleBlue, blue, this.isMaximum))
                    {
                        blue = sampleBlue;
                        blueIndex = row;
                    }
                }
                // Row 0 gets the extreme of rows 0 to radiusY.
                BitmapPixelHelper.SetPixelAt(ref target, targetIndex, Color.FromArgb(alpha, red >> 16, green >> 8, blue));
                targetIndex += target.Width;

                // Rows 1 to radiusY fill slots radiusY + 1 to 2 * radiusY while only gaining
                // samples.
                for (int row = 1; row <= this.radiusY; row++)
                {
                    int slot = row + this.radiusY;
                    int pixel = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(target, readIndex));
                    readIndex += targetStride;
                    alpha = alphaWindow[alphaIndex];
                    sampleAlpha = (int)(Convert.ToUInt32(pixel) >> 24);
                    alphaWindow[slot] = sampleAlpha;
                    if (IsPreferred(sampleAlpha, alpha, this.isMaximum))
                    {
                        alpha = sampleAlpha;
                        alphaIndex = slot;
                    }
                    red = redWindow[redIndex];
                    sampleRed = pixel & 0xff0000;
                    redWindow[slot] = sampleRed;
                    if (IsPreferred(sampleRed, red, this.isMaximum))
                    {
                        red = sampleRed;
                        redIndex = slot;
                    }
                    green = greenWindow[greenIndex];
                    sampleGreen = pixel & 0xff00;
                    greenWindow[slot] = sampleGreen;
                    if (IsPreferred(sampleGreen, green, this.isMaximum))
                    {
                        green = sampleGreen;
                        greenIndex = slot;
                    }
                    blue = blueWindow[blueIndex];
                    sampleBlue = pixel & 0xff;
                    blueWindow[slot] = sampleBlue;
                    if (IsPreferred(sampleBlue, blue, this.isMaximum))
                    {
                        blue = sampleBlue;
                        blueIndex = slot;
                    }
                    BitmapPixelHelper.SetPixelAt(ref target, targetIndex, Color.FromArgb((int)(byte)alpha, (int)(byte)(red >> 16), (int)(byte)(green >> 8), (int)(byte)blue));
                    targetIndex += targetStride;
                }

                // Steady rows read row + radiusY into slot oldest, which held row - radiusY - 1,
                // and rescan the ring only when that slot held a channel's extreme.
                for (int row = this.radiusY + 1; row <= height - 1 - this.radiusY; row++)
                {
                    int pixel = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(target, readIndex));
                    readIndex += targetStride;
                    sampleAlpha = (int)(Convert.ToUInt32(pixel) >> 24);
                    sampleRed = pixel & 0xff0000;
                    sampleGreen = pixel & 0xff00;
                    sampleBlue = pixel & 0xff;
                    alphaWindow[oldest] = sampleAlpha;
                    redWindow[oldest] = sampleRed;
                    greenWindow[oldest] = sampleGreen;
                    blueWindow[oldest] = sampleBlue;
                    if (alphaIndex == oldest)
                    {
                        alpha = alphaWindow[0];
                        alphaIndex = 0;
                        // Slot 2 * radiusY is the last of the windowHeight slots, so this scans
                        // the whole ring.
                        for (int slot = 1; slot <= 2 * this.radiusY; slot++)
                        {
                            sampleAlpha = alphaWindow[slot];
                            if (IsPreferred(sampleAlpha, alpha, this.isMaximum))
                            {
                                alpha = sampleAlpha;
                                alphaIndex = slot;
                            }
                        }
                    }
                    else
                    {
                        alpha = alphaWindow[alphaIndex];
                        if (IsPreferred(sampleAlpha, alpha, this.isMaximum))
                        {
                            alpha = sampleAlpha;
                            alphaIndex = oldest;
                        }
                    }
                    if (redIndex == oldest)
                    {
                        red = redWindow[0];
                        redIndex = 0;
                        for (int slot = 1; slot <= 2 * this.radiusY; slot++)
                        {
                            sampleRed = redWindow[slot];
                            if (IsPreferred(sampleRed, red, this.isMaximum))
                            {
                                red = sampleRed;
                                redIndex = slot;
                            }
                        }
                    }
                    else
                    {
                        red = redWindow[redIndex];
                        if (IsPreferred(sampleRed, red, this.isMaximum))
                        {
                            red = sampleRed;
                            redIndex = oldest;
                        }
                    }
                    if (greenIndex == oldest)
                    {
                        green = greenWindow[0];
                        greenIndex = 0;
                        for (int slot = 1; slot <= 2 * this.radiusY; slot++)
                        {
                            sampleGreen = greenWindow[slot];
                            if (IsPreferred(sampleGreen, green, this.isMaximum))
                            {
                                green = sampleGreen;
                                greenIndex = slot;
                            }
                        }
                    }
                    else
                    {
                        green = greenWindow[greenIndex];
                        if (IsPreferred(sampleGreen, green, this.isMaximum))
                        {
                            green = sampleGreen;
                            greenIndex = oldest;
                        }
                    }
                    if (blueIndex == oldest)
                    {
                        blue = blueWindow[0];
                        blueIndex = 0;
                        for (int slot = 1; slot <= 2 * this.radiusY; slot++)
                        {
                            sampleBlue = blueWindow[slot];
                            if (IsPreferred(sampleBlue, blue, this.isMaximum))
                            {
                                blue = sampleBlue;
                                blueIndex = slot;
                            }
                        }
                    }
                    else
                    {
                        blue = blueWindow[blueIndex];
                        if (IsPreferred(sampleBlue, blue, this.isMaximum))
                        {
                            blue = sampleBlue;
                            blueIndex = oldest;
                        }
                    }
                    BitmapPixelHelper.SetPixelAt(ref target, targetIndex, Color.FromArgb((int)(byte)alpha, (int)(byte)(red >> 16), (int)(byte)(green >> 8), (int)(byte)blue));
                    targetIndex += targetStride;
                    oldest = (oldest + 1) % this.windowHeight;
                }

                // newest is the slot before oldest, holding the column's last pixel; 2 * radiusY
                // is the top slot.
                int newest = oldest == 0 ? 2 * this.radiusY : oldest - 1;
                int remaining = this.windowHeight - 1;
                // Tail rows shrink the window as in the horizontal pass: remaining starts at 2 *
                // radiusY, and a channel whose extreme leaves is rescanned from newest plus
                // remaining - 1 ring slots.
                for (int row = height - this.radiusY; row < height; row++)
                {
                    int next = (oldest + 1) % this.windowHeight;
                    if (alphaIndex == oldest)
                    {
                        alpha = alphaWindow[newest];
                        int position = next;
                        RescanRing(remaining, ref sampleAlpha, ref alphaWindow, ref position, ref alpha, ref alphaIndex, this.windowHeight);
                    }
                    if (redIndex == oldest)
                    {
                        red = redWindow[newest];
                        int position = next;
                        RescanRing(remaining, ref sampleRed, ref redWindow, ref position, ref red, ref redIndex, this.windowHeight);
                    }
                    if (greenIndex == oldest)
                    {
                        green = greenWindow[newest];
                        int position = next;
                        RescanRing(remaining, ref sampleGreen, ref greenWindow, ref position, ref green, ref greenIndex, this.windowHeight);
                    }
                    if (blueIndex == oldest)
                    {
                        blue = blueWindow[newest];
                        int position = next;
                        RescanRing(remaining, ref sampleBlue, ref blueWindow, ref position, ref blue, ref blueIndex, this.windowHeight);
                    }
                    BitmapPixelHelper.SetPixelAt(ref target, targetIndex, Color.FromArgb((int)(byte)alpha, (int)(byte)(red >> 16), (int)(byte)(green >> 8), (int)(byte)blue));
                    targetIndex += targetStride;
                    oldest = (oldest + 1) % this.windowHeight;
                    remaining--;
                }
            }
        }

        // The bitmap passed in as target, now holding both passes.
        return target;
    }
}
