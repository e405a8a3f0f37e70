/*
 * Wraps a 7z archive: the stream constructor opens an existing archive and lists each file entry
 * as a page, while Fork and the name-only constructor start an empty archive that Save(entryName,
 * source) fills and Save(output) writes.
 */
using System.IO;

internal sealed class SevenZipArchiveWriter : StreamDocument3
{
	private Aspose.Zip.SevenZip.SevenZipArchive archive;

	internal SevenZipArchiveWriter(Stream stream, string fileName)
		: base(stream, fileName)
	{
		SetArchive(new Aspose.Zip.SevenZip.SevenZipArchive(GetStream()));
		foreach (Aspose.Zip.SevenZip.SevenZipArchiveEntry entry in GetArchive().Entries)
		{
			// Directory entries are skipped, so only files become pages.
			if (!entry.IsDirectory)
			{
				IFileInfo item = new SevenZipEntryItem(entry);
				GetPages().Add(item);
			}
		}
	}

	internal SevenZipArchiveWriter(string fileName)
	{
		SetArchive(new Aspose.Zip.SevenZip.SevenZipArchive());
	}

	public override void Save(string entryName, Stream source)
	{
		GetArchive().CreateEntry(entryName, source);
	}

	public override IDocumentWriter Fork()
	{
		return new SevenZipArchiveWriter(GetFileName());
	}

	public override void Save(Stream output)
	{
		GetArchive().Save(output);
	}

	public override void Close()
	{
		base.Close();
		// The null check and reset let Close run more than once without disposing the archive
		// twice.
		if (GetArchive() != null)
		{
			GetArchive().Dispose();
			SetArchive(null);
		}
	}

	protected override object GetSourceCore()
	{
		return GetArchive();
	}

	internal Aspose.Zip.SevenZip.SevenZipArchive GetArchive()
	{
		return archive;
	}

	internal void SetArchive(Aspose.Zip.SevenZip.SevenZipArchive value)
	{
		archive = value;
	}
}
