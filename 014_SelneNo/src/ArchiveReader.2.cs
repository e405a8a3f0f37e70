/*
 * Opens an archive from a stream and answers name lookups and prefix listings over its entries.
 * The constructor loads the archive only when ArchiveFormat.czpl accepts the stream, and only then
 * does IsLoaded report true. The other members read archive.czmt() and assume that load happened.
 * Disposing the reader disposes the archive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal sealed class ArchiveReader : DisposableObject
{
	private readonly ArchiveFormat archive;

	private bool isLoaded;

	public ArchiveReader(Stream stream)
	{
		if (ArchiveFormat.czpl(stream, false))
		{
			// The stream is rewound so czpa reads from the start, wherever czpl left it.
			stream.Position = 0L;
			archive = ArchiveFormat.czpa(stream);
			SetLoaded(true);
		}
	}

	public bool IsLoaded()
	{
		return isLoaded;
	}

	private void SetLoaded(bool value)
	{
		isLoaded = value;
	}

	public ZipEntry GetEntry(string name)
	{
		if (name == null || !ContainsEntry(name))
		{
			return null;
		}
		return archive[name];
	}

	public bool ContainsEntry(string name)
	{
		// Both sides are trimmed and lowercased, but only the query has backslashes turned to
		// slashes, so " Dir\A.TXT " matches an entry named "dir/a.txt". A null name throws here,
		// which is why GetEntry checks for null first.
		name = name.Trim().ToLower();
		name = name.Replace('\\', '/');
		foreach (ZipEntry item in archive.czmt())
		{
			if (name == item.czcn().Trim().ToLower())
			{
				return true;
			}
		}
		return false;
	}

	public List<string> ListEntries(string prefix, bool directoriesOnly)
	{
		int prefixLength = prefix.Length;
		List<string> list = new List<string>();
		foreach (ZipEntry item in archive.czmt())
		{
			if (item == null || item.czcn() == null)
			{
				continue;
			}
			string entryName = item.czcn();
			if (entryName.IndexOf(prefix, StringComparison.Ordinal) != 0)
			{
				continue;
			}
			// The separator is searched for only after the prefix. With prefix P, an entry
			// P+"b"+separator+"c" yields "b" only when directoriesOnly is set, and an entry P+"x"
			// with no later separator yields "x" only when it is not. Each part is added once.
			int separatorIndex = entryName.IndexOf(StringTable.GetString(1522870010), prefixLength, StringComparison.Ordinal);
			if (separatorIndex <= 0 || directoriesOnly)
			{
				if (!(separatorIndex < 0 & directoriesOnly))
				{
					separatorIndex = ((separatorIndex < 0) ? entryName.Length : separatorIndex);
					string part = entryName.Substring(prefixLength, separatorIndex - prefixLength);
					if (list.IndexOf(part) < 0)
					{
						list.Add(part);
					}
				}
			}
		}
		return list;
	}

	protected override void ReleaseManagedResources()
	{
		if (archive != null)
		{
			archive.Dispose();
		}
	}
}
