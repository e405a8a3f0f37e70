/*
 * Declares a static table of primary conversion pairs built from CAD and 3D file-type sets, while
 * its pipeline overrides contribute no processors.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionRegistry4 : ConversionPipeline3
{
	/// <summary>
	/// CAD types leave out Stl, and 3D types leave out the shared excluded set plus nine more
	/// formats, from Gltf through Usdz.
	/// </summary>
	public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
		FileType.CreateExcludingEnumerable<CadFileType>(new FileType[] { CadFileType.Stl }),
		FileType.CreateExcludingEnumerable<ThreeDFileType>(ThreeDFileType.ExcludedTargetTypes.Concat(new FileType[9]
		{
			ThreeDFileType.Gltf,
			ThreeDFileType.Amf,
			ThreeDFileType.Ply,
			ThreeDFileType.ThreeMF,
			ThreeDFileType.Drc,
			ThreeDFileType.Dae,
			ThreeDFileType.Rvm,
			ThreeDFileType.Usd,
			ThreeDFileType.Usdz
		}).ToArray())
	);

	/// <summary>
	/// Every override yields an empty sequence, so this pipeline adds no targets, sources or items.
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
