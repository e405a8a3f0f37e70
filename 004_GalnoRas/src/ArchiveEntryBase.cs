/*
 * Exposes an archive entry's name, directory flag, underlying entry and format, and extracts the
 * entry into a stream the caller supplies.
 */
using System.IO;
using Aspose.Zip;

internal interface ArchiveEntryBase
{
	string GetName();

	bool IsDirectory();

	IArchiveFileEntry GetEntry();

	DocumentFormat Format();

	void ExtractTo(Stream value);
}
