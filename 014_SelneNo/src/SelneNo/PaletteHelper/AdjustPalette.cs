using SelneNo.CoreExceptions;
using SelneNo.ImagePalette;
using SelneNo.Quantization;
using System;

namespace SelneNo.PaletteHelper
{
    /// <summary>
    /// Optimizes the image's palette avoiding significant color loss.
    /// </summary>
    public class AdjustPalette
    {
        /// <summary>
        /// Gets the palette that represents the closest 8 bit palette of specified image using specified quantization method
        /// and palette entries count.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="entriesCount">The entries count.</param>
        /// <param name="colorQuantizationMethod">The color quantization method.</param>
        public static IColorPalette GetCloseImagePalette(RasterImage image, int entriesCount, ColorQuantizationMethod colorQuantizationMethod)
        {
            var quantizer = ColorQuantizer.Create(colorQuantizationMethod);
            // The quantizer itself is the pixel loader, so it sees every pixel of the image before
            // any colours are generated.
            image.LoadPartialArgb32Pixels(image.Bounds, quantizer);
            image.palette.RecreatePalette();

            return new ColorPalette(quantizer.GenerateColors(entriesCount));
        }

        /// <summary>
        /// Adjusts the image's palette to reduce color loss.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="colorsCount">The colors count.</param>
        /// <param name="colorQuantizationMethod">The color quantization method.</param>
        internal static void ApplyQuantizedPalette(RasterImage image, int colorsCount, ColorQuantizationMethod colorQuantizationMethod)
        {
            // Without a quantization method or an existing palette, the image is left unchanged.
            if (colorQuantizationMethod == ColorQuantizationMethod.None || image.Palette == null)
            {
                return;
            }
            try
            {
                Rectangle bounds = new Rectangle(0, 0, image.Width, image.Height);
                var pixelCollector = new RasterPixelLoader(image, image.Bounds, null, false);

                // Both passes use the same flag, so they enumerate the same blocks.
                bool useAlpha = false;

                // Pixels are loaded once and the same blocks serve both passes below.
                image.LoadPartialArgb32Pixels(image.Bounds, pixelCollector);

                var quantizer = ColorQuantizer.Create(colorQuantizationMethod);
                // Every block must reach the quantizer before GenerateColors, so the palette
                // reflects the whole image.
                foreach (var pair in pixelCollector.GetPixelBlocks(useAlpha))
                {
                    quantizer.Process(pair.Key, pair.Value, pair.Key.Location, pair.Key.Location);
                }

                int[] colorPalette = quantizer.GenerateColors(colorsCount);
                foreach (var pair in pixelCollector.GetPixelBlocks(useAlpha))
                {
                    ColorQuantizer.QuantizeParallel(pair.Value, colorPalette);
                    image.SaveArgb32Pixels(pair.Key, pair.Value);
                }
                // Assigned only after every block has been rewritten with palette colours.
                image.Palette = new ColorPalette(colorPalette);
            }
            catch (Exception ex)
            {
                // Blocks saved before a failure stay written, but the palette is not assigned.
                throw new FrameworkException(StringDecoder.DecodeString(312914783), ex);
            }
        }
    }
}
