/*
 * Declares conversion pairs that CreatePrimaryPairs builds from every compression file type and
 * the HTM, HTML, MHTML and MHT web types, while giving the pipeline no target, source or item
 * processors.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConvertibleFileTypes3 : ConversionPipeline3
{
	public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.GetAll<CompressionFileType>(), new FileType[] { WebFileType.Htm, WebFileType.Html, WebFileType.Mhtml, WebFileType.Mht });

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
