/*
 * Declares a conversion job for 3D output. CanSaveTo hides the base list with pairs that
 * PairFileTypes builds from the loadable types and the fourteen listed 3D formats. Any
 * page-by-page write throws NotSupportedException.
 */
using GalnoRas.Conversion.FileTypes;
using System;

internal sealed class ThreeDSaver : ConversionJob
{
	public static new readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(FileFormatCatalog.CanLoad, new FileType[]
	{
		ThreeDFileType.ThreeDS,
		ThreeDFileType.Amf,
		ThreeDFileType.Rvm,
		ThreeDFileType.Dae,
		ThreeDFileType.Drc,
		ThreeDFileType.Fbx,
		ThreeDFileType.Gltf,
		ThreeDFileType.Obj,
		ThreeDFileType.Ply,
		ThreeDFileType.U3d,
		ThreeDFileType.Glb,
		ThreeDFileType.Usd,
		ThreeDFileType.Usdz,
		ThreeDFileType.ThreeMF
	});

	protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream output, int page, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		throw new System.NotSupportedException("Saving 3D to 3D by page is not supported");
	}
}
