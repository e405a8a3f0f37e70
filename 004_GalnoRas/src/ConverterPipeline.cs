/*
 * Yields the conversion processors in a fixed order, from the trial page range step, the only one
 * given the settings, to encryption last. Because it is an iterator, each enumeration creates new
 * processor instances.
 */
using System.Collections.Generic;

internal static class ConverterPipeline
{
	public static IEnumerable<IConvertProcessor> CreateSteps(global::GalnoRas.Conversion.ConverterSettings settings)
	{
		yield return new TrialPageRangeConverter(settings);
		yield return new PageNumberingConverter();
		yield return new PdfPageLayoutApplier();
		yield return new WatermarkConverter2();
		yield return new ZoomConverter();
		yield return new ConversionHandlerRouter();
		yield return new PageRotationConverter();
		yield return new PdfOptimizingConverter();
		yield return new PdfOptionsMapper();
		yield return new PdfDocumentInfoApplier();
		yield return new EncryptionConverter();
	}
}
