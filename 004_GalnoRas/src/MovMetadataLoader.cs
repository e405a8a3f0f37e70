/*
 * Loads MOV metadata from a stream. If the brand check fails it returns null; otherwise it wraps
 * the same stream in a root package.
 */
using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Video;
using GalnoRas.Metadata.Options;

internal sealed class MovMetadataLoader : MetadataPackageLoader
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override FileFormat GetFileFormat()
	{
		return FileFormat.Mov;
	}

	protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions options)
	{
		var reader = new MovAtomReader(stream);
		if (!reader.HasCompatibleBrand())
		{
			return null;
		}

		MovRootPackage package = new MovRootPackage(stream);
		return package;
	}
}
