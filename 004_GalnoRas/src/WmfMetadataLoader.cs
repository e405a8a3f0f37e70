/*
 * Returns a WmfRootPackage only when format detection reports WMF for the stream; any other
 * format, or any exception during detection or loading, yields null.
 */
using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Options;

internal sealed class WmfMetadataLoader : MetadataPackageLoader
{
	internal override FileFormat GetFileFormat()
	{
		return FileFormat.Wmf;
	}

	protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions loadOptions)
	{
		try
		{
			return SelneNo.Image.GetFileFormat(stream) switch
			{
				SelneNo.FileFormat.Wmf => new WmfRootPackage(stream), 
				_ => null, 
			};
		}
		catch
		{
			return null;
		}
	}
}
