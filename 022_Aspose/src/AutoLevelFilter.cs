/*
 * Binarizes an image by Otsu's method. It builds a 256-bin gray histogram from every ARGB pixel
 * the provider yields, asks ImageProcessing.FindOtsuThreshold for the cut-off, and passes it to
 * Threshold. The monochrome base class then applies it to the same pixels.
 */
using System.Collections.Generic;
using Aspose.PSD;

/// <summary>
/// Represents algorithm Otsu on image to binarization;
/// </summary>
internal sealed class AutoLevelFilter : MonochromeFilter
{
    #region CONSTRUCTORS

    /// <summary>
    /// Initializes a new instance of <see cref="AutoLevelFilter"/>.
    /// </summary>
    public AutoLevelFilter(RasterImage imageDataSource, Rectangle rectangle)
        : base(imageDataSource, rectangle, 0)
    {
    }
    #endregion

    #region PRIVATE AND INTERNAL

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool ApplyToPalette()
    {
        return true;
    }

    protected override void ApplyToColors(Provider<IEnumerable<ColorEntry>> argb32PixelsProvider)
    {
        // The threshold has to be set before base.ApplyToColors runs, because that call works over
        // the same pixel provider.
        this.Threshold(ComputeThreshold(argb32PixelsProvider));

        base.ApplyToColors(argb32PixelsProvider);
    }

    private static byte ComputeThreshold(Provider<IEnumerable<ColorEntry>> argb32PixelsProvider)
    {
        int allPixelCount;

        var histogram = new int[byte.MaxValue + 1];

        allPixelCount = 0;
        foreach (var colors in argb32PixelsProvider.Invoke())
        {
            foreach (int pixel in colors.GetArgbValues())
            {
                // The weights sum to 1.0, so the index stays within 0..255, and the alpha byte is
                // masked away. For example, 0xFF808080 gives 128.
                int gray = (int)((0.2126 * ((pixel >> 16) & 0xFF)) + (0.7152 * ((pixel >> 8) & 0xFF))
                                                                  + (0.0722 * ((pixel) & 0xFF)));

                histogram[gray]++;
            }

            allPixelCount += colors.GetArgbValues().Length;
        }

        return ImageProcessing.FindOtsuThreshold(histogram, allPixelCount);
    }
    #endregion
}
