/*
 * Declares the conversions this pipeline supports and the processors it runs. The processors are
 * target converters, a second pair of processors, and the items supplied by ConversionBuilder.
 */
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.Linq;

internal sealed class ConversionCatalog10 : ConversionPipeline3
{
	/// <summary>
	/// Sources are every image file type except ImageFileType.ExcludedSourceTypes, plus EPS, SVG
	/// and CGM. Targets are every presentation type except
	/// PresentationFileType.ExcludedTargetTypes. CreatePrimaryPairs combines the two lists.
	/// </summary>
	public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(Enumerable.Concat<FileType>(FileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedSourceTypes), (IEnumerable<FileType>)new FileType[3]
	{
		PageDescriptionLanguageFileType.Eps,
		PageDescriptionLanguageFileType.Svg,
		PageDescriptionLanguageFileType.Cgm
	}), FileType.CreateExcludingEnumerable<PresentationFileType>(PresentationFileType.ExcludedTargetTypes));

	/// <summary>
	/// The method is an iterator, so each enumeration creates new converter instances. Each one is
	/// given the result of its own GetConverterSettings call.
	/// </summary>
	protected override IEnumerable<IConvertProcessor> GetTargets()
	{
		yield return new ImageConverter2(GetConverterSettings());
		yield return new OcrRasterConverter(GetConverterSettings());
		yield return new VectorizationConverter(GetConverterSettings());
	}

	protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
	{
		yield return new ConverterSettingsHolder3(GetConverterSettings());
		yield return new DocumentPageTrimmer(GetConverterSettings());
	}

	protected override IEnumerable<IConvertProcessor> GetItems()
	{
		return ConversionBuilder.apta(GetConverterSettings());
	}
}
