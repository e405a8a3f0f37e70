/*
 * Defines the PDF conversion pipeline: one preprocessor as the target step, one page trimmer built
 * from the converter settings, and the shared steps from ConverterPipeline.CreateSteps.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class PdfConversionPipeline : ConversionPipeline3
{
	/// <summary>
	/// Built once from the PDF file types, minus PdfFileType's excluded source types and excluded
	/// target types.
	/// </summary>
	public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.CreateExcludingEnumerable<PdfFileType>(PdfFileType.ExcludedSourceTypes), FileType.CreateExcludingEnumerable<PdfFileType>(PdfFileType.ExcludedTargetTypes));

	protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
	{
		yield return new PdfConversionPreprocessor();
	}

	protected override System.Collections.Generic.IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
	{
		yield return new DocumentPageTrimmer(GetConverterSettings());
	}

	protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
	{
		return ConverterPipeline.CreateSteps(GetConverterSettings());
	}
}
