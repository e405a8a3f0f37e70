/*
 * Configures a conversion pipeline from every note file type to four web formats: it supplies no
 * targets, two converters built from the same converter settings, and the step list from
 * ConverterSteps.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConvertibleFileTypes : ConversionPipeline3
{
	protected override IEnumerable<IConvertProcessor> GetTargets()
	{
		yield break;
	}

	protected override IEnumerable<IConvertProcessor> GetConverters()
	{
		yield return new DocumentPageTrimmer(this.GetConverterSettings());
		yield return new ConverterSettingsHolder(this.GetConverterSettings());
		yield break;
	}

	protected override IEnumerable<IConvertProcessor> GetItems()
	{
		return ConverterSteps.GetConverterSteps(this.GetConverterSettings());
	}

	/// <summary>
	/// Pairs each NoteFileType with Htm, Html, Mhtml and Mht.
	/// </summary>
	public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.GetAll<NoteFileType>(), new FileType[]
	{
		WebFileType.Htm,
		WebFileType.Html,
		WebFileType.Mhtml,
		WebFileType.Mht
	});
}
