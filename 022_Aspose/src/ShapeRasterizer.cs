/*
 * Draws a preview of a shape into a pixel buffer by picking the first scale step whose size fits
 * inside the target, then copying or alpha-blending that step's packed pattern into the part of
 * the buffer that overlaps the pattern's bounds. When no step fits, it instead draws both
 * diagonals of the target as dashed lines alternating white and black, snapped to the palette if
 * one is given. The same selection logic is repeated for a Bitmap, an int ARGB list, a long pixel
 * array and raw packed bytes, each with matching copy, blend and line helpers. A RegionCache, when
 * given, is passed the target area before copied patterns or dashed lines change it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Aspose.PSD;

using Rectangle = Aspose.PSD.Rectangle;

/// <summary>
/// Renders scaled shape previews into pixel buffers.
/// </summary>
internal sealed partial class ShapeRasterizer
{
    /// <summary>
    /// Candidate patterns are tried in array order, and the first whose width and height both fit
    /// inside the target is used, so earlier entries win over later ones when several fit.
    /// </summary>
    private readonly ScaleStep[] scaleSteps;

    private readonly CurveRenderer2 curveRenderer = new CurveRenderer2();
    private readonly SolidRenderer solidRenderer = new SolidRenderer();
    private readonly ColorRenderer colorRenderer = new ColorRenderer();

    /// <summary>
    /// Initializes a new instance of the <see cref="ShapeRasterizer"/> class with the default set of scale steps.
    /// </summary>
    public ShapeRasterizer()
    {
        // The default order tries the color renderer, then the solid renderer, then the curve
        // renderer; these are the same instances held in the fields above.
        this.scaleSteps = new ScaleStep[] { this.colorRenderer, this.solidRenderer, this.curveRenderer };
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ShapeRasterizer"/> class with a single scale step.
    /// </summary>
    /// <param name="step">
    /// The scale step.
    /// </param>
    public ShapeRasterizer(ScaleStep step)
    {
        // A single-step rasterizer either draws that step or, when the target is smaller than it,
        // falls back to the dashed cross.
        this.scaleSteps = new[] { step };
    }

    /// <summary>
    /// Gets the set of scale steps used by this rasterizer.
    /// </summary>
    /// <returns>
    /// The scale steps.
    /// </returns>
    public ScaleStep[] GetScaleSteps() => this.scaleSteps;

    /// <summary>
    /// Gets the bounds of the first scale step that fits into the given bounds.
    /// </summary>
    /// <param name="bounds">
    /// The bounds.
    /// </param>
    /// <returns>
    /// The bounds of the fitting step, or the given bounds if none fits.
    /// </returns>
    public Rectangle FitRectangle(Rectangle bounds)
    {
        // When no step fits, the input rectangle is returned unchanged, position included; a
        // fitting step instead yields a rectangle at the origin sized to the step. For example,
        // bounds of 100x60 and a first step of 64x48 give (0,0,64,48).
        var patternBounds = bounds;

        foreach (var step in this.scaleSteps)
        {
            // Both dimensions must be at least the step's size, and equality counts as fitting.
            if (bounds.Width >= step.GetWidth() && bounds.Height >= step.GetHeight())
            {
                patternBounds = new Rectangle(0, 0, step.GetWidth(), step.GetHeight());
                break;
            }
        }

        return patternBounds;
    }

    /// <summary>
    /// Gets the bounds of the first scale step that fits into the given bounds.
    /// </summary>
    /// <param name="bounds">
    /// The bounds.
    /// </param>
    /// <param name="fittingStep">
    /// The fitting step, or null if none fits.
    /// </param>
    /// <returns>
    /// The bounds of the fitting step, or the given bounds if none fits.
    /// </returns>
    public Rectangle FitRectangleWithStep(Rectangle bounds, out ScaleStep fittingStep)
    {
        var patternBounds = bounds;
        // Stays null when no step fits, which callers use to choose the dashed fallback.
        fittingStep = null;

        foreach (var step in this.scaleSteps)
        {
            if (bounds.Width >= step.GetWidth() && bounds.Height >= step.GetHeight())
            {
                fittingStep = step;
                patternBounds = new Rectangle(0, 0, step.GetWidth(), step.GetHeight());
                break;
            }
        }

        return patternBounds;
    }

    public void RenderBitmap(Bitmap preview, IColorPalette colorPalette, RegionCache patchReporter)
    {
        ScaleStep fittingStep;
        // The preview's full size picks the step, so full is either the step's size at the origin
        // or, if nothing fits, the whole preview.
        var full = this.FitRectangleWithStep(new Rectangle(0, 0, preview.Width, preview.Height), out fittingStep);
        // One int per pixel of full, row by row, so the helpers below can index it as y *
        // full.Width + x.
        var array = new int[full.Width * full.Height];

        // Reading the existing pixels first lets the blend mix over them, and pixels outside the
        // pattern keep their values when the buffer is written back.
        BitmapUtilities.ReadPixelsInRect(preview, array, full);

        if (fittingStep != null)
        {
            // Blended steps composite over the existing pixels using the step's alpha; other steps
            // overwrite them with the unpacked pattern.
            if (fittingStep.IsBlended())
            {
                BlendPatternPixels(full, array, fittingStep.GetBounds(), fittingStep.GetAlpha(), fittingStep.GetData(), colorPalette, patchReporter);
            }
            else
            {
                CopyPatternPixels(full, array, fittingStep.GetBounds(), fittingStep.GetAlpha(), fittingStep.GetData(), colorPalette, patchReporter);
            }
        }
        else
        {
            // With no fitting step, full covers the whole preview, so these two calls draw
            // corner-to-corner diagonals that form an X.
            DrawDashedLine(0, 0, preview.Width - 1, preview.Height - 1, full, colorPalette, array);
            DrawDashedLine(preview.Width - 1, 0, 0, preview.Height - 1, full, colorPalette, array);
        }

        // Writes the buffer back to the same rectangle, passing the palette along.
        BitmapUtilities.WritePixels(preview, array, full, colorPalette);
    }

    /// <summary>
    /// The step is chosen against rectangle's size, not area's; area is the part of the target that
    /// output holds, row-major with area.Width entries per row, and the pattern or lines land only
    /// where they overlap it.
    /// </summary>
    public void RenderPixels(IList<int> output, Rectangle area, IObjectWithBounds rectangle, IColorPalette colorPalette, RegionCache patchReporter)
    {
        // Null is rejected up front because its Width and Height are needed to choose a step.
        if (rectangle == null)
        {
            throw new ArgumentNullException("rectangle");
        }

        bool written = false;
        foreach (var step in this.scaleSteps)
        {
            if (rectangle.Width >= step.GetWidth() && rectangle.Height >= step.GetHeight())
            {
                if (step.IsBlended())
                {
                    BlendPatternPixels(area, output, step.GetBounds(), step.GetAlpha(), step.GetData(), colorPalette, patchReporter);
                }
                else
                {
                    CopyPatternPixels(area, output, step.GetBounds(), step.GetAlpha(), step.GetData(), colorPalette, patchReporter);
                }

                written = true;
                break;
            }
        }

        if (!written)
        {
            // In the fallback the reporter is called before the lines are drawn, so it gets the
            // area as it was.
            if (patchReporter != null)
            {
                patchReporter.WriteIfChanged(area, output);
            }

            // The cross is drawn in the object's own coordinates, from (0,0) to (Width-1,
            // Height-1) and its mirror, and DrawDashedLine skips points that lie outside area.
            DrawDashedLine(0, 0, rectangle.Width - 1, rectangle.Height - 1, area, colorPalette, output);
            DrawDashedLine(rectangle.Width - 1, 0, 0, rectangle.Height - 1, area, colorPalette, output);
        }
    }

    /// <summary>
    /// Uses the same selection and fallback as RenderPixels, but for a buffer holding one long per
    /// pixel; the reporter gets the area through its Int64 method instead.
    /// </summary>
    public void RenderLongPixels(long[] output, Rectangle area, IObjectWithBounds rectangle, IColorPalette colorPalette, RegionCache patchReporter)
    {
        if (rectangle == null)
        {
            throw new ArgumentNullException("rectangle");
        }

        bool written = false;
        foreach (var step in this.scaleSteps)
        {
            if (rectangle.Width >= step.GetWidth() && rectangle.Height >= step.GetHeight())
            {
                if (step.IsBlended())
                {
                    BlendPatternPixels(area, output, step.GetBounds(), step.GetAlpha(), step.GetData(), colorPalette, patchReporter);
                }
                else
                {
                    CopyPatternPixels(area, output, step.GetBounds(), step.GetAlpha(), step.GetData(), colorPalette, patchReporter);
                }

                written = true;
                break;
            }
        }

        if (!written)
        {
            if (patchReporter != null)
            {
                patchReporter.UpdateInt64Region(area, output);
            }

            DrawDashedLine(0, 0, rectangle.Width - 1, rectangle.Height - 1, area, colorPalette, output);
            DrawDashedLine(rectangle.Width - 1, 0, 0, rectangle.Height - 1, area, colorPalette, output);
        }
    }

    /// <summary>
    /// Uses the same selection as RenderPixels, but the target is a packed byte buffer whose layout
    /// (bits per pixel, row length, pixel format) comes from settings; container is passed through
    /// to the raw-data helpers.
    /// </summary>
    public void RenderRawData(byte[] data, RawDataSettings settings, Rectangle area, IObjectWithBounds rectangle, RegionCache patchReporter, object container)
    {
        if (rectangle == null)
        {
            throw new ArgumentNullException("rectangle");
        }

        bool written = false;
        foreach (var step in this.scaleSteps)
        {
            if (rectangle.Width >= step.GetWidth() && rectangle.Height >= step.GetHeight())
            {
                if (step.IsBlended())
                {
                    BlendPatternRawData(area, data, settings, step.GetBounds(), step.GetAlpha(), step.GetData(), patchReporter);
                }
                else
                {
                    CopyPatternRawData(area, data, settings, step.GetBounds(), step.GetAlpha(), step.GetData(), patchReporter, container);
                }

                written = true;
                break;
            }
        }

        if (!written)
        {
            if (patchReporter != null)
            {
                patchReporter.UpdateRawData(data, area, settings);
            }

            DrawDashedLine(0, 0, rectangle.Width - 1, rectangle.Height - 1, area, data, settings, container);
            DrawDashedLine(rectangle.Width - 1, 0, 0, rectangle.Height - 1, area, data, settings, container);
        }
    }

    /// <summary>
    /// Walks a Bresenham line from (x0,y0) to (x1,y1) and writes only points inside output, at (x -
    /// output.Left) + (y - output.Top) * output.Width, coloring each by the parity of its rounded
    /// distance to the end point measured in units of segmentLengh.
    /// </summary>
    private static void DrawDashedLine(int x0, int y0, int x1, int y1, Rectangle output, IColorPalette colorPalette, IList<int> array)
    {
        int deltaX = Math.Abs(x1 - x0);
        int deltaY = Math.Abs(y1 - y0);
        long error, doubledError;
        int itemIndex;

        int stepX = x0 < x1 ? 1 : -1;
        int stepY = y0 < y1 ? 1 : -1;
        // error tracks how far the x and y progress have drifted apart; each turn the two tests
        // below step x, y or both, which covers lines in any direction.
        error = deltaX - deltaY;
        int spanX = Math.Abs(x0 - x1) + 1;
        int spanY = Math.Abs(y0 - y1) + 1;

        int k = Math.Max(spanX, spanY);
        double diagonal = Math.Sqrt(spanX * spanX + spanY * spanY);
        // segmentLengh is the average distance between consecutive points. Example: (0,0) to (3,3)
        // gives spans 4 and 4, a diagonal of sqrt(32) ≈ 5.657 and segmentLengh ≈ 1.414, so (0,0)
        // is 3 units from the end (odd, color2) and (1,1) is 2 units (even, color1), and the
        // colors alternate at each point.
        double segmentLengh = diagonal / k;

        int color1 = ColorConversionHelper.WhiteArgb();
        int color2 = ColorConversionHelper.BlackArgb();
        // With a palette, white and black are replaced by their nearest palette entries so the
        // written values exist in it.
        if (colorPalette != null)
        {
            var colorIndex = colorPalette.GetNearestColorIndex(color1);
            color1 = colorPalette.GetArgb32Color(colorIndex);
            var colorIndex2 = colorPalette.GetNearestColorIndex(color2);
            color2 = colorPalette.GetArgb32Color(colorIndex2);
        }

        while (true)
        {
            if (output.Contains(x0, y0))
            {
                int offsetX = x0 - x1;
                int offsetY = y0 - y1;
                // Adding 0.5 before truncating rounds the non-negative distance to the nearest
                // whole unit.
                int dotIndex = (int)(Math.Sqrt((offsetX * offsetX) + (offsetY * offsetY)) / segmentLengh + 0.5);
                itemIndex = (x0 - output.Left) + ((y0 - output.Top) * output.Width);
                array[itemIndex] = dotIndex % 2 == 0 ? color1 : color2;
            }

            // The end point is written before this test, so both ends are drawn and a zero-length
            // line writes one point.
            if (x0 == x1 && y0 == y1)
            {
                return;
            }

            doubledError = error * 2;
            if (doubledError > -deltaY)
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
    /// Uses the same walk and dash coloring as the int overload; white and black are expanded once
    /// to the long pixel form before the loop.
    /// </summary>
    private static void DrawDashedLine(int x0, int y0, int x1, int y1, Rectangle output, IColorPalette colorPalette, long[] array)
    {
        int deltaX = Math.Abs(x1 - x0);
        int deltaY = Math.Abs(y1 - y0);
        long error, doubledError;
        int itemIndex;

        int stepX = x0 < x1 ? 1 : -1;
        int stepY = y0 < y1 ? 1 : -1;
        error = deltaX - deltaY;
        int spanX = Math.Abs(x0 - x1) + 1;
        int spanY = Math.Abs(y0 - y1) + 1;

        int k = Math.Max(spanX, spanY);
        double diagonal = Math.Sqrt(spanX * spanX + spanY * spanY);
        double segmentLengh = diagonal / k;

        int color1 = ColorConversionHelper.WhiteArgb();
        int color2 = ColorConversionHelper.BlackArgb();
        if (colorPalette != null)
        {
            var colorIndex = colorPalette.GetNearestColorIndex(color1);
            color1 = colorPalette.GetArgb32Color(colorIndex);
            var colorIndex2 = colorPalette.GetNearestColorIndex(color2);
            color2 = colorPalette.GetArgb32Color(colorIndex2);
        }

        // The expansion happens after palette snapping, so the long values match the palette
        // colors.
        long c3 = ColorConversionHelper.ExpandArgb(color1);
        long c4 = ColorConversionHelper.ExpandArgb(color2);

        while (true)
        {
            if (output.Contains(x0, y0))
            {
                int offsetX = x0 - x1;
                int offsetY = y0 - y1;
                var dotIndex = (int)(Math.Sqrt((offsetX * offsetX) + (offsetY * offsetY)) / segmentLengh + 0.5);
                itemIndex = (x0 - output.Left) + ((y0 - output.Top) * output.Width);
                array[itemIndex] = dotIndex % 2 == 0 ? c3 : c4;
            }

            if (x0 == x1 && y0 == y1)
            {
                return;
            }

            doubledError = error * 2;
            if (doubledError > -deltaY)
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
    /// Uses the same Bresenham walk and dash rule, but writes into packed rows of data: each pixel
    /// takes settings.PixelDataFormat.BitsPerPixel bits, rows are settings.LineSize bytes apart,
    /// and the buffer's first byte in each row corresponds to output.Left.
    /// </summary>
    private static void DrawDashedLine(int x0, int y0, int x1, int y1, Rectangle output, byte[] data, RawDataSettings settings, object container)
    {
        int dotIndex, offsetX, offsetY, k;
        long error;
        int t, index, c;
        int shift1, byteData2, wbits;
        int[] itemData;
        byte[][] colorsData;

        int deltaX = Math.Abs(x1 - x0);
        int deltaY = Math.Abs(y1 - y0);
        int stepX = x0 < x1 ? 1 : -1;
        int stepY = y0 < y1 ? 1 : -1;
        error = deltaX - deltaY;
        itemData = null;
        colorsData = null;
        wbits = settings.PixelDataFormat.BitsPerPixel;
        // CMYK formats get two full per-channel byte patterns built from white and black, written
        // one byte per channel; other formats get two packed color values that are written bit by
        // bit.
        if (settings.PixelDataFormat == PixelDataFormat.Cmyk || settings.PixelDataFormat == PixelDataFormat.Cmyka)
        {
            colorsData = PaletteRowExpander.BuildPixelPatterns(ColorConversionHelper.WhiteArgb(), ColorConversionHelper.BlackArgb(), 255, settings, container);
        }
        else
        {
            itemData = PaletteRowExpander.GetColorRange(255, settings, container);
            shift1 = 32 - wbits;
            // Shifting left by 32 - wbits puts the color's bits at the top of the int, so the
            // write loop can take them from the most significant end. For wbits 4, a value of 0xA
            // becomes 0xA0000000.
            itemData[0] = itemData[0] << shift1;
            itemData[1] = itemData[1] << shift1;
        }

        int lineSize = settings.LineSize;
        int top = output.Top;
        // This is the byte offset of output.Left within a full row, and subtracting it makes index
        // relative to the buffer's first column.
        int leftByteOffset = output.Left * wbits / 8;

        int spanX = Math.Abs(x0 - x1) + 1;
        int spanY = Math.Abs(y0 - y1) + 1;

        k = Math.Max(spanX, spanY);
        double diagonal = Math.Sqrt(spanX * spanX + spanY * spanY);
        double segmentLengh = diagonal / k;
        while (true)
        {
            if (output.Contains(x0, y0))
            {
                offsetX = x0 - x1;
                offsetY = y0 - y1;
                int dotNumber = (int)(Math.Sqrt(offsetX * offsetX + offsetY * offsetY) / segmentLengh + 0.5);
                // The parity of the rounded distance selects the first color entry for even
                // distances and the second for odd ones.
                int f70_temp = dotNumber % 2;
                int f72_temp = 1;
                if (f70_temp == 0)
                {
                    f72_temp = 0;
                }

                dotIndex = f72_temp;
                t = x0 * wbits;
                // index is the byte that holds the pixel's first bit, and c below is that bit's
                // position within the byte, counted from the most significant end.
                index = ((y0 - top) * lineSize) + (t / 8) - leftByteOffset;
                int f81_temp = x0 * wbits;
                int totalBitsPerRow = wbits;
                c = f81_temp % 8;
                // The first byte can take at most 8 - c bits; later bytes take up to 8 each until
                // all wbits are written.
                int bitsToWrite = Math.Min(8 - c, totalBitsPerRow);
                int numberOfBitsToShift = 8 - c;
                if (itemData != null)
                {
                    byteData2 = itemData[dotIndex];
                    // Example with wbits 1 and x0 5: c is 5, one bit is written,
                    // numberOfBitsToShift is 3, the top three bits are shifted down, and the mask
                    // (0b111 with its low two bits cleared) is 0b100, so only bit 2 of the byte
                    // changes. With wbits 24 and c 0, the loop writes three whole bytes, most
                    // significant first.
                    while (bitsToWrite > 0)
                    {
                        int shift = 32 - numberOfBitsToShift;
                        // The arithmetic shift can bring in sign bits, but the mask built next
                        // keeps only the target bits.
                        int byteData1 = byteData2 >> shift;
                        int tempValue = (1 << numberOfBitsToShift) - 1;
                        int obj = ~((1 << numberOfBitsToShift - bitsToWrite) - 1);
                        tempValue &= obj;
                        byteData1 = byteData1 & tempValue;
                        // The inverted mask keeps the byte's other pixels intact while the new
                        // bits are merged in.
                        tempValue = ~tempValue;
                        int sourceByte = data[index];
                        sourceByte = sourceByte & tempValue;
                        sourceByte |= byteData1;
                        data[index] = (byte)sourceByte;
                        // The bits just written are dropped so the next byte takes the following
                        // bits from the top.
                        byteData2 = byteData2 << bitsToWrite;
                        numberOfBitsToShift = 8;
                        totalBitsPerRow -= bitsToWrite;
                        bitsToWrite = Math.Min(8, totalBitsPerRow);
                        index++;
                    }
                }
                else
                {
                    int channelCount = settings.PixelDataFormat.ChannelsCount;
                    var colors = colorsData[dotIndex];
                    for (int i = 0; i < channelCount; i++)
                    {
                        // One byte per channel is written from the pattern, starting at index.
                        data[index] = colors[i];
                        index++;
                    }
                }
            }

            if (x0 == x1 && y0 == y1)
            {
                return;
            }

            long doubledError = error * 2;
            if (doubledError > -deltaY)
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
    /// Composites the step pattern over dest inside the overlap of value (the area dest covers) and
    /// bounds (where the pattern sits). It uses one alpha for the whole pattern and each dest
    /// pixel's own alpha, then snaps the results to the palette when the palette has entries.
    /// </summary>
    private static void BlendPatternPixels(Rectangle value, IList<int> dest, Rectangle bounds, byte alpha, byte[] data, IColorPalette colorPalette, RegionCache patchReporter)
    {
        int index;
        CachedColorPalette blender;
        int destIndex;
        int sourceIndex;
        int rowStart;
        double alpha1, alpha2, inverseAlpha, resultAlpha;
        int a, r1, g1, b1;
        int fillColor;
        int row, column;
        int[] sourceArea;
        Rectangle intersection = Rectangle.Intersect(value, bounds);

        // Nothing is drawn when the overlap is empty or starts at a negative coordinate.
        if (intersection.X >= 0 && intersection.Y >= 0 && intersection.Width > 0 && intersection.Height > 0)
        {
            blender = null;
            // Transparent black is written where both alphas are zero; with a palette, it is first
            // replaced by the nearest entry.
            fillColor = 0;
            if (colorPalette != null && colorPalette.EntriesCount != 0)
            {
                blender = new CachedColorPalette(colorPalette);
                index = blender.GetNearestColorIndex(fillColor);
                fillColor = colorPalette.GetArgb32Color(index);
            }

            // No palette is given to the unpacker, so the source colors are blended first and only
            // the results are matched to the palette.
            var sourceReader = new IndexedBitUnpacker(alpha, data, bounds, null);

            if (patchReporter != null)
            {
                // This is called before any pixel changes, so the reporter sees the area's
                // previous contents.
                patchReporter.WriteIfChanged(value, dest);
            }

            Rectangle region = intersection;
            // Moving the overlap into value's coordinates gives the first dest index. For value
            // (10,10,100,50) and bounds (0,0,32,32), the overlap is (10,10,22,22) and rowStart is
            // 0.
            region.Offset(-value.X, -value.Y);
            rowStart = region.X + (region.Y * value.Width);
            // The unpacked overlap is read as rows of intersection.Width values, hence sourceIndex
            // = row * intersection.Width.
            sourceArea = sourceReader.Unpack(intersection);
            for (row = 0; row < intersection.Height; row++)
            {
                sourceIndex = row * intersection.Width;
                destIndex = rowStart;
                for (column = 0; column < intersection.Width; column++)
                {
                    int destColor = dest[destIndex];
                    a = (destColor >> 24) & 0xFF;
                    r1 = (destColor >> 16) & 0xFF;
                    g1 = (destColor >> 8) & 0xFF;
                    b1 = destColor & 0xFF;
                    alpha1 = alpha / 255.0;
                    alpha2 = a / 255.0;
                    inverseAlpha = 1 - alpha1;
                    // This is over compositing: resultAlpha = a1 + a2(1 - a1), and each channel is
                    // (src * a1 + dst * a2 * (1 - a1)) / resultAlpha. With alpha 128 over an
                    // opaque black pixel and a source red of 255, resultAlpha is 1 and red becomes
                    // 128. The source pixel's own alpha byte is not used.
                    resultAlpha = alpha1 + (alpha2 * inverseAlpha);
                    // When both alphas are zero, resultAlpha is zero; this test keeps the division
                    // from running and writes the fill color instead.
                    if (alpha != 0 || a != 0)
                    {
                        byte red = (byte)(((((sourceArea[sourceIndex] >> 16) & 0xFF) * alpha1) + (r1 * alpha2 * inverseAlpha)) / resultAlpha);
                        byte green = (byte)(((((sourceArea[sourceIndex] >> 8) & 0xFF) * alpha1) + (g1 * alpha2 * inverseAlpha)) / resultAlpha);
                        byte blue = (byte)((((sourceArea[sourceIndex] & 0xFF) * alpha1) + (b1 * alpha2 * inverseAlpha)) / resultAlpha);
                        int cc = ((byte)(resultAlpha * 255.0) << 24) | (red << 16) | (green << 8) | blue;

                        if (blender != null)
                        {
                            index = blender.GetNearestColorIndex(cc);
                            dest[destIndex] = colorPalette.GetArgb32Color(index);
                        }
                        else
                        {
                            dest[destIndex] = cc;
                        }
                    }
                    else if (blender != null)
                    {
                        index = blender.GetNearestColorIndex(fillColor);
                        dest[destIndex] = colorPalette.GetArgb32Color(index);
                    }
                    else
                    {
                        dest[destIndex] = fillColor;
                    }

                    destIndex++;
                    sourceIndex++;
                }

                // Moves to the next row of dest, whose rows are value.Width entries long, while
                // sourceIndex restarts each row at row * intersection.Width.
                rowStart += value.Width;
            }
        }
    }

    /// <summary>
    /// Overwrites the overlap of value and bounds with the pattern unpacked through the palette,
    /// copying one row of intersection.Width pixels at a time.
    /// </summary>
    private static void CopyPatternPixels(Rectangle value, IList<int> dest, Rectangle bounds, byte alpha, byte[] data, IColorPalette colorPalette, RegionCache patchReporter)
    {
        int destIndex, sourceIndex, startXOffset;
        Rectangle intersection = Rectangle.Intersect(value, bounds);

        if (intersection.X >= 0 && intersection.Y >= 0 && intersection.Width > 0 && intersection.Height > 0)
        {
            var reader = new IndexedBitUnpacker(alpha, data, bounds, colorPalette);

            destIndex = 0;
            if (patchReporter != null)
            {
                patchReporter.WriteIfChanged(value, dest);
            }

            Rectangle region = intersection;
            region.Offset(-value.X, -value.Y);
            // destIndex walks the unpacked rows, which are packed tightly, and sourceIndex walks
            // dest, whose rows are value.Width apart.
            sourceIndex = region.X + (region.Y * value.Width);
            var array = reader.Unpack(intersection);

            for (startXOffset = 0; startXOffset < intersection.Height; startXOffset++)
            {
                ArrayHelper2.Copy<int>(array, destIndex, dest, sourceIndex, intersection.Width);
                destIndex += intersection.Width;
                sourceIndex += value.Width;
            }
        }
    }

    /// <summary>
    /// Performs the same copy as the int overload, except that the unpacked colors are expanded to
    /// the long pixel form before copying.
    /// </summary>
    private static void CopyPatternPixels(Rectangle value, long[] dest, Rectangle bounds, byte alpha, byte[] data, IColorPalette colorPalette, RegionCache patchReporter)
    {
        int destIndex, sourceIndex, startXOffset;

        Rectangle intersection = Rectangle.Intersect(value, bounds);

        if (intersection.X >= 0 && intersection.Y >= 0 && intersection.Width > 0 && intersection.Height > 0)
        {
            var reader = new IndexedBitUnpacker(alpha, data, bounds, colorPalette);

            destIndex = 0;
            if (patchReporter != null)
            {
                patchReporter.UpdateInt64Region(value, dest);
            }

            Rectangle region = intersection;
            region.Offset(-value.X, -value.Y);
            sourceIndex = region.X + (region.Y * value.Width);
            var array = reader.Unpack(intersection);
            var array2 = ColorConversionHelper.ExpandArgbArray(array);

            for (startXOffset = 0; startXOffset < intersection.Height; startXOffset++)
            {
                Array.Copy(array2, destIndex, dest, sourceIndex, intersection.Width);
                destIndex += intersection.Width;
                sourceIndex += value.Width;
            }
        }
    }

    /// <summary>
    /// For raw bytes, PaletteRowExpander expands the pattern and writes it into dest, whose layout
    /// comes from settings; the reporter is given the whole area first.
    /// </summary>
    private static void CopyPatternRawData(Rectangle value, byte[] dest, RawDataSettings settings, Rectangle bounds, byte alpha, byte[] data, RegionCache patchReporter, object container)
    {
        Rectangle intersection = Rectangle.Intersect(value, bounds);

        if (intersection.X >= 0 && intersection.Y >= 0 && intersection.Width > 0 && intersection.Height > 0)
        {
            var reader = new PaletteRowExpander(alpha, data, bounds, settings, container);

            if (patchReporter != null)
            {
                patchReporter.UpdateRawData(dest, value, settings);
            }

            reader.WriteIndexedPixels(intersection, dest, value);
        }
    }
}
