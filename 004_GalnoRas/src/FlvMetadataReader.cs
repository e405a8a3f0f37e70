/*
 * Loads FLV metadata. When a header can be read from the stream, an FLV root package is built over
 * it; otherwise null signals no match.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Video;
using GalnoRas.Metadata.Options;
using System.IO;

internal sealed class FlvMetadataReader : MetadataPackageLoader
{
	internal override FileFormat GetFileFormat() => FileFormat.Flv;

	protected override RootMetadataPackage LoadPackage(Stream input, LoadOptions options)
	{
		if (new TextEncodingBase(input).ReadHeader() != null)
		{
			return new FlvRootPackage(input);
		}
		return null;
	}
}
