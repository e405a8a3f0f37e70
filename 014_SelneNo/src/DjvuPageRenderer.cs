/*
 * Renders regions of a DjVu page into ARGB images and extracts pixel rasters and text from it.
 * RenderLayers asks the page for a background, then, when the page has a block index, draws the
 * foreground over it through DrawPageLayer, using either palette-coloured blits grouped by colour
 * or a mask blended with a separate foreground image. Background decoding derives the codec's
 * reduction factor with FindSubsampleFactor and either decodes at a power-of-two scale directly or
 * decodes coarser and resamples. Gamma is applied as the ratio of the requested gamma to the
 * header gamma, clamped to 0.1..10.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Djvu;

internal sealed class DjvuPageRenderer
{
    /// <summary>
    /// Draws the foreground layer into image and returns true only when something was drawn. A page
    /// with a palette takes the blit path; otherwise a page with a foreground chunk has its mask
    /// blended with the foreground image. It returns false for a missing header, a non-positive
    /// size, a missing block index, a palette that fails validation, or a foreground whose factor
    /// is outside 1..15.
    /// </summary>
    public static bool DrawPageLayer(ImageGammaProcessor image, Bounds2 region, int subsample, double gamma, DjvuPage page)
    {
        if (page.GetHeader() == null)
        {
            return false;
        }
        double gammaRatio;
        BlockIndex blockIndex;
        PaletteChunk2 palette;
        System.Collections.Generic.List<int> blitIndices;
        ImageGammaProcessor foreground;
        int factor;
        int pageWidth = page.GetHeader().GetWidth();
        int pageHeight = page.GetHeader().GetHeight();
        if (pageWidth <= 0 || pageHeight <= 0)
        {
            return false;
        }
        gammaRatio = 1.0;
        // With a requested gamma of 2.2 and a header gamma of 2.2 the ratio is 1.0; GetGammaRatio
        // keeps the result within 0.1..10.
        gammaRatio = GetGammaRatio(gamma, page);
        blockIndex = page.GetBlockIndex();
        if (blockIndex != null)
        {
            palette = page.GetPalette();
            if (palette != null)
            {
                blitIndices = new System.Collections.Generic.List<int>();
                // blitIndices is passed to GetBlitMask and then drained by the loop below.
                GrayscaleRaster blitMask = page.GetBlitMask(region, subsample, 1, blitIndices);
                RasterImageBase paletteImage;
                if (!BuildPaletteImage(image, palette, blockIndex, blitMask, gammaRatio, out paletteImage))
                {
                    return false;
                }
                // Each DrawBlitGroup call removes at least the first pending index. Its left
                // coordinate can't be below the int.MinValue start, and its colour is the group
                // colour by definition, so this loop always ends.
                while (blitIndices.Count > 0)
                {
                    DrawBlitGroup(image, region, subsample, palette, blitIndices, blockIndex, paletteImage);
                }

                return true;
            }
            else
            {
                if (page.GetForegroundChunk() != null)
                {
                    GrayscaleRaster mask = page.GetForegroundMask(region, subsample, 1, null);
                    if (mask != null && image != null)
                    {
                        foreground = page.GetForegroundImage();
                        int foregroundWidth = foreground.GetWidth();
                        int foregroundHeight = foreground.GetHeight();
                        // A result of 16 means no factor from 1 to 15 matched the foreground size,
                        // so the check below rejects it.
                        factor = FindSubsampleFactor(pageWidth, pageHeight, foregroundWidth, foregroundHeight);
                        if (factor < 1 || factor >= 16)
                        {
                            return false;
                        }

                        image.DrawScaledLayer(mask, foreground, factor, subsample, region, gammaRatio);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Takes the colour of the first pending blit and walks pending in order, collecting blits of
    /// that colour while their left coordinate does not decrease. It stops at the first decrease
    /// and removes the collected blits from pending. Their union is scaled to subsampled
    /// coordinates and clipped to region. The shapes are blended into a coverage mask, which is
    /// filled with the palette colour. A group clipped to nothing is still removed, so those blits
    /// are not drawn.
    /// </summary>
    private static void DrawBlitGroup(ImageGammaProcessor image, Bounds2 region, int subsample, PaletteChunk2 palette, System.Collections.Generic.List<int> pending, BlockIndex blockIndex, RasterImageBase paletteImage)
    {
        Bounds2 bounds;
        int index;
        ShapeBounds2 blit;
        GrayscaleRaster mask;
        int groupIndex;
        int colorOffset;
        System.Collections.Generic.List<int> group;
        ShapeBounds2 groupBlit;
        int lastLeft = int.MinValue;
        int[] blitColors = palette.BlitColors();
        int colorIndex = blitColors[pending[0]];
        // GetBitDepth serves as the per-pixel byte stride, as in BuildPaletteImage, so colorOffset
        // is where pixel colorIndex starts in the one-row palette image.
        colorOffset = colorIndex * paletteImage.GetBitDepth();
        bounds = new Bounds2();
        group = new System.Collections.Generic.List<int>();
        for (index = 0; index < pending.Count; index++)
        {
            int blitIndex = pending[index];
            blit = blockIndex.GetBlits()[blitIndex];
            // Only an ascending run of left coordinates forms one group; later blits of the same
            // colour are left for a later call.
            if (blit.GetLeft() < lastLeft)
            {
                break;
            }
            lastLeft = blit.GetLeft();
            int[] currentColors = palette.BlitColors();
            if (currentColors[blitIndex] == colorIndex)
            {
                SceneNode2 shape = blockIndex.GetShape(blit.GetShapeNumber());
                Bounds2 shapeBounds = new Bounds2(blit.GetLeft(), blit.GetBottom(), shape.Bitmap().GetWidth(), shape.Bitmap().GetHeight());
                bounds.Union(bounds, shapeBounds);
                group.Add(pending[index]);
                // Stepping index back after RemoveAt keeps the element that shifts into this slot
                // from being skipped.
                pending.RemoveAt(index);
                index--;
            }
        }

        // ReadRight and ReadBottom are divided with rounding down, and ReadLeft and ReadTop with
        // rounding up. With subsample 3, a value of 10 becomes 3 in the first pair and 4 in the
        // second.
        bounds.WriteRight(bounds.ReadRight() / subsample);
        bounds.WriteBottom(bounds.ReadBottom() / subsample);
        bounds.WriteLeft((bounds.ReadLeft() + subsample - 1) / subsample);
        bounds.WriteTop((bounds.ReadTop() + subsample - 1) / subsample);
        bounds.Intersect(bounds, region);
        if (bounds.IsEmpty())
        {
            return;
        }

        mask = new GrayscaleRaster();
        mask.Init(bounds.Height(), bounds.Width(), 0);
        // Each output pixel covers subsample × subsample source pixels, so coverage runs from 0 to
        // subsample² and needs that many levels plus one (10 levels for subsample 3).
        mask.SetGrayLevels(1 + subsample * subsample);
        int offsetX = bounds.ReadRight() * subsample;
        int offsetY = bounds.ReadBottom() * subsample;
        for (groupIndex = 0; groupIndex < group.Count; groupIndex++)
        {
            int blitIndex = group[groupIndex];
            groupBlit = blockIndex.GetBlits()[blitIndex];
            SceneNode2 shape = blockIndex.GetShape(groupBlit.GetShapeNumber());
            // Shape positions are moved into the mask's frame by subtracting the group origin
            // scaled back up to page units.
            mask.BlendScaled(shape.Bitmap(), groupBlit.GetLeft() - offsetX, groupBlit.GetBottom() - offsetY, subsample);
        }

        sbyte[] data = paletteImage.GetRawData();
        // Builds a fully opaque ARGB value from the gamma-corrected palette pixel's red, green and
        // blue bytes.
        int argb = -16777216 | data[colorOffset + paletteImage.GetRedOffset()] << 16 | data[colorOffset + paletteImage.GetGreenOffset()] << 8 & 65535 | data[colorOffset + paletteImage.GetBlueOffset()] & 255;
        // The mask is placed relative to the region's origin, because image covers only region.
        image.FillWithGradient(mask, bounds.ReadRight() - region.ReadRight(), bounds.ReadBottom() - region.ReadBottom(), argb);
        return;
    }

    /// <summary>
    /// Checks that blitColors exists, has one entry per blit and holds only indices below the
    /// palette size. It then builds a one-row image with one pixel per palette colour and
    /// gamma-corrects it. paletteImage is null whenever it returns false.
    /// </summary>
    private static bool BuildPaletteImage(ImageGammaProcessor image, PaletteChunk2 palette, BlockIndex blockIndex, GrayscaleRaster mask, double gammaRatio, out RasterImageBase paletteImage)
    {
        paletteImage = null;
        int[] blitColors = palette.BlitColors();
        BlockIndex index = blockIndex;
        if (blitColors == null || index.GetBlits().Count != palette.BlitColors().Length)
        {
            return false;
        }

        int paletteSize = palette.PaletteColors().Length;
        foreach (int blitColor in blitColors)
        {
            if (blitColor < 0 || blitColor >= paletteSize)
            {
                return false;
            }
        }

        int offset;
        int colorIndex;
        // Init takes height first, as with the mask in DrawBlitGroup, so this image is one row
        // with one pixel per palette entry.
        ImageGammaProcessor colors = new ImageGammaProcessor().Init(1, palette.PaletteColors().Length, default(int?));
        paletteImage = colors;
        offset = 0;
        sbyte[] data = paletteImage.GetRawData();
        int color;
        int redOffset = paletteImage.GetRedOffset();
        int greenOffset = paletteImage.GetGreenOffset();
        int blueOffset = paletteImage.GetBlueOffset();
        int pixelSize = paletteImage.GetBitDepth();
        for (colorIndex = 0; colorIndex < colors.GetWidth(); colorIndex++)
        {
            color = palette.GetPaletteColor(colorIndex);
            // Each sbyte cast keeps the low eight bits of its shift, so a colour of 0x00FF8040
            // gives the bytes FF, 80 and 40.
            data[offset + redOffset] = (sbyte)(color >> 16);
            data[offset + greenOffset] = (sbyte)(color >> 8);
            data[offset + blueOffset] = (sbyte)color;
            offset += pixelSize;
        }

        colors.ApplyGamma(gammaRatio);
        return true;
    }

    /// <summary>
    /// Returns null when the header is missing, either dimension is non-positive, or the page has
    /// no background codec. Otherwise it returns the gamma-corrected background for region.
    /// </summary>
    public static ImageGammaProcessor RenderPageRegion(Bounds2 region, int subsample, double gamma, ImageGammaProcessor target, DjvuPage page)
    {
        int pageWidth;
        int pageHeight;
        int width;
        int height;
        double gammaRatio;
        YCbCrSliceCodec codec;
        pageWidth = page.GetHeader() == null ? 0 : page.GetHeader().GetWidth();
        pageHeight = page.GetHeader() == null ? 0 : page.GetHeader().GetHeight();
        if (pageWidth <= 0 || pageHeight <= 0 || page.GetHeader() == null)
        {
            return null;
        }

        width = pageWidth;
        height = pageHeight;
        gammaRatio = GetGammaRatio(gamma, page);
        codec = page.GetBackgroundCodec();
        if (codec != null)
        {
            return RenderBackgroundImage(region, subsample, target, codec, width, height, gammaRatio);
        }

        return null;
    }

    /// <summary>
    /// True only when a background codec exists whose factor against the header size is 1..12, and,
    /// if a foreground chunk exists, its factor is also 1..12. Without a codec, backgroundFactor
    /// stays 0 and the page is rejected.
    /// </summary>
    public static bool IsRenderable(DjvuPage page)
    {
        int width;
        int height;
        int foregroundFactor;
        if (page.GetHeader() == null)
        {
            return false;
        }

        width = page.GetHeader().GetWidth();
        height = page.GetHeader().GetHeight();
        if (width <= 0 || height <= 0)
        {
            return false;
        }

        YCbCrSliceCodec codec = page.GetBackgroundCodec();
        int backgroundFactor = 0;
        if (codec != null)
        {
            backgroundFactor = FindSubsampleFactor(width, height, codec.GetWidth(), codec.GetHeight());
        }

        if (backgroundFactor < 1 || backgroundFactor > 12)
        {
            return false;
        }

        if (page.GetForegroundChunk() != null)
        {
            ImageGammaProcessor foreground = page.GetForegroundImage();
            foregroundFactor = FindSubsampleFactor(width, height, foreground.GetWidth(), foreground.GetHeight());
            return foregroundFactor >= 1 && foregroundFactor <= 12;
        }

        return true;
    }

    /// <summary>
    /// Requires a positive header size, a block index of exactly that size, and at least one of a
    /// background codec, a foreground chunk or a palette.
    /// </summary>
    public static bool IsPageConsistent(DjvuPage page)
    {
        int width;
        int height;
        BlockIndex blockIndex;
        if (page.GetHeader() == null)
        {
            return false;
        }

        width = page.GetHeader().GetWidth();
        height = page.GetHeader().GetHeight();
        if (width <= 0 || height <= 0)
        {
            return false;
        }

        blockIndex = page.GetBlockIndex();
        if (blockIndex == null || (blockIndex.GetWidth() != width || blockIndex.GetHeight() != height))
        {
            return false;
        }

        return page.GetBackgroundCodec() != null || page.GetForegroundChunk() != null || page.GetPalette() != null;
    }

    /// <summary>
    /// Renders the whole page at subsample and copies out the part under rectangle. A missing
    /// header is first taken from the parent's chunk tree when its first chunk has the expected id
    /// and its second chunk is an ImageHeader5. subsample must be non-zero.
    /// </summary>
    public static DjvuRaster ExtractRaster(Rectangle rectangle, DjvuPage page, int subsample)
    {
        int[] pixels;
        if (page.GetHeader() == null && page.ParentImage.GetChunkTree().GetChunks()[0].GetChunkId() == StringDecoder.DecodeString(312515162) && page.ParentImage.GetChunkTree().GetChunks()[1] is ImageHeader5)
        {
            page.SetHeader((ImageHeader5)page.ParentImage.GetChunkTree().GetChunks()[1]);
        }

        int width = page.Width / subsample;
        int height = page.Height / subsample;
        int left = 0;
        int top = 0;
        RasterImageBase rendered = page.RenderImage(new Bounds2(0, 0, width, height), subsample, null);
        if (rendered == null)
        {
            // When rendering yields nothing, DjvuHelpers builds the raster, and rectangle is
            // neither checked nor used.
            return DjvuHelpers.CreateRasterFromPage(page, width, height);
        }

        // rectangle is given in full-page units. The messages report how much width or height
        // remains after its X or Y.
        if (rectangle.X < 0 || rectangle.Y < 0)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.DjvuImageException("Specified rectangle is unreachable for rendering");
        }
        else if (rectangle.X + rectangle.Width > page.Width)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.DjvuImageException(string.Format("Specified rectangle is unreachable for rendering. Check {0} coordinate.", page.Width - rectangle.X));
        }
        else if (rectangle.Y + rectangle.Height > page.Height)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.DjvuImageException(string.Format("Specified rectangle is unreachable for rendering. Check {0} coordinate.", page.Height - rectangle.Y));
        }
        else
        {
            // With X 100, Width 300 and subsample 2, the copy starts at column 50 and is 150
            // pixels wide.
            width = rectangle.Width / subsample;
            height = rectangle.Height / subsample;
            left = rectangle.X / subsample;
            top = rectangle.Y / subsample;
            pixels = new int[width * height];
            rendered.CopyPixels(left, top, width, height, pixels, 0, width);
            RasterImageLoader3 loader = new RasterImageLoader3(width, height, pixels, page);
            return new DjvuRaster(width, height, loader);
        }
    }

    /// <summary>
    /// Returns the smallest factor from 1 to 15 for which the full size divided with rounding up
    /// equals the given size in both directions, or 16 when none matches. For a 2550×3300 page and
    /// an 850×1100 layer, factor 3 gives 2552/3 = 850 and 3302/3 = 1100.
    /// </summary>
    public static int FindSubsampleFactor(int fullWidth, int fullHeight, int width, int height)
    {
        int factor;
        for (factor = 1; factor < 16; factor++)
        {
            if ((fullWidth + factor - 1) / factor == width && (fullHeight + factor - 1) / factor == height)
            {
                return factor;
            }
        }

        return 16;
    }

    /// <summary>
    /// Returns an empty string when the page has no text chunk or zone. Otherwise zones found in
    /// rectangle are joined with tabs, and a new line starts whenever the parent zone changes. Trim
    /// drops the leading line break and the trailing tab.
    /// </summary>
    public static string ExtractText(Rectangle rectangle, DjvuPage page)
    {
        if (page.GetTextChunk() == null)
        {
            return string.Empty;
        }
        else if (page.GetTextChunk().GetTextZone() == null)
        {
            return string.Empty;
        }

        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        LayoutNode[] nodes = page.GetTextChunk().GetTextZone().FindZones(rectangle, page.Height);
        LayoutNode currentParent = null;
        foreach (LayoutNode node in nodes)
        {
            if (currentParent != node.GetParent())
            {
                builder.AppendLine();
                currentParent = node.GetParent();
            }

            if (node.GetParent() == currentParent)
            {
                builder.Append(node.GetContent() + "\t");
            }
        }

        return builder.ToString().Trim();
    }

    public static DjvuRaster RenderPageScaled(DjvuPage page, int subsample, int width, int height)
    {
        DjvuRaster raster = DjvuHelpers.CreateRaster(page, width, height, subsample);
        return raster;
    }

    /// <summary>
    /// An empty region gives an empty image, either target reset to 0×0 or a new one. When a block
    /// index exists but no background was produced, a region-sized image filled with -1 (every bit
    /// set) serves as the canvas. DrawPageLayer's result is not checked, so that canvas is returned
    /// even if nothing was drawn.
    /// </summary>
    public static ImageGammaProcessor RenderLayers(Bounds2 region, int subsample, double gamma, ImageGammaProcessor target, DjvuPage page)
    {
        if (region.IsEmpty())
        {
            if (target != null)
            {
                return target.Init(0, 0, default(int?));
            }

            return new ImageGammaProcessor();
        }

        ImageGammaProcessor image = page.RenderBackground(region, subsample, gamma, target);
        ImageGammaProcessor result = image;
        if (page.GetBlockIndex() != null)
        {
            if (image == null)
            {
                image = target;
                if (target == null)
                {
                    image = new ImageGammaProcessor();
                }

                image.Init(region.Height(), region.Width(), new int?(-1));
            }

            DrawPageLayer(image, region, subsample, gamma, page);
            result = image;
        }

        return result;
    }

    /// <summary>
    /// Returns null when either size is zero or the codec's factor against the page is outside
    /// 1..12. Otherwise it decodes the region and applies the gamma ratio.
    /// </summary>
    private static ImageGammaProcessor RenderBackgroundImage(Bounds2 region, int subsample, ImageGammaProcessor target, YCbCrSliceCodec codec, int pageWidth, int pageHeight, double gammaRatio)
    {
        int codecWidth;
        int codecHeight;
        int factor;
        ImageGammaProcessor result = null;
        codecWidth = codec.GetWidth();
        codecHeight = codec.GetHeight();
        if (codecWidth == 0 || codecHeight == 0 || pageWidth == 0 || pageHeight == 0)
        {
            return null;
        }

        factor = FindSubsampleFactor(pageWidth, pageHeight, codecWidth, codecHeight);
        if (factor < 1 || factor > 12)
        {
            return null;
        }

        // The Rectangle carries the page size in X and Y and the codec size in Width and Height;
        // DecodeResampledBackground reads it that way.
        DecodeBackground(region, subsample, target, codec, new Rectangle(pageWidth, pageHeight, codecWidth, codecHeight), out result, factor);
        ApplyGammaCorrection(gammaRatio, result);
        return result;
    }

    /// <summary>
    /// When subsample is the codec's factor times 1, 2, 4 or 8, the codec decodes directly at that
    /// reduction; with factor 3 and subsample 6 it decodes at 2. Any other subsample is resampled.
    /// </summary>
    private static void DecodeBackground(Bounds2 region, int subsample, ImageGammaProcessor target, YCbCrSliceCodec codec, Rectangle bounds, out ImageGammaProcessor result, int baseFactor)
    {
        if (subsample == baseFactor)
        {
            result = codec.Decode(1, region, target);
            return;
        }

        if (subsample == 2 * baseFactor)
        {
            result = codec.Decode(2, region, target);
            return;
        }

        if (subsample == 4 * baseFactor)
        {
            result = codec.Decode(4, region, target);
            return;
        }

        if (subsample == 8 * baseFactor)
        {
            result = codec.Decode(8, region, target);
            return;
        }

        DecodeResampledBackground(region, subsample, target, codec, bounds, out result, baseFactor);
        return;
    }

    /// <summary>
    /// Picks the largest power of two up to 16 whose product with baseFactor does not exceed
    /// subsample, or 1 if none does. It decodes the needed source region at that reduction, then
    /// resamples into target or a new image. With baseFactor 3 and subsample 10, the loop passes
    /// 16, 8 and 4 and stops at 2, since 6 ≤ 10.
    /// </summary>
    private static void DecodeResampledBackground(Bounds2 region, int subsample, ImageGammaProcessor target, YCbCrSliceCodec codec, Rectangle bounds, out ImageGammaProcessor result, int baseFactor)
    {
        int factor = 16;
        for (; factor > 1 && subsample < factor * baseFactor; factor >>= 1)
        {
        }

        int scaledWidth = (bounds.Width + factor - 1) / factor;
        int scaledHeight = (bounds.Height + factor - 1) / factor;
        // Page size divided by subsample with rounding up, as stored in the Rectangle's X and Y.
        int offsetX = (bounds.X + subsample - 1) / subsample;
        int offsetY = (bounds.Y + subsample - 1) / subsample;
        ImageResampler2 resampler = new ImageResampler2(scaledWidth, scaledHeight, offsetX, offsetY);
        resampler.ComputeHorizontalCoords(baseFactor * factor, subsample);
        resampler.ComputeVerticalCoords(baseFactor * factor, subsample);
        Bounds2 sourceRegion = resampler.GetResampledRegion(region);
        ImageGammaProcessor decoded = codec.Decode(factor, sourceRegion, (ImageGammaProcessor)null);
        result = target != null ? target : new ImageGammaProcessor();
        resampler.ResampleImage(sourceRegion, decoded, region, result);
        return;
    }

    private static void ApplyGammaCorrection(double gammaRatio, ImageGammaProcessor image)
    {
        // A ratio of exactly 1.0 would change nothing, so the pass is skipped.
        if (image != null && gammaRatio != 1.0)
        {
            image.ApplyGamma(gammaRatio);
        }

        return;
    }

    /// <summary>
    /// The ratio is 1.0 unless gamma is positive and a header exists. A header gamma of 0 makes the
    /// double division infinite, which the clamp turns into 10.
    /// </summary>
    private static double GetGammaRatio(double gamma, DjvuPage page)
    {
        double ratio = 1.0;
        if (gamma > 0.0)
        {
            if (page.GetHeader() != null)
            {
                ratio = gamma / page.GetHeader().GetGamma();
            }
        }

        if (ratio < 0.1)
        {
            ratio = 0.1;
        }
        else if (ratio > 10.0)
        {
            ratio = 10.0;
        }

        return ratio;
    }
}
