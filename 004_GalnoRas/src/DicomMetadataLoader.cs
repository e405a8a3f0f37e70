/*
 * Loads DICOM metadata: LoadPackage builds a DicomRootPackage only when SelneNo.Image detects the
 * stream as DICOM, and returns null for any other format or when anything throws.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Options;
using System.IO;

internal sealed class DicomMetadataLoader : MetadataPackageLoader
{
	internal override GalnoRas.Metadata.Common.FileFormat GetFileFormat()
	{
		return GalnoRas.Metadata.Common.FileFormat.Dicom;
	}

	protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions loadOptions)
	{
		try
		{
			if (SelneNo.Image.GetFileFormat(stream) == SelneNo.FileFormat.Dicom)
			{
				return new DicomRootPackage(stream);
			}

			return null;
		}
		catch
		{
			return null;
		}
	}
}
