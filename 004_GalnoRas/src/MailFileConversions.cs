/*
 * Declares the conversions for mail store formats. Each of PST, OST, NSF and OLM is paired as a
 * primary source with the page description language types that remain after excluding the listed
 * excluded target types plus SVG, PS and PCL. The processor lists are empty.
 */
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Metadata;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal sealed class MailFileConversions : ConversionPipeline3
{
	public new static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(new FileType[4]
	{
		EmailFileType.Pst,
		EmailFileType.Ost,
		DatabaseFileType.Nsf,
		EmailFileType.Olm
	}, FileType.CreateExcludingEnumerable<PageDescriptionLanguageFileType>(PageDescriptionLanguageFileType.ExcludedTargetTypes.Concat<FileType>(new FileType[3]
	{
		PageDescriptionLanguageFileType.Svg,
		PageDescriptionLanguageFileType.Ps,
		PageDescriptionLanguageFileType.Pcl
	}).ToArray()));

	/// <summary>
	/// Each of the three processor overrides yields nothing.
	/// </summary>
	protected override IEnumerable<IConvertProcessor> GetTargets()
	{
		yield break;
	}

	protected override IEnumerable<IConvertProcessor> GetSources()
	{
		yield break;
	}

	protected override IEnumerable<IConvertProcessor> GetItems()
	{
		yield break;
	}
}
