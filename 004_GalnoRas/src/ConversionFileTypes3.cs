/*
 * Declares a conversion pipeline whose pairs combine word-processing types, minus an excluded set,
 * plus the Log and Sql database types, with SVG. It defines one load target and an ordered list of
 * processing steps.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionFileTypes3 : ConversionPipeline3
{
	public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
		GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.WordProcessingFileType>(
			GalnoRas.Conversion.FileTypes.WordProcessingFileType.ExcludedSourceTypes).Concat(
			(IEnumerable<GalnoRas.Conversion.FileTypes.FileType>)new GalnoRas.Conversion.FileTypes.FileType[2]
			{
				GalnoRas.Conversion.FileTypes.DatabaseFileType.Log,
				GalnoRas.Conversion.FileTypes.DatabaseFileType.Sql
			}
			), (IEnumerable<GalnoRas.Conversion.FileTypes.FileType>)new GalnoRas.Conversion.FileTypes.FileType[1]
			{
				GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Svg
			});

	protected override IEnumerable<IConvertProcessor> GetTargets()
	{
		yield return new WordLoadPreparer();
	}

	/// <summary>
	/// The steps are yielded in this order: page trimming, comment stripping, watermark, then page
	/// margins. GetItems adds no items.
	/// </summary>
	protected override IEnumerable<IConvertProcessor> GetProcessors()
	{
		yield return new DocumentPageTrimmer(GetConverterSettings());
		yield return new CommentStripper();
		yield return new WatermarkApplier();
		yield return new PageMarginApplier();
	}

	protected override IEnumerable<IConvertProcessor> GetItems()
	{
		yield break;
	}
}
