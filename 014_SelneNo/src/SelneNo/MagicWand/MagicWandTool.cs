/*
 * Builds a selection mask by comparing each loaded pixel with a reference color sampled at the
 * settings' start point. The constructor checks the settings, resolves the area of interest,
 * allocates a mask matching the source and samples the reference color in both RGB and YUV form.
 * Process then receives blocks of ARGB pixels and writes each pixel's match result into that mask,
 * with IsColorInRange choosing the comparison by mode. Process can be called several times, so all
 * working state is set up once in the constructor.
 */
using System;
using SelneNo.MagicWand.ImageMasks;

namespace SelneNo.MagicWand
{
    /// <summary>
    /// Magic wand tool.
    /// </summary>
    public class MagicWandTool : IPartialArgb32PixelLoader
    {
        private readonly ImageBitMask _mask;

        private Rectangle _areaOfInterest;
        private readonly int _threshold;
        private readonly ColorComparisonMode _colorComparisonMode;
        private readonly MagicWandSettings.ColorComparison _colorComparisonFunction;

        private Color _referenceColor;
        private ColorYUV _yuvReferenceColor;

        private MagicWandTool(RasterImage source, MagicWandSettings settings)
        {
            // Custom mode falls to the default branch of IsColorInRange, which calls the delegate
            // for every pixel, so a missing delegate is rejected here before any pixel is
            // processed.
            if (settings.ColorCompareMode == ColorComparisonMode.Custom && 
                settings.ColorComparisonDelegate == null)
            {
                throw new ArgumentNullException(
                    $"{nameof(settings)}.{nameof(settings.ColorComparisonDelegate)}", 
                    "To use custom color mode you have to specify color comparison delegate.");
            }
            
            this._threshold = settings.Threshold;
            // Must be resolved before the start point check below, because IsInAreaOfInterest
            // reads this field.
            this._areaOfInterest = GetAreaOfInterest(source, settings.AreaOfInterest);
            this._colorComparisonMode = settings.ColorCompareMode;
            this._colorComparisonFunction = settings.ColorComparisonDelegate;
            
            if (!this.IsInAreaOfInterest(settings.Point))
                throw new ArgumentOutOfRangeException("start", "start point should be in area of interest");

            this._mask = new ImageBitMask(source);
            // The reference color is sampled and converted to YUV once, so the YUV modes convert
            // only the current pixel in each comparison.
            this._referenceColor = ColorSampler.SampleColor(source, settings.Point);
            this._yuvReferenceColor = new ColorYUV(this._referenceColor);
        }

        /// <summary>
        /// Selects areas in the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="settings">The settings.</param>
        /// <returns>Selection mask.</returns>
        public static ImageBitMask Select(RasterImage source, MagicWandSettings settings) =>
            (ImageBitMask)Resources.GetInvoker().InvokeFunction(
                Resources.OpenResource(), ":Gamc1,CWQ", new object[] { source, settings });

        /// <summary>
        /// Will be invoked by RasterImage.LoadPartialArgb32Pixels(rectangle, this).
        /// To indicate this class as a loader client for actual image data in Argb32Pixels.
        /// </summary>
        /// <param name="pixelsRectangle">Contains bounds of <paramref name="pixels"/> "scan lines".</param>
        /// <param name="pixels">Actual pixels.</param>
        public void Process(
            Rectangle pixelsRectangle,
            
            // [ALERT] Mutable state, don't put it inside of Process! 
            // It can be invoked multiple times due to performance considerations.
            // State should be initialized on constructor.
            int[] pixels,
            Point start,
            Point end)
        {
            // Index walks pixels row by row, one entry per pixel of pixelsRectangle, so the array
            // is read as width times height values in row-major order.
            int index = 0;

            for (int j = pixelsRectangle.Top; j < pixelsRectangle.Bottom; ++j)
            {
                for (int i = pixelsRectangle.Left; i < pixelsRectangle.Right; ++i)
                {
                    Color currentColor = Color.FromArgb(pixels[index++]);
                    // Pixels with zero alpha leave their mask bit untouched; index has already
                    // advanced on the line above, so the following pixels stay aligned.
                    if (currentColor.A <= 0) continue;

                    // The comparison result is written whether true or false, so a pixel covered
                    // by several Process calls keeps the last result.
                    this._mask.SetMaskPixel(i, j, this.IsColorInRange(currentColor));
                }
            }
        }

        private bool IsColorInRange(Color color)
        {
            switch (this._colorComparisonMode)
            {
                case ColorComparisonMode.RgbDefault:
                    return ColorMatcher.IsRgbWithinTolerance(this._referenceColor, color, this._threshold);

                case ColorComparisonMode.YuvDefault:
                    return ColorMatcher.IsYuvWithinTolerance(this._yuvReferenceColor, new ColorYUV(color), this._threshold);
                
                case ColorComparisonMode.YuvLessLumaSensitive:
                    return ColorMatcher.IsYuvWithinWideLumaTolerance(this._yuvReferenceColor, new ColorYUV(color), this._threshold);
                
                // Reached by Custom and by any other mode value, which is why the constructor
                // requires the delegate for Custom.
                default:
                    return this._colorComparisonFunction(this._referenceColor, color, this._threshold);
            }
        }

        /// <summary>
        /// Left and Top are inclusive, Right and Bottom exclusive: with an area of (0,0,100,50),
        /// point (99,49) is inside and (100,10) is not.
        /// </summary>
        private bool IsInAreaOfInterest(Point point) => 
            point.X >= this._areaOfInterest.Left && point.X < this._areaOfInterest.Right && 
            point.Y >= this._areaOfInterest.Top && point.Y < this._areaOfInterest.Bottom;

        private static Rectangle GetAreaOfInterest(RasterImage source, Rectangle areaOfInterest)
        {
            // An empty rectangle means the whole image; for a 640x480 source the area becomes
            // (0,0,640,480).
            if (areaOfInterest == Rectangle.Empty)
                return new Rectangle(0, 0, source.Width, source.Height);

            // An area may touch the image edge (Right equal to Width passes) but not go past it:
            // Right 650 on a 640-wide image throws.
            if (areaOfInterest.Left < 0 || areaOfInterest.Top < 0 || 
                areaOfInterest.Right > source.Width || areaOfInterest.Bottom > source.Height)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(areaOfInterest), 
                    "Specified region is outside of image bounds.");
            }

            return areaOfInterest;
        }
    }
}
