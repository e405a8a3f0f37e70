/*
 * Reduces a raster image's colors to a palette built for a requested color count and rewrites the
 * pixels against it. ReducePalette first tries to load every pixel in one array when the pixel
 * buffer factory reports a maximum pixel count of zero. Otherwise, or on running out of memory, it
 * splits the image into tiles and makes two passes: PaletteCollector feeds every tile to the
 * quantizer, then PaletteMapLoader maps every tile onto the built palette and saves it. Both
 * loaders share one ColorQuantizer instance, so the collecting pass must finish before the mapping
 * pass starts. A power-of-two result palette is stored back in the image's cache.
 */
using System;
using System.Collections.Generic;
using ZenviNor.CadExceptions;

namespace ZenviNor.PaletteHelper
{
    public class AdjustPalette
    {
        /// <summary>
        /// Uses popularity quantization and Euclidean color comparison as the defaults.
        /// </summary>
        internal static IColorPalette ReducePalette(RasterImage image, int colorCount)
        {
            return ReducePalette(image, colorCount, ColorQuantizationMethod.Popularity,
                ColorCompareMethod.Euclidian);
        }

        internal static IColorPalette ReducePalette(RasterImage image, int colorCount,
            ColorQuantizationMethod colorQuantizationMethod, ColorCompareMethod colorCompareMethod)
        {
            try
            {
                var pixelBounds = new Rectangle(0, 0, image.Width, image.Height);
                // Only a RasterCachedImage that already holds a palette goes on. Any other image,
                // or a cached one without a palette, returns null without touching its pixels.
                IColorPalette palette = GetCachedPalette(image);
                if (palette == null)
                {
                    return null;
                }

                ColorQuantizer colorResolver = ColorQuantizer.Create(colorQuantizationMethod);
                if (PixelBufferFactory.GetMaxPixelCount() == 0)
                {
                    try
                    {
                        var pixels = image.LoadArgb32Pixels(pixelBounds);
                        palette = colorResolver.BuildPalette(pixels, colorCount);
                        if (palette != null)
                        {
                            // Entries are read before the pixels are remapped, and the cached copy
                            // is a new ColorPalette built from them.
                            var paletteEntries = palette.Argb32Entries;
                            if (ColorQuantizer.IsPowerOfTwoPalette(palette))
                            {
                                pixels = colorResolver.QuantizeWithPalette(pixels, palette, colorCompareMethod);
                                SetCachedPalette(image, new ColorPalette(paletteEntries));
                            }
                        }

                        // The target rectangle starts at the origin with the image's size, so the
                        // whole image is overwritten. When the palette is null or not
                        // power-of-two, the pixels are written back as loaded.
                        image.SaveArgb32Pixels(new Rectangle(Point.Empty, pixelBounds.Size), pixels);
                        return palette;
                    }
                    catch (OutOfMemoryException)
                    {
                    }
                }

                System.Collections.Generic.List<Rectangle> parts;
                // An OutOfMemoryException from the single-array path falls through to here. The
                // tile size comes from the bounds of a buffer the factory creates for the whole
                // image.
                var partRect = GetAdditiveArgb32PixelLoaderRect(image.Bounds);
                parts = RectangleTiler2.SplitIntoTiles(image.Bounds, partRect);
                var loader = new PaletteCollector(colorResolver, colorCount);
                // First pass: each tile only feeds the quantizer's statistics, and nothing is
                // saved.
                foreach (var part in parts)
                {
                    image.LoadPartialArgb32Pixels(part, loader);
                }

                IColorPalette resultPalette;
                // The palette is built once from everything gathered in the first pass, so this
                // construction must follow that loop.
                var additiveLoader = new PaletteMapLoader(colorResolver, image,
                    loader.BuildPalette(), colorCompareMethod);
                // The second pass re-reads the same tiles and writes each mapped tile back in
                // place.
                foreach (var part in parts)
                {
                    image.LoadPartialArgb32Pixels(part, additiveLoader);
                }

                {
                    if (additiveLoader.GetResultPalette() != null)
                    {
                        var paletteEntries = additiveLoader.GetResultPalette().Argb32Entries;
                        if (ColorQuantizer.IsPowerOfTwoPalette(additiveLoader.GetResultPalette()))
                        {
                            SetCachedPalette(image, new ColorPalette(paletteEntries));
                        }
                    }

                    resultPalette = additiveLoader.GetResultPalette();
                }

                return resultPalette;
            }
            catch (Exception e)
            {
                // Any failure, including errors raised inside the loaders, is rethrown as
                // FrameworkException with the original as its inner exception.
                throw new FrameworkException(ResourceStrings2.GetString(-923417769), e);
            }
        }

        /// <summary>
        /// Returns null for any image that is not a RasterCachedImage.
        /// </summary>
        internal static IColorPalette GetCachedPalette(RasterImage image)
        {
            if (image is RasterCachedImage i)
                return i.GetPalette();
            return null;
        }

        /// <summary>
        /// Does nothing for images that are not cached.
        /// </summary>
        internal static void SetCachedPalette(RasterImage image, IColorPalette palette)
        {
            if (image is RasterCachedImage i)
                i.SetPalette(palette);
        }

        /// <summary>
        /// Copies the buffer's bounds into a new Rectangle, which the tiler uses as the tile size.
        /// </summary>
        private static Rectangle GetAdditiveArgb32PixelLoaderRect(Rectangle rectangle)
        {
            ClipRegion5 region = PixelBufferFactory.CreateBuffer(rectangle);
            return new Rectangle(region.GetBounds().Left, region.GetBounds().Top, region.GetBounds().Width,
                region.GetBounds().Height);
        }

        /// <summary>
        /// Second-pass loader that remaps each tile's pixels to the fixed palette and saves them at
        /// the tile's rectangle. The palette it returns is the one passed to its constructor.
        /// </summary>
        private sealed class PaletteMapLoader : IPartialArgb32PixelLoader
        {
            private ColorQuantizer m_colorResolver;
            private IColorPalette m_firstPalette;
            private Image m_image;
            private ColorCompareMethod m_colorCompareMethod;

            public PaletteMapLoader(ColorQuantizer colorResolver, Image image, IColorPalette palette,
                ColorCompareMethod compareMethod)
            {
                m_colorResolver = colorResolver;
                m_firstPalette = palette;
                m_image = image;
                m_colorCompareMethod = compareMethod;
            }

            public IColorPalette GetResultPalette()
            {
                return m_firstPalette;
            }

            public void Process(Rectangle rectangle, int[] pixels, Point origin, Point point)
            {
                m_colorResolver.UpdatePalette(m_firstPalette);
                pixels = m_colorResolver.ApplyPalette(pixels, m_firstPalette, m_colorCompareMethod);
                (m_image as RasterCachedImage).SaveArgb32Pixels(rectangle, pixels);
            }
        }

        /// <summary>
        /// First-pass loader that hands each tile to the shared quantizer's Prepare. Afterwards it
        /// asks the same quantizer for a palette of the stored color count.
        /// </summary>
        private sealed class PaletteCollector : IPartialArgb32PixelLoader
        {
            private ColorQuantizer m_colorResolver;
            private int m_colorCount;

            public PaletteCollector(ColorQuantizer colorResolver, int colorCount)
            {
                m_colorResolver = colorResolver;
                m_colorCount = colorCount;
            }

            public IColorPalette BuildPalette()
            {
                return m_colorResolver.BuildPalette(m_colorCount);
            }

            public void Process(Rectangle rectangle, int[] pixels, Point origin, Point point)
            {
                m_colorResolver.Prepare(pixels);
            }
        }
    }
}
