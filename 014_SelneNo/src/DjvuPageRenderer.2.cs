/*
 * Renders DjVu pages into GammaResampler buffers and answers checks about them. RenderPage starts
 * from page.dlei and, when page.dldn() gives a layout, composites onto it with RenderDjvuPage.
 * That method paints palette color groups one at a time through RenderColorGroup, or resamples a
 * foreground through a mask. RenderPageToBuffer decodes the background through RenderBackground,
 * DecodeBackground and DecodeResampled. FindSubsampleFactor ties each layer's size to the page
 * size, and the rendering paths scale colors by the clamped ratio from ComputeGammaCorrection.
 */
using System.Collections.Generic;
using System.Text;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Djvu;

internal sealed class DjvuPageRenderer
{
    /// <summary>
    /// Returns false when page.dldy() is missing or gives a non-positive size, when page.dldn()
    /// gives no layout, or when neither the palette path nor the mask path can run.
    /// </summary>
    public static bool RenderDjvuPage(GammaResampler target, Bounds2 bounds, int subsample, double gamma, DjvuPage page)
    {
        if (page.dldy() == null)
        {
            return false;
        }
        int pageWidth = page.dldy().GetWidth();
        int pageHeight = page.dldy().GetHeight();
        if (pageWidth <= 0)
        {
            return false;
        }
        if (pageHeight <= 0)
        {
            return false;
        }
        double gammaCorrection = ComputeGammaCorrection(gamma, page);
        GridLayout layout = page.dldn();
        if (layout != null)
        {
            DjvuPalette palette = page.dldq();
            if (palette != null)
            {
                // pending is handed to page.dleg, and the loop below drains whatever layout item
                // indices it holds. Each RenderColorGroup call removes at least its first entry,
                // so the loop ends.
                List<int> pending = new List<int>();
                IndexedRaster shapeMask = page.dleg(bounds, subsample, 1, pending);
                PixelBufferBase colors;
                if (!CreatePaletteColors(target, palette, layout, shapeMask, gammaCorrection, out colors))
                {
                    return false;
                }
                while (pending.Count > 0)
                {
                    RenderColorGroup(target, bounds, subsample, palette, pending, layout, colors);
                }
                return true;
            }
            if (page.dldo() != null)
            {
                IndexedRaster mask = page.dlef(bounds, subsample, 1, null);
                if (mask != null)
                {
                    if (target != null)
                    {
                        GammaResampler foreground = page.dldr();
                        int foregroundWidth = foreground.GetWidth();
                        int foregroundHeight = foreground.GetHeight();
                        int factor = FindSubsampleFactor(pageWidth, pageHeight, foregroundWidth, foregroundHeight);
                        // FindSubsampleFactor returns 16 when no factor fits, so this range
                        // rejects a foreground whose size matches no reduction of the page.
                        if (factor < 1 || factor > 15)
                        {
                            return false;
                        }
                        target.ResampleInto(mask, foreground, factor, subsample, bounds, gammaCorrection);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Paints the items that share the color of pending[0]. The scan walks pending in order and
    /// stops at the first item whose second value is below the previous one. Each same-colored item
    /// is moved into group, and its page bounds are merged into groupBounds through bfjr. Items of
    /// other colors stay in pending for later calls.
    /// </summary>
    private static void RenderColorGroup(GammaResampler target, Bounds2 bounds, int subsample, DjvuPalette palette, List<int> pending, GridLayout layout, PixelBufferBase colors)
    {
        Bounds2 groupBounds = new Bounds2();
        List<int> group = new List<int>();
        int lastPosition = int.MinValue;
        int colorIndex = palette.GetIndices()[pending[0]];
        int colorOffset = colorIndex * colors.GetBitsPerPixel();
        for (int i = 0; i < pending.Count; i++)
        {
            int item = pending[i];
            PackedIndexState state = layout.GetItems()[item];
            if (state.GetSecondValue() < lastPosition)
            {
                break;
            }
            lastPosition = state.GetSecondValue();
            if (palette.GetIndices()[item] == colorIndex)
            {
                CloneableRecord shape = layout.GetChild(state.GetThirdValue());
                Bounds2 shapeBounds = new Bounds2(state.GetSecondValue(), state.GetFirstValue(), shape.GetPayload().GetWidth(), shape.GetPayload().GetHeight());
                groupBounds.bfjr(groupBounds, shapeBounds);
                group.Add(pending[i]);
                pending.RemoveAt(i);
                i--;
            }
        }
        // Scales the page-space bounds by subsample: the values read by bfja and bfji are floored,
        // and those read by bfiw and bfje are rounded up. With subsample 3, the value 10 floors to
        // 3 and rounds up to (10 + 2) / 3 = 4.
        groupBounds.bfjb(groupBounds.bfja() / subsample);
        groupBounds.bfjj(groupBounds.bfji() / subsample);
        groupBounds.bfix((groupBounds.bfiw() + subsample - 1) / subsample);
        groupBounds.bfjf((groupBounds.bfje() + subsample - 1) / subsample);
        groupBounds.bfjq(groupBounds, bounds);
        if (groupBounds.bfjk())
        {
            return;
        }
        IndexedRaster raster = new IndexedRaster();
        raster.Initialize(groupBounds.bfjm(), groupBounds.bfjn(), 0);
        // The palette holds 1 + subsample * subsample entries, for example 10 when subsample is 3.
        raster.SetPaletteSize(1 + subsample * subsample);
        // Multiplying back by subsample gives the page position of the raster's corner, so each
        // shape is pasted at its offset from that corner.
        int originX = groupBounds.bfja() * subsample;
        int originY = groupBounds.bfji() * subsample;
        for (int j = 0; j < group.Count; j++)
        {
            PackedIndexState state = layout.GetItems()[group[j]];
            CloneableRecord shape = layout.GetChild(state.GetThirdValue());
            raster.PasteScaled(shape.GetPayload(), state.GetSecondValue() - originX, state.GetFirstValue() - originY, subsample);
        }
        // Reads the three channel bytes at the offsets CreatePaletteColors wrote them, starting at
        // colorOffset = colorIndex * GetBitsPerPixel(), and ORs them with -16777216 into one int.
        int color = -16777216 | colors.GetData()[colorOffset + colors.GetRowCount()] << 16 | colors.GetData()[colorOffset + colors.GetLineCount()] << 8 & 65535 | colors.GetData()[colorOffset + colors.GetBytesPerRow()] & 255;
        target.ResampleRows(raster, groupBounds.bfja() - bounds.bfja(), groupBounds.bfji() - bounds.bfji(), color);
    }

    /// <summary>
    /// Builds one entry per palette color, already gamma corrected, for RenderColorGroup to read.
    /// It fails and leaves colors null when the palette has no index array or that array's length
    /// differs from the number of layout items, because RenderColorGroup looks up a palette index
    /// for each layout item.
    /// </summary>
    private static bool CreatePaletteColors(GammaResampler target, DjvuPalette palette, GridLayout layout, IndexedRaster mask, double gammaCorrection, out PixelBufferBase colors)
    {
        colors = null;
        bool result;
        if (palette.GetIndices() == null || layout.GetItems().Count != palette.GetIndices().Length)
        {
            result = false;
        }
        else
        {
            GammaResampler colorBuffer = new GammaResampler().ResizeWithFill(1, palette.GetColors().Length, default(int?));
            colors = colorBuffer;
            int offset = 0;
            sbyte[] data = colors.GetData();
            int redOffset = colors.GetRowCount();
            int greenOffset = colors.GetLineCount();
            int blueOffset = colors.GetBytesPerRow();
            int pixelSize = colors.GetBitsPerPixel();
            for (int i = 0; i < colorBuffer.GetWidth(); i++)
            {
                // Each int color is split by shifts, so 0x123456 stores 0x12, 0x34 and 0x56 in the
                // three channel slots; offset then advances by GetBitsPerPixel.
                int color = palette.GetColor(i);
                data[offset + redOffset] = (sbyte)(color >> 16);
                data[offset + greenOffset] = (sbyte)(color >> 8);
                data[offset + blueOffset] = (sbyte)color;
                offset += pixelSize;
            }
            colorBuffer.ApplyGamma(gammaCorrection);
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Returns null when page.dldy() is missing or gives a non-positive size, or when page.dldp()
    /// gives no decoder; otherwise returns the decoded, gamma-corrected background.
    /// </summary>
    public static GammaResampler RenderPageToBuffer(Bounds2 bounds, int subsample, double gamma, GammaResampler buffer, DjvuPage page)
    {
        int pageWidth = page.dldy() == null ? 0 : page.dldy().GetWidth();
        int pageHeight = page.dldy() == null ? 0 : page.dldy().GetHeight();
        if (pageWidth <= 0 || pageHeight <= 0 || page.dldy() == null)
        {
            return null;
        }
        double gammaCorrection = ComputeGammaCorrection(gamma, page);
        RasterFrameDecoder decoder = page.dldp();
        if (decoder != null)
        {
            return RenderBackground(bounds, subsample, buffer, decoder, pageWidth, pageHeight, gammaCorrection);
        }
        return null;
    }

    /// <summary>
    /// Requires a decoder from page.dldp() whose size maps to the page by a factor from 1 to 12; a
    /// missing decoder leaves the factor at 0 and fails. When page.dldo() is present, the
    /// foreground from page.dldr() must fit the same range.
    /// </summary>
    public static bool CanRenderPage(DjvuPage page)
    {
        if (page.dldy() == null)
        {
            return false;
        }
        int pageWidth = page.dldy().GetWidth();
        int pageHeight = page.dldy().GetHeight();
        bool result;
        if (pageWidth <= 0)
        {
            result = false;
        }
        else if (pageHeight <= 0)
        {
            result = false;
        }
        else
        {
            RasterFrameDecoder decoder = page.dldp();
            int backgroundFactor = 0;
            if (decoder != null)
            {
                backgroundFactor = FindSubsampleFactor(pageWidth, pageHeight, decoder.GetWidth(), decoder.GetHeight());
            }
            if (backgroundFactor < 1 || backgroundFactor > 12)
            {
                result = false;
            }
            else
            {
                int foregroundFactor = 0;
                if (page.dldo() != null)
                {
                    GammaResampler foreground = page.dldr();
                    int foregroundWidth = foreground.GetWidth();
                    int foregroundHeight = foreground.GetHeight();
                    foregroundFactor = FindSubsampleFactor(pageWidth, pageHeight, foregroundWidth, foregroundHeight);
                    result = (foregroundFactor >= 1 && foregroundFactor <= 12);
                }
                else
                {
                    result = true;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// True when the layout from page.dldn() has exactly the page's columns and rows and at least
    /// one of page.dldp(), page.dldo() and page.dldq() is present.
    /// </summary>
    public static bool HasConsistentLayers(DjvuPage page)
    {
        if (page.dldy() == null)
        {
            return false;
        }
        int pageWidth = page.dldy().GetWidth();
        int pageHeight = page.dldy().GetHeight();
        if (pageWidth <= 0)
        {
            return false;
        }
        if (pageHeight <= 0)
        {
            return false;
        }
        GridLayout layout = page.dldn();
        if (layout == null || layout.GetColumns() != pageWidth || layout.GetRows() != pageHeight)
        {
            return false;
        }
        return page.dldp() != null || page.dldo() != null || page.dldq() != null;
    }

    public static DjvuRaster CropPageRaster(Rectangle area, DjvuPage page, int subsample)
    {
        // When page.dldy() is unset, dldz fills it from the parent's second chunk, provided the
        // first chunk's id matches a table string and the second chunk is an InfoChunk.
        if (page.dldy() == null && page.ParentImage.dlbd().wek()[0].GetChunkId() == StringTable.GetString(1522910200) && page.ParentImage.dlbd().wek()[1] is InfoChunk)
        {
            page.dldz((InfoChunk)page.ParentImage.dlbd().wek()[1]);
        }
        int width = page.Width / subsample;
        int height = page.Height / subsample;
        int left = 0;
        int top = 0;
        // The whole page is rendered first. If that yields nothing, a page-sized raster comes from
        // DjvuHelpers.CreateRaster and area is never checked.
        PixelBufferBase pixels = page.dleh(new Bounds2(0, 0, width, height), subsample, null);
        if (pixels == null)
        {
            return DjvuHelpers.CreateRaster(page, width, height);
        }
        if (area.X < 0 || area.Y < 0)
        {
            throw new DjvuImageException(StringTable.GetString(1522910189));
        }
        // The message is formatted with the width still available, page.Width - area.X.
        if (area.X + area.Width > page.Width)
        {
            throw new DjvuImageException(string.Format(StringTable.GetString(1522910133), (object)(page.Width - area.X)));
        }
        if (area.Y + area.Height > page.Height)
        {
            throw new DjvuImageException(string.Format(StringTable.GetString(1522909811), (object)(page.Height - area.Y)));
        }
        // Area is converted by truncating division: area (10, 5, 100, 50) with subsample 4 gives
        // left 2, top 1, width 25 and height 12.
        width = area.Width / subsample;
        height = area.Height / subsample;
        left = area.X / subsample;
        top = area.Y / subsample;
        int[] argb = new int[width * height];
        pixels.FillRegion(left, top, width, height, argb, 0, width);
        DjvuRasterLoader loader = new DjvuRasterLoader(width, height, argb, page);
        return new DjvuRaster(width, height, loader);
    }

    /// <summary>
    /// Returns the smallest factor from 1 to 15 whose rounded-up division of the page size gives
    /// exactly width and height, or 16 if none does. For a 1000 x 750 page and a 334 x 250 layer
    /// the result is 3, since (1000 + 2) / 3 = 334 and (750 + 2) / 3 = 250.
    /// </summary>
    public static int FindSubsampleFactor(int fullWidth, int fullHeight, int width, int height)
    {
        for (int i = 1; i < 16; i++)
        {
            if ((fullWidth + i - 1) / i == width && (fullHeight + i - 1) / i == height)
            {
                return i;
            }
        }
        return 16;
    }

    /// <summary>
    /// Returns an empty string when there is no page.dldm().ciqw(). Nodes from bzao are written in
    /// order, with a new line whenever a node's parent differs from the previous one and a table
    /// string after each text. Trim then strips surrounding whitespace, including the first line
    /// break.
    /// </summary>
    public static string ExtractPageText(Rectangle area, DjvuPage page)
    {
        string result;
        if (page.dldm() == null || page.dldm().ciqw() == null)
        {
            result = string.Empty;
        }
        else
        {
            StringBuilder stringBuilder = new StringBuilder();
            TreeNode2[] nodes = page.dldm().ciqw().bzao(area, page.Height);
            TreeNode2 parent = null;
            foreach (TreeNode2 node in nodes)
            {
                if ((object)parent != (object)node.ParentNode())
                {
                    stringBuilder.AppendLine();
                    parent = node.ParentNode();
                }
                if ((object)node.ParentNode() == (object)parent)
                {
                    stringBuilder.Append(node.Text() + StringTable.GetString(1522931482));
                }
            }
            result = stringBuilder.ToString().Trim();
        }
        return result;
    }

    public static DjvuRaster CreateRasterAtScale(DjvuPage page, int scale, int width, int height)
    {
        return DjvuHelpers.CreateRasterWithSeed(page, width, height, scale);
    }

    /// <summary>
    /// Empty bounds, as reported by bfjk, yield a 0 x 0 buffer, reusing buffer when one is given.
    /// </summary>
    public static GammaResampler RenderPage(Bounds2 bounds, int subsample, double gamma, GammaResampler buffer, DjvuPage page)
    {
        if (bounds.bfjk())
        {
            if (buffer != null)
            {
                return buffer.ResizeWithFill(0, 0, default(int?));
            }
            return new GammaResampler();
        }
        GammaResampler rendered = page.dlei(bounds, subsample, gamma, buffer);
        GammaResampler result = rendered;
        if (page.dldn() != null)
        {
            // When page.dlei gives nothing, buffer (or a new one) is sized to bounds and filled
            // with -1 before shapes are drawn on it.
            if (rendered == null)
            {
                rendered = ((buffer == null) ? new GammaResampler() : buffer);
                rendered.ResizeWithFill(bounds.bfjm(), bounds.bfjn(), new int?(-1));
            }
            RenderDjvuPage(rendered, bounds, subsample, gamma, page);
            result = rendered;
        }
        return result;
    }

    /// <summary>
    /// Returns null for any zero dimension, or for a decoded size that matches no factor from 1 to
    /// 12.
    /// </summary>
    private static GammaResampler RenderBackground(Bounds2 bounds, int subsample, GammaResampler buffer, RasterFrameDecoder decoder, int pageWidth, int pageHeight, double gammaCorrection)
    {
        int decodedWidth = decoder.GetWidth();
        int decodedHeight = decoder.GetHeight();
        GammaResampler result = null;
        if (decodedWidth == 0)
        {
            return null;
        }
        if (decodedHeight == 0)
        {
            return null;
        }
        if (pageWidth == 0)
        {
            return null;
        }
        if (pageHeight == 0)
        {
            return null;
        }
        int factor = FindSubsampleFactor(pageWidth, pageHeight, decodedWidth, decodedHeight);
        if (factor < 1 || factor > 12)
        {
            return null;
        }
        // This Rectangle carries the page size in X and Y and the decoded size in Width and
        // Height; DecodeResampled reads it the same way.
        DecodeBackground(bounds, subsample, buffer, decoder, new Rectangle(pageWidth, pageHeight, decodedWidth, decodedHeight), out result, factor);
        ApplyGammaCorrection(gammaCorrection, result);
        return result;
    }

    /// <summary>
    /// When subsample is factor times 1, 2, 4 or 8, the decoder reduces directly at that level; for
    /// example, factor 3 with subsample 6 decodes at 2. Any other ratio goes through
    /// DecodeResampled.
    /// </summary>
    private static void DecodeBackground(Bounds2 bounds, int subsample, GammaResampler buffer, RasterFrameDecoder decoder, Rectangle area, out GammaResampler result, int factor)
    {
        if (subsample == factor)
        {
            result = decoder.DecodeRegion(1, bounds, buffer);
            return;
        }
        if (subsample == 2 * factor)
        {
            result = decoder.DecodeRegion(2, bounds, buffer);
            return;
        }
        if (subsample == 4 * factor)
        {
            result = decoder.DecodeRegion(4, bounds, buffer);
            return;
        }
        if (subsample == 8 * factor)
        {
            result = decoder.DecodeRegion(8, bounds, buffer);
            return;
        }
        DecodeResampled(bounds, subsample, buffer, decoder, area, out result, factor);
    }

    private static void DecodeResampled(Bounds2 bounds, int subsample, GammaResampler buffer, RasterFrameDecoder decoder, Rectangle area, out GammaResampler result, int factor)
    {
        // level becomes the largest of 16, 8, 4 and 2 for which factor * level <= subsample, or 1
        // if none fits. Factor 3 with subsample 10 gives level 2, since 6 <= 10 but 12 > 10.
        int level = 16;
        while (level > 1)
        {
            if (subsample >= factor * level)
            {
                break;
            }
            level >>= 1;
        }
        // The source size is the decoded size reduced by level, and the target size is the page
        // size reduced by subsample, both rounded up. Decoded 334 x 250 at level 2 gives 167 x
        // 125; a 1000 x 750 page at subsample 10 gives 100 x 75.
        int scaledWidth = (area.Width + level - 1) / level;
        int scaledHeight = (area.Height + level - 1) / level;
        int targetWidth = (area.X + subsample - 1) / subsample;
        int targetHeight = (area.Y + subsample - 1) / subsample;
        ImageResampler4 resampler = new ImageResampler4(scaledWidth, scaledHeight, targetWidth, targetHeight);
        resampler.ComputeHorizontalWeights(factor * level, subsample);
        resampler.ComputeVerticalWeights(factor * level, subsample);
        // Resample maps the requested bounds to the source region they need, and only that region
        // is decoded.
        Bounds2 sourceBounds = resampler.Resample(bounds);
        GammaResampler decoded = decoder.DecodeRegion(level, sourceBounds, null);
        result = ((buffer != null) ? buffer : new GammaResampler());
        resampler.ResampleInto(sourceBounds, decoded, bounds, result);
    }

    private static void ApplyGammaCorrection(double gammaCorrection, GammaResampler buffer)
    {
        if (buffer != null && gammaCorrection != 1.0)
        {
            buffer.ApplyGamma(gammaCorrection);
        }
    }

    /// <summary>
    /// Divides the requested gamma by page.dldy().GetGamma(). The ratio stays 1.0 when gamma is not
    /// positive or page.dldy() is null, and it is clamped to 0.1 through 10. A gamma of 2.2 over a
    /// page gamma of 0.1 gives 22, clamped to 10; a page gamma of 0 gives infinity, also clamped to
    /// 10.
    /// </summary>
    private static double ComputeGammaCorrection(double gamma, DjvuPage page)
    {
        double correction = 1.0;
        if (gamma > 0.0 && page.dldy() != null)
        {
            correction = gamma / page.dldy().GetGamma();
        }
        if (correction < 0.1)
        {
            correction = 0.1;
        }
        else if (correction > 10.0)
        {
            correction = 10.0;
        }
        return correction;
    }
}
