/*
 * Declares one conversion pipeline. Its public Conversions pairs come from CreateSecondaryPairs
 * over two type lists: image types not in ImageFileType.ExcludedSourceTypes plus EPS, SVG and CGM,
 * and spreadsheet types not in SpreadsheetFileType.ExcludedTargetTypes. Each of the three
 * overrides supplies a processor sequence to the base pipeline, and every processor is built from
 * a fresh GetConverterSettings() call.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class ConversionFormats4 : ConversionPipeline3
{
	public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.ImageFileType>(GalnoRas.Conversion.FileTypes.ImageFileType.ExcludedSourceTypes).Concat<GalnoRas.Conversion.FileTypes.FileType>(new GalnoRas.Conversion.FileTypes.FileType[3]
	{
		GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Eps,
		GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Svg,
		GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Cgm
	}), GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.SpreadsheetFileType>(GalnoRas.Conversion.FileTypes.SpreadsheetFileType.ExcludedTargetTypes));

	/// <summary>
	/// Iterator method: the three target processors are created lazily, one per enumeration step,
	/// and are created again on each new enumeration.
	/// </summary>
	protected override IEnumerable<IConvertProcessor> GetTargets()
	{
		yield return new ImageConverter2(GetConverterSettings());
		yield return new OcrRasterConverter(GetConverterSettings());
		yield return new VectorizationConverter(GetConverterSettings());
	}

	protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
	{
		yield return new ConverterSettingsHolder2(GetConverterSettings());
		yield return new DocumentPageTrimmer(GetConverterSettings());
	}

	protected override IEnumerable<IConvertProcessor> GetItems()
	{
		return ConverterPipelines.CreateConverters(GetConverterSettings());
	}
}
