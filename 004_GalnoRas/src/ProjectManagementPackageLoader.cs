/*
 * Loads a root metadata package from a project file stream. It reads the format with
 * PribeVik.Project.GetProjectFileInfo and builds a ProjectManagementRootPackage only for format
 * values 3 through 9. Any other format, and any exception while probing or building, returns null
 * instead of raising an error.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Document;
using GalnoRas.Metadata.Options;
using System.IO;

internal sealed class ProjectManagementPackageLoader : MetadataPackageLoader
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override FileFormat GetFileFormat()
	{
		return FileFormat.ProjectManagement;
	}

	protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions loadOptions)
	{
		try
		{
			RootMetadataPackage result;
			switch (PribeVik.Project.GetProjectFileInfo(stream).ProjectFileFormat)
			{
			case (PribeVik.FileFormat)3:
			case (PribeVik.FileFormat)4:
			case (PribeVik.FileFormat)5:
			case (PribeVik.FileFormat)6:
			case (PribeVik.FileFormat)7:
			case (PribeVik.FileFormat)8:
			case (PribeVik.FileFormat)9:
				result = new ProjectManagementRootPackage(stream, loadOptions);
				break;
			default:
				result = null;
				break;
			}
			return result;
		}
		catch
		{
			return null;
		}
	}
}
