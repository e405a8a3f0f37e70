/*
 * Supplies a conversion pipeline with three ordered sequences of processors and a static set of
 * conversion pairs. The pairs are built from spreadsheet types minus ExcludedSourceTypes and image
 * types minus ExcludedTargetTypes. Each override is an iterator, so every enumeration creates
 * fresh processor instances, several of them built from the current converter settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class PipelineStageProvider : ConversionPipeline3
{
	public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedSourceTypes), FileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedTargetTypes));

	protected override IEnumerable<IConvertProcessor> GetTargets()
	{
		yield return new SpreadsheetConverter2();
		yield return new DocumentPageTrimmer(GetConverterSettings());
		yield return new CommentStripper();
		yield return new jds();
	}

	protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
	{
		yield return new ImageConversionHandler(GetConverterSettings());
		yield return new ImageConversionStep(GetConverterSettings());
	}

	/// <summary>
	/// Yield order is the order callers receive: InputStep comes first and FinalizeStep comes last.
	/// </summary>
	protected override IEnumerable<IConvertProcessor> GetItems()
	{
		yield return new InputStep();
		yield return new ConversionHandlerRouter();
		yield return new PageRotationConverter();
		yield return new TrialPageRangeConverter(GetConverterSettings());
		yield return new FinalizeStep();
	}
}
