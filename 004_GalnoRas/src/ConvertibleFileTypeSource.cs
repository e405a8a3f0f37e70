/*
 * Exposes a fixed set of conversion pairs, built by ConversionPair.CreatePrimaryPairs from four
 * source types (Pst, Ost, Nsf, Olm) and two target types (Ps, Pcl).
 */
using System.Collections.Generic;

internal sealed class ConvertibleFileTypeSource : ConversionPipeline3
{
	public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(new GalnoRas.Conversion.FileTypes.FileType[]
	{
		GalnoRas.Conversion.FileTypes.EmailFileType.Pst,
		GalnoRas.Conversion.FileTypes.EmailFileType.Ost,
		GalnoRas.Conversion.FileTypes.DatabaseFileType.Nsf,
		GalnoRas.Conversion.FileTypes.EmailFileType.Olm
	}, new GalnoRas.Conversion.FileTypes.FileType[]
	{
		GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Ps,
		GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Pcl
	});

	/// <summary>
	/// Each of the three overrides is an empty iterator, so callers get an empty sequence rather
	/// than null.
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
