/*
 * Declares conversions from every diagram file type except the excluded source types to four web
 * formats. It supplies no targets, three processors each built from the converter settings in a
 * fixed order, and delegates its item steps to ConverterSteps.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionProvider3 : ConversionPipeline3
{
	public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
		FileType.CreateExcludingEnumerable<DiagramFileType>(DiagramFileType.ExcludedSourceTypes),
		new FileType[] { WebFileType.Htm, WebFileType.Html, WebFileType.Mhtml, WebFileType.Mht }
		);

	protected override IEnumerable<IConvertProcessor> GetTargets()
	{
		yield break;
	}

	protected override IEnumerable<IConvertProcessor> GetProcessors()
	{
		yield return new DocumentPageTrimmer(GetConverterSettings());
		yield return new WebConvertRouter(GetConverterSettings());
		yield return new ConverterSettingsHolder(GetConverterSettings());
	}

	protected override IEnumerable<IConvertProcessor> GetItems() => ConverterSteps.GetConverterSteps(GetConverterSettings());
}
