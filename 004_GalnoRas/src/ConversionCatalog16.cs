/*
 * Declares conversion pairs from all presentation file types to the PDF file types not in its
 * exclusion list, and supplies the target, processor and step sequences that the pipeline base
 * consumes.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionCatalog16 : ConversionPipeline3
{
	public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.GetAll<PresentationFileType>(), FileType.CreateExcludingEnumerable<PdfFileType>(PdfFileType.ExcludedTargetTypes));

	protected override IEnumerable<IConvertProcessor> GetTargets()
	{
		yield return new MetadataCleaner();
	}

	protected override IEnumerable<IConvertProcessor> GetProcessors()
	{
		// Yields page trimming, comment stripping and then PDF conversion, each created lazily,
		// with settings fetched separately per step.
		yield return new DocumentPageTrimmer(GetConverterSettings());
		yield return new CommentStripper();
		yield return new PdfConvertHandler(GetConverterSettings());
	}

	protected override IEnumerable<IConvertProcessor> GetItems()
	{
		return ConverterPipeline.CreateSteps(GetConverterSettings());
	}
}
