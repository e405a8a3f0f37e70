/*
 * Builds conversion pairs from the presentation file types returned by GetAll to word-processing
 * types outside WordProcessingFileType.ExcludedTargetTypes. It gives the base pipeline three
 * processor sequences: a MetadataCleaner for targets; a page trimmer, comment stripper and options
 * holder, in that order; and items built by ConverterPipeline2.
 */
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;

internal sealed class ConversionCatalog4 : ConversionPipeline3
{
	public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.GetAll<PresentationFileType>(), FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes));

	protected override IEnumerable<IConvertProcessor> GetTargets()
	{
		yield return new MetadataCleaner();
	}

	protected override IEnumerable<IConvertProcessor> GetProcessors()
	{
		yield return new DocumentPageTrimmer(GetConverterSettings());
		yield return new CommentStripper();
		yield return new ConverterOptionsHolder(GetConverterSettings());
	}

	protected override IEnumerable<IConvertProcessor> GetItems()
	{
		return ConverterPipeline2.CreatePipeline(GetConverterSettings());
	}
}
