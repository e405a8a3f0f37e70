/*
 * Yields three new conversion steps in fixed order (trial page range, watermark, then zoom) each
 * time the sequence is enumerated.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;

internal static class ConverterSteps
{
    public static IEnumerable<IConvertProcessor> GetConverterSteps(ConverterSettings settings)
    {
        yield return new TrialPageRangeConverter(settings);
        yield return new WatermarkRenderer3();
        yield return new ZoomConverter();
    }
}
