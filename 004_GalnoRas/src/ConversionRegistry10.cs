/*
 * Configures a conversion pipeline whose source types are all note file types. The three target
 * processors are each created from the current converter settings, the other override yields
 * nothing, and GetItems hands the step list to ConverterPipeline3.EnumerateSteps.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionRegistry10 : ConversionPipeline3
{
	protected override IEnumerable<IConvertProcessor> GetTargets()
	{
		// Because this is an iterator, each enumeration creates new processors and reads the
		// settings at that moment.
		yield return new DocumentPageTrimmer(this.GetConverterSettings());
		yield return new ConverterAdapter(this.GetConverterSettings());
		yield return new ConverterOptionsHolder(this.GetConverterSettings());
	}

	protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
	{
		yield break;
	}

	protected override IEnumerable<IConvertProcessor> GetItems()
	{
		return ConverterPipeline3.EnumerateSteps(base.GetConverterSettings());
	}

	/// <summary>
	/// Built once when the type initializes, from every NoteFileType and the EBookFileType values
	/// left after ExcludedTargetTypes are removed.
	/// </summary>
	public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.GetAll<NoteFileType>(), FileType.CreateExcludingEnumerable<EBookFileType>(EBookFileType.ExcludedTargetTypes));
}
