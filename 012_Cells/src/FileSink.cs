/*
 * Collects embedded parts and gives each one a stream to be written to. With no base path the
 * stream is in memory. Otherwise it is a new file under the base path, created only after the
 * resolved path is checked to start with the base folder's full path.
 */
using System.Collections.Generic;
using System.IO;

sealed class FileSink : ColorProfile
{
	private string basePath;

	[Tracked]
	private Host host;

	internal List<EmbeddedPart> Entries;

	internal FileSink(string a, Host b)
	{
		basePath = a;
		host = b;
		Entries = new List<EmbeddedPart>();
	}

	public void OpenEntry(EmbeddedPart a)
	{
		Entries.Add(a);
		if (a.IsExternal)
		{
			a.FileName = Path.GetFileName(a.EntryPath);
		}
		if (string.IsNullOrEmpty(basePath))
		{
			a.Stream = new MemoryStream();
			return;
		}
		// EntryPath is appended as it is, so any separator between folder and entry must come from
		// basePath or EntryPath.
		string text = basePath + a.EntryPath;
		string root = Path.GetFullPath(basePath);
		if (!Path.GetFullPath(text).StartsWith(root, System.StringComparison.OrdinalIgnoreCase))
		{
			throw new IOException("Entry path is outside the output folder.");
		}
		Directory.CreateDirectory(DateTimeValidator.NormalizePath(Path.GetDirectoryName(text)));
		a.Stream = File.Create(text);
	}

	public void CloseEntry(EmbeddedPart a)
	{
	}
}
