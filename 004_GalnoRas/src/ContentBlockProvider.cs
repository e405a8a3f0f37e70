/*
 * Defines conversions from every CAD file type to image types and supplies the processors for each
 * stage. Each iterator creates fresh processor objects on every enumeration, and
 * GetConverterSettings is called once per step.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ContentBlockProvider : ConversionPipeline3
{
	/// <summary>
	/// The targets are all image file types except those listed in
	/// ImageFileType.ExcludedTargetTypes.
	/// </summary>
	public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.GetAll<CadFileType>(), FileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedTargetTypes));

	protected override IEnumerable<IConvertProcessor> GetTargets()
	{
		yield return new TiffResolutionConverter();
		yield return new ImageConversionHandler(GetConverterSettings());
		yield return new ImageConversionStep(GetConverterSettings());
	}

	protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
	{
		yield return new DocumentPageTrimmer(GetConverterSettings());
	}

	/// <summary>
	/// The steps are yielded in a fixed order from InputStep to FinalizeStep, and the pipeline
	/// receives them in that order.
	/// </summary>
	protected override IEnumerable<IConvertProcessor> GetItems()
	{
		yield return new InputStep();
		yield return new ConversionHandlerRouter();
		yield return new PageRotationConverter();
		yield return new TrialPageRangeConverter(GetConverterSettings());
		yield return new WatermarkProcessor();
		yield return new FinalizeStep();
	}
}
