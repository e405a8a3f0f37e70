/*
 * Wraps a stream as an ArchiveWriter3 archive for name lookups. The constructor opens the archive
 * and marks the index loaded only when ArchiveWriter3.IsArchive accepts the stream. Disposal
 * releases the opened archive.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using ZenviNor;

internal sealed class ArchiveIndex : DisposableObject
{
	private readonly ArchiveWriter3 archive;

	private bool isLoaded;

	public ArchiveIndex(Stream stream)
	{
		if (ArchiveWriter3.IsArchive(stream, false))
		{
			stream.Position = 0L;
			archive = ArchiveWriter3.Open(stream);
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

	/// <summary>
	/// Trims and lowercases the query and turns backslashes into forward slashes. Entry names are
	/// only trimmed and lowercased, so "Dir\A.txt " matches an entry "dir/a.txt".
	/// </summary>
	public bool ContainsPath(string name)
	{
		name = name.Trim().ToLower();
		name = name.Replace('\\', '/');
		foreach (DataValue item in archive.GetEntries())
		{
			if (name == item.GetName().Trim().ToLower())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Collects distinct names that follow prefix, using a separator string from ResourceStrings2.
	/// With skipSlash false, it keeps only names with no separator after the prefix and takes their
	/// remainder. With skipSlash true, it keeps the part up to the next separator. For example,
	/// with entries prefix+"b"+sep+"c" and prefix+"d", true yields "b" and false yields "d".
	/// </summary>
	public List<string> ListChildNames(string prefix, bool skipSlash)
	{
		List<string> list = new List<string>();
		int length = prefix.Length;
		int num;
		foreach (DataValue item in archive.GetEntries())
		{
			if (item == null || item.GetName() == null)
			{
				continue;
			}
			string text = item.GetName();
			if (text.IndexOf(prefix, StringComparison.Ordinal) != 0)
			{
				continue;
			}
			num = text.IndexOf(ResourceStrings2.GetString(-923309299), length, StringComparison.Ordinal);
			if (num <= 0 || skipSlash)
			{
				if (!(num < 0 && skipSlash))
				{
					num = ((num < 0) ? text.Length : num);
					string item2 = text.Substring(length, num - length);
					if (list.IndexOf(item2) < 0)
					{
						list.Add(item2);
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
