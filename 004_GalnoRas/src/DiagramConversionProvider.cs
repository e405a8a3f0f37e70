/*
 * Declares conversions from every diagram file type outside the excluded source types to
 * PostScript and PCL. Supplies no targets, a page trimmer and an options holder as the second
 * processor set, and items from ItemSequence.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;


internal sealed class DiagramConversionProvider : ConversionPipeline3
{
	public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.CreateExcludingEnumerable<DiagramFileType>(DiagramFileType.ExcludedSourceTypes), new FileType[] { PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Pcl });

	protected override IEnumerable<IConvertProcessor> GetTargets()
	{
		yield break;
	}

	protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
	{
		// Both processors get their own GetConverterSettings() call and are yielded in this order.
		yield return new DocumentPageTrimmer(GetConverterSettings());
		yield return new ConverterOptionsHolder(GetConverterSettings());
	}

	protected override IEnumerable<IConvertProcessor> GetItems()
	{
		return ItemSequence.ProduceItems();
	}
}
