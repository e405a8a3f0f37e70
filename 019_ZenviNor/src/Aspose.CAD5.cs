/*
 * Sets the threshold automatically: before the base filter adjusts its entries, it builds a
 * 256-bin luminance histogram of every value in the outlines the factory yields and sets the Otsu
 * level computed from it.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class OtsuThresholdFilter : ThresholdFilter4
{
  [SpecialName]
  protected override bool __n78fadef6c1d6ab518360cb4d() => true;

  protected override void AdjustEntries(
    ResultFactory2<IEnumerable<PolygonOutline>> buildUsecase)
  {
    this.SetThreshold(OtsuThresholdFilter.ComputeThreshold(buildUsecase));
    base.AdjustEntries(buildUsecase);
  }

  private static byte ComputeThreshold(ResultFactory2<IEnumerable<PolygonOutline>> indexedColorBuildUsecase)
  {
    int pixelCount = 0;
    int[] histogram = new int[256];
    foreach (PolygonOutline outline in indexedColorBuildUsecase.Invoke())
    {
      foreach (int tintIntegerColorsStard in outline.Points())
      {
        // Weights red (bits 16–23), green (8–15) and blue (0–7) by 0.2126, 0.7152 and 0.0722. The
        // weights sum to 1, so the truncated index stays within 0..255. Example: 0xFF8000 gives
        // 54.2 + 91.5 = 145.7, so bin 145.
        int index = (int) (0.2126 * (double) (tintIntegerColorsStard >> 16 & (int) byte.MaxValue) + 0.7152 * (double) (tintIntegerColorsStard >> 8 & (int) byte.MaxValue) + 0.0722 * (double) (tintIntegerColorsStard & (int) byte.MaxValue));
        ++histogram[index];
      }
      // The total counts the same values that were binned, as FindOtsuLevel needs.
      pixelCount += outline.Points().Length;
    }
    return ImageFilters.FindOtsuLevel(histogram, pixelCount);
  }
}
