/*
 * Yields five processors lazily in a fixed order, creating new instances on every enumeration;
 * only the first receives the settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;

internal static class ConverterPipeline2
{
	public static IEnumerable<IConvertProcessor> CreatePipeline(ConverterSettings settings)
	{
		yield return new TrialPageRangeConverter(settings);
		yield return new ConversionStepTwo();
		yield return new PageMarginApplier();
		yield return new WatermarkApplier();
		yield return new ZoomConverter();
	}
}
